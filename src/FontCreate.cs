using UnityEngine;

/// <summary>
/// Floating texts of the main game: damage numbers from the UI pool over what was hit, and the
/// temporary buff label from the player pool over the hero.
/// </summary>
public class FontCreate : MonoBehaviour
{
    public static FontCreate Instance;

    void Awake()
    {
        Instance = this;
    }

    public void ShowNumber(int number, FONT_TYPE_ENUM type, GameObject target, float scale = 1f)
    {
        Transform font = UIManager.uiPool.Spawn("DamageNumber");
        UILabel label = font.GetComponent<UILabel>();
        label.text = type == FONT_TYPE_ENUM.font_type_playerCriticalDamageNumber ? "暴击" + number : number.ToString();
        label.color = type == FONT_TYPE_ENUM.font_type_playerNormalDamageNumber ? Color.white
            : type == FONT_TYPE_ENUM.font_type_playerSkillDamageNumber ? Color.yellow : Color.red;
        font.position = ToUI(target.transform.position);
        font.localScale = Vector3.one * scale;
    }

    public Transform ShowTemporaryBuff(string content, GameObject target)
    {
        Transform font = UIManager.playerSpawnPool.Spawn("TemporaryBuff", target.transform.position + Vector3.up * 2f, Quaternion.identity);
        font.GetComponent<UILabel>().text = content;
        return font;
    }

    /// <summary>
    /// The UI point over a world point, through the scene camera and the UI camera.
    /// </summary>
    private static Vector3 ToUI(Vector3 world)
    {
        if (Camera.main == null || UICamera.currentCamera == null)
        {
            return Vector3.zero;
        }
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        screen.z = 0f;
        return UICamera.currentCamera.ScreenToWorldPoint(screen);
    }
}
