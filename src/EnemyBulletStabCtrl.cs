/*
 * Starts a spike attack. It hides the spike and rebuilds it with this bullet's damage, then tweens
 * the rock from zero toward the player's horizontal offset at launch. It needs
 * PlayerController.curPlayer to be set.
 */
using UnityEngine;

public class EnemyBulletStabCtrl : EnemyBullet
{
    [SerializeField]
    private EnemyBulletStab stab;

    [SerializeField]
    private TweenPosition rock;

    protected override void OnInitialzed()
    {
        stab.gameObject.SetActive(value: false);
        stab.Build(m_Damage);
        rock.gameObject.SetActive(value: true);
        rock.ResetToBeginning();
        rock.from = Vector3.zero;
        // For example, with the player at x 6 and the bullet at x 2, the rock tweens to (4, 0, 0).
        // Later player movement does not change the target.
        rock.to = Vector3.right * (PlayerController.curPlayer.transform.position.x - base.transform.position.x);
        rock.PlayForward();
    }
}
