/*
 * Spawns a pooled tip showing a buff's icon and text, then keeps it pinned above a world object.
 * Each late frame, that point is projected through the main camera to screen space and then back
 * into the UI camera's world space.
 */
using UnityEngine;

public class ADTip : MonoBehaviour {

    private Transform tipRoot;
    public UISprite icon;
    public UILabel label;

    public static Transform ShowADTip(Transform tipRoot, StADBuff stADBuff)
    {
        Transform tip = UIManager.uiPool.Spawn("ADTip");
        ADTip ctrl = tip.GetComponent<ADTip>();
        ctrl.tipRoot = tipRoot;
        ctrl.InitADTip(stADBuff);
        return tip;
    }

    private void InitADTip(StADBuff stADBuff)
    {
        icon.spriteName = "buff" + stADBuff.id;
        label.text = stADBuff.info;
    }

    private void LateUpdate()
    {
        if (tipRoot && Camera.main && UICamera.currentCamera)
        {
            // The point is lifted 1.5 units above the root before projecting, and the z value is
            // dropped when it is applied.
            var pos = Camera.main.WorldToScreenPoint(tipRoot.position + Vector3.up * 1.5f);
            pos = UICamera.currentCamera.ScreenToWorldPoint(pos);
            transform.position = new Vector3(pos.x, pos.y);
        }
    }

}
