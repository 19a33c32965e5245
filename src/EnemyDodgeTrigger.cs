/*
 * Makes an enemy jump away when a bullet enters its trigger, then ignores further bullets for 3
 * seconds while Update counts the cooldown back to zero.
 */
using UnityEngine;

public class EnemyDodgeTrigger : MonoBehaviour {
    [SerializeField]
    private EnemyControll enemyControll;

    [SerializeField]
    private float jumpCd;
    [SerializeField]
    private float jumpForce;

    void Update () {
        if (jumpCd > 0) {
            jumpCd -= Time.deltaTime;
            if (jumpCd <= 0) {
                jumpCd = 0;
            }
        }
    }

    void OnTriggerEnter(Collider collider) {
        // Only an exact zero allows a jump; Update clamps the countdown to 0 so this test succeeds
        // again.
        if (jumpCd != 0) return;
        if (collider.tag.Equals("Bullet")) {
            jumpCd = 3f;
            enemyControll.MAnimator.SetTrigger("jump");
            enemyControll.MRigidbody.velocity = Vector3.zero;
            enemyControll.MRigidbody.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
        }
    }
}
