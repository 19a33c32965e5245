// Stand-in for NGUI's UIPanel: a group of widgets; only its alpha is kept.
using UnityEngine;

/// <summary>A panel; its alpha fades all the widgets under it.</summary>
public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}
