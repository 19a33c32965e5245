// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite): nothing is drawn; each keeps the
// size, colour, text or sprite name that the scripts and the views give it.
using UnityEngine;

/// <summary>The base of NGUI's drawn elements: a size in pixels, a tint and a depth.</summary>
public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
    public Color color = Color.white;
    public int depth;
    public Material material;

    /// <summary>The tint's alpha.</summary>
    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

/// <summary>A text label.</summary>
public class UILabel : UIWidget
{
    public string text = "";
}

/// <summary>A sprite from an atlas, by name; fillAmount is the filled part (1 = whole).</summary>
public class UISprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled }

    /// <summary>A view sets it as "spriteType", since "type" names the component there.</summary>
    [SerializeField] Type spriteType = Type.Simple;

    public Type type
    {
        get { return spriteType; }
        set { spriteType = value; }
    }
    public string spriteName = "";
    public float fillAmount = 1f;

    /// <summary>Sizes the sprite to its art's pixels; the art is a placeholder, so nothing changes.</summary>
    public void MakePixelPerfect()
    {
    }
}
