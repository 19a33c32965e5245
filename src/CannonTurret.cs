/*
 * Destructible turret that fires cannon bullets at the player while the player is within trigger
 * range and on the side the turret faces. Build sets facing, bullet speed and fire interval from
 * level data. Update runs an Idle/Fire/Wait cycle that calls Fire, which picks an aim from the
 * player's angle and starts an attack animation; FireCallBack then spawns the bullet from the
 * matching muzzle. TakeDamage lowers hp and, at zero, disables the turret.
 */
using UnityEngine;
using System.Collections.Generic;

public class CannonTurret : SceneObjectBase,ITakeDamage
{
    private enum ActionState
    {
        None = 0,
        Idle = 1,
        Fire = 2,
        Wait = 3,
    }

    private enum BulletDirection
    {
        Nothing = 0,
        Normal = 1,
        Up = 2,
        Down = 3,
    }

    [SerializeField]
    private ActionState currentActionState;

    [SerializeField]
    private BulletDirection currentBulletDirection;

    [SerializeField]
    private float fireStartTime;

    public float bulletSpeed;

    [SerializeField]
    private float fireTime = 0.5f;

    [SerializeField]
    private Animator turretAnimator;

    [SerializeField]
    private List<GameObject> shootPos;

    [SerializeField]
    private GameObject fireEffect;

    [SerializeField]
    private float distance;

    [SerializeField]
    private GameObject Turret;

    [SerializeField]
    private GameObject Shield;

    public override void Build(params string[] properties)
    {
        // L gives Left (-1) and anything else Right (1); a left-facing turret keeps zero rotation
        // and a right-facing one turns 180 degrees about Y.
        curDirection = (SceneObjectBase.SceneObject_Direction)(properties[0].Equals("L") ? -1 : 1);
        bulletSpeed = float.Parse(properties[1]);
        fireTime = float.Parse (properties [2]);
        currentActionState = ActionState.Fire;
        currentBulletDirection = BulletDirection.Normal;
        transform.localEulerAngles = curDirection == SceneObjectBase.SceneObject_Direction.Left ? Vector3.zero : Vector3.up * 180;
    }

	private void Update()
	{
		if(data.hp == 0)
		{
            return;
		}

        if (PlayerController.curPlayer != null)
        {
            distance = Vector3.Distance(PlayerController.curPlayer.transform.position, transform.position);
            if (distance <= data.triggerEnterDistance)
            {
                // Left-facing turrets fire only at players to their left (smaller x), and
                // right-facing ones only at players to their right.
                if ((curDirection == SceneObjectBase.SceneObject_Direction.Left && transform.position.x > PlayerController.curPlayer.transform.position.x) ||
                    (curDirection == SceneObjectBase.SceneObject_Direction.Right && transform.position.x < PlayerController.curPlayer.transform.position.x))
                {
                    // Fire and Idle both shoot at once and enter Wait; Wait returns to Fire after
                    // fireTime seconds, so with fireTime 0.5 a player in view is shot at about
                    // every half second.
                    switch (currentActionState)
                    {
                        case ActionState.Idle:
                        case ActionState.Fire:
                            fireStartTime = Time.time;
                            Fire();
                            currentActionState = ActionState.Wait;
                            break;
                        case ActionState.Wait:
                            if (Time.time - fireStartTime >= fireTime)
                            {
                                currentActionState = ActionState.Fire;
                            }
                            break;
                    }
                }
                else
                {
                    // The idle trigger is set only when the state changes, not every frame.
                    if (currentActionState != ActionState.Idle)
                    {
                        currentActionState = ActionState.Idle;
                        turretAnimator.SetTrigger("idle");
                    }

                }
            }
            else
            {
                if (currentActionState != ActionState.Idle)
                {
                    currentActionState = ActionState.Idle;
                    turretAnimator.SetTrigger("idle");
                }
            }
        }
    }

    public void Fire()
    {
        // Absolute differences keep the angle between 0 and 90 degrees. For example, dx 4 and dy 2
        // give about 26.6 degrees, so Normal, while dx 1 and dy 2 give about 63.4, so Up or Down
        // depending on which is higher.
        float angle = Mathf.Atan2(Mathf.Abs(PlayerController.curPlayer.transform.position.y - transform.position.y), Mathf.Abs(PlayerController.curPlayer.transform.position.x - transform.position.x)) * Mathf.Rad2Deg;
        if (angle >= 0 &&
            angle <= 30)
        {
            currentBulletDirection = BulletDirection.Normal;
        }
        else if (angle > 30 &&
                 angle <= 90)
        {
            currentBulletDirection = PlayerController.curPlayer.transform.position.y > transform.position.y ? BulletDirection.Up : BulletDirection.Down;
        }

        // Trigger names come out as attack1, attack2 or attack3 from the enum values.
        turretAnimator.SetTrigger("attack" + (int)currentBulletDirection);
    }

    public void FireCallBack()
    {
		if(data.hp == 0)
		{
            return;
		}

        // Normal, Up and Down map to shootPos 0, 1 and 2, so the list needs those three entries in
        // that order.
        CannonBullet bullet = ((Transform)UIManager.enemySpawnPool.Spawn("CannonBullet", shootPos[(int)currentBulletDirection - 1].transform.position, Quaternion.identity)).GetComponent<CannonBullet>();
        bullet.Build(this);
    }

	public void TakeDamage(GameObject obj, int damage, DAMAGE_TYPE_ENUM damageType, int critical)
	{
        if (data.hp == 0)
        {
            return;
        }

        // Damage is scaled by 0.8–1.2 and truncated, so 100 becomes 80 to 120.
        damage = (int)(damage * Random.Range(0.8f, 1.2f));
        StartCoroutine(Hurt());
        FontCreate.Instance.ShowNumber(damage, FONT_TYPE_ENUM.font_type_playerNormalDamageNumber, gameObject);
        GameAudioManager.PlayBGM("enemy_hurt");

        // Any hit that reaches or passes zero leaves hp at exactly zero.
        if ((data.hp - damage <= 0))
        {
            if (data.hp != 0)
            {
                data.hp = 0;
            }
            else
            {
                data.hp -= damage;
            }
        }
        else
        {
            data.hp -= damage;
        }

        // Death hides the turret parts, disables all its box colliders, spawns an explosion 0.66
        // above and marks it destroyed; hp 0 then makes Update, FireCallBack and TakeDamage return
        // early.
        if (data.hp <= 0)
        {
            data.hp = 0;
            Turret.SetActive(false);
            Shield.SetActive(false);
            fireEffect.SetActive(false);
            BoxCollider[] boxColliders = GetComponents<BoxCollider>();
            foreach (BoxCollider collider in boxColliders)
            {
                collider.enabled = false;
            }

            UIManager.enemySpawnPool.Spawn("Effect_TurretExplosion", transform.position + Vector3.up * 0.66f, Quaternion.identity);
            isDestroyed = true;
        }
	}

    /// <summary>
    /// This overload has an empty body, so damage passed through it leaves the turret unchanged.
    /// </summary>
    public void TakeDamage(GameObject obj, int damage, DAMAGE_TYPE_ENUM damageType, int critical, bool canDodge)
    {
    }
}
