// Stand-in for NGUI's UICamera: the event camera of the UI, and the test of whether a screen
// point is over a UI element.
using System.Linq;
using UnityEngine;

/// <summary>
/// Sits on the UI camera's object. A screen point is over the UI when the ray of an enabled
/// UICamera's camera through it hits an enabled collider on a layer that the camera sees
/// (cullingMask) and that eventReceiverMask lets through.
/// </summary>
public class UICamera : MonoBehaviour
{
    public LayerMask eventReceiverMask = -1;

    /// <summary>The object under the point of the last Raycast; null when it hit nothing.</summary>
    public static GameObject hoveredObject;

    /// <summary>The Camera of the first enabled UICamera.</summary>
    public static Camera currentCamera
    {
        get
        {
            UICamera first = Live().FirstOrDefault();
            return first != null ? first.GetComponent<Camera>() : null;
        }
    }

    static UICamera[] Live()
    {
        return FindObjectsOfType<UICamera>().Where(u => u.enabled && u.GetComponent<Camera>() != null).ToArray();
    }

    /// <summary>Whether the screen point is over an element of the UI; sets hoveredObject.</summary>
    public static bool Raycast(Vector3 screenPos)
    {
        hoveredObject = null;
        foreach (UICamera ui in Live())
        {
            Camera cam = ui.GetComponent<Camera>();
            Vector3 viewport = cam.ScreenToViewportPoint(screenPos);
            if (!cam.enabled || viewport.x < 0f || viewport.x > 1f || viewport.y < 0f || viewport.y > 1f)
            {
                continue;
            }
            RaycastHit hit;
            int mask = cam.cullingMask & ui.eventReceiverMask;
            if (Physics.Raycast(cam.ScreenPointToRay(screenPos), out hit, cam.farClipPlane, mask))
            {
                hoveredObject = hit.collider.gameObject;
                return true;
            }
        }
        return false;
    }
}
