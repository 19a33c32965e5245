using UnityEngine;

public class Bullet3 : BulletBase
{

    /// <summary>
    /// Activates after base initialization, so a pooled bullet reappears only once its state is
    /// reset.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        this.gameObject.SetActive(true);
    }

    protected override void ColliderTakeDamage(Collider collider, ITakeDamage takeDamage)
    {
        base.ColliderTakeDamage(collider, takeDamage);//데미지를 주고 자동으로 SetActive(false)를 해주는 부분을 실행함

        // Only enemy, wall and boss hits remove this bullet; damage from the base call applies to
        // any collider.
        if (collider.gameObject.tag.Equals("Enemy") || collider.gameObject.tag.Equals("Wall") || collider.gameObject.tag.Equals("Boss"))
        {
            this.gameObject.SetActive(false); //적또는 벽과 충돌시 삭제 
        }
    }


}
