/*
 * On player entry, overwrites the camera follower's height value with a fixed large number.
 */
using UnityEngine;

public class CameraFollowingTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider collider)
    {
        if(collider.tag.Equals("Player"))
        {
            CameraFollow.Instance.curCameraHeight = 100000000;
        }
    }

}
