using UnityEngine;

/// <summary>
/// The first mini game's hero: a touch on an enemy (the main camera's ray on the Enemy layer)
/// knocks it out, with the panel's aiming mark on it. One shot every attackInterval seconds, four
/// times as long while slowDownTime (a punishment) runs; touches on the UI, while paused or
/// outside the round do nothing.
/// </summary>
public class MiniGame1Player : MonoBehaviour
{
    public float slowDownTime;

    public float attackInterval = 0.25f;

    private float lastShotTime = -10f;

    void Update()
    {
        if (slowDownTime > 0f)
        {
            slowDownTime -= Time.deltaTime;
        }
        if (!Input.GetMouseButtonDown(0) || !MiniGame1Manager.Instance.isPlaying || Time.timeScale <= 0f
            || UICamera.Raycast(Input.mousePosition)
            || Time.time - lastShotTime < attackInterval * (slowDownTime > 0f ? 4f : 1f))
        {
            return;
        }
        RaycastHit hit;
        if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100f, LayerMask.GetMask("Enemy")))
        {
            return;
        }
        lastShotTime = Time.time;
        transform.localEulerAngles = Vector3.up * (hit.point.x > transform.position.x ? 90f : -90f);
        GetComponent<Animator>().SetTrigger("IsAttack1");
        MiniGame1UIManager.Instance.Aiming(hit.collider.bounds.center);
        MiniGame1EnemyAirAI air = hit.collider.GetComponent<MiniGame1EnemyAirAI>();
        if (air != null)
        {
            air.Die();
        }
        MiniGame1EnemyGroundAI ground = hit.collider.GetComponent<MiniGame1EnemyGroundAI>();
        if (ground != null)
        {
            ground.Die();
        }
    }
}
