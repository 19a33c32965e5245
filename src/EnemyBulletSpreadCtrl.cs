/*
 * Fires a fan of EnemyBulletSpread pellets. On initialization it turns bulletRoot 180° about z for
 * left-facing shots, then recenters, reactivates and rebuilds every pellet with this controller's
 * damage.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyBulletSpreadCtrl : EnemyBullet
{
    [SerializeField]
    private Transform bulletRoot;

    [SerializeField]
    private List<EnemyBulletSpread> bullets;

    protected override void OnInitialzed()
    {
        if ((bool)bulletRoot)
        {
            bulletRoot.transform.localEulerAngles = ((m_Direction != Enemy_Direction.enemy_dir_left) ? Vector3.zero : (Vector3.forward * 180f));
        }
        foreach (EnemyBulletSpread bullet in bullets)
        {
            // Pellets deactivate themselves and stay wherever they stopped, so each one is reset
            // to the root and switched back on before reuse.
            bullet.transform.localPosition = Vector3.zero;
            bullet.gameObject.SetActive(value: true);
            bullet.Build(m_Damage);
        }
    }
}
