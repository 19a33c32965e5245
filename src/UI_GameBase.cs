using System;
using UnityEngine;

/// <summary>
/// A HUD button: NGUI's OnPress, OnClick and OnDrag messages feed m_press (0 down, 1 up),
/// m_click, and m_hover / m_slide with the drag's offset from the button, at most radius long.
/// </summary>
public class UI_GameBase : MonoBehaviour
{
    public float radius = 100f;

    public Action<Vector2, int> m_press;

    public Action<Vector2> m_click;

    public Action<Vector2, float> m_hover;

    public Action<Vector2, float> m_slide;

    private Vector2 offset;

    void OnPress(bool isDown)
    {
        offset = Vector2.zero;
        if (m_press != null)
        {
            m_press(offset, isDown ? 0 : 1);
        }
    }

    void OnClick()
    {
        if (m_click != null)
        {
            m_click(offset);
        }
    }

    void OnDrag(Vector2 delta)
    {
        offset += delta;
        if (offset.magnitude > radius)
        {
            offset = offset.normalized * radius;
        }
        Vector2 position = offset / radius;
        if (m_hover != null)
        {
            m_hover(position, position.magnitude);
        }
        if (m_slide != null)
        {
            m_slide(position, position.magnitude);
        }
    }
}
