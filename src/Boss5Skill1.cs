using System.Collections;
using UnityEngine;

/// <summary>
/// One of Boss5's two lasers: it sits at the boss's laser muzzle for its index, hurts the hero it
/// touches once with the boss's attack, and goes back to the enemy pool after its duration.
/// </summary>
public class Boss5Skill1 : MonoBehaviour
{
    [SerializeField]
    private float duration = 1f;

    private bool damageIsDone;

    public void Build(Boss5 boss, int index)
    {
        transform.position = boss.transform.position + Vector3.up * (2f + index);
        damageIsDone = false;
        StartCoroutine(Despawn());
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player") && !damageIsDone && !PlayerController.curPlayer.invincible && !PlayerController.curPlayer.specialInvincible)
        {
            damageIsDone = true;
            PlayerController.curPlayer.TakeDamage(gameObject, LevelManager.Instance.boss.Data.Attack, DAMAGE_TYPE_ENUM.damage_type_normal, 0, true);
        }
    }

    private IEnumerator Despawn()
    {
        yield return new WaitForSeconds(duration);
        UIManager.enemySpawnPool.Despawn(transform);
    }
}
