using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every screen and popup. this["name"] gives the named descendant as an element whose
/// Set(value) shows the value on it; it works before Init and without it.
/// </summary>
public class GameCtrlBase : MonoBehaviour
{
    public Action onClose;

    private readonly Dictionary<string, Element> elements = new Dictionary<string, Element>();

    /// <summary>
    /// A named part of the screen: target is its widget, or its Transform where it has none.
    /// </summary>
    public class Element
    {
        public Component target;

        /// <summary>
        /// A string is a label's text or a sprite's name; a number a label's text, a filled
        /// sprite's fill amount or else a widget's width; a Color colours
        /// the widget; a vector places it (a Vector3 turns a widget that has a rotation tween); a bool repositions a grid, or turns a button on or off; a Material (or null) sets the renderer's material.
        /// </summary>
        public void Set(object value)
        {
            UIWidget widget = target as UIWidget;
            switch (value)
            {
                case string text:
                    if (target is UILabel label) label.text = text;
                    else if (target is UISprite sprite) sprite.spriteName = text;
                    else Debug.LogError(target.name + " shows no text");
                    break;
                case int _:
                case float _:
                case double _:
                    float number = Convert.ToSingle(value);
                    if (target is UILabel numberLabel) numberLabel.text = value.ToString();
                    else if (target is UISprite filled && filled.type == UISprite.Type.Filled) filled.fillAmount = number;
                    else if (widget != null) widget.width = (int)number;
                    break;
                case bool on:
                    UIGrid grid = target.GetComponent<UIGrid>();
                    Collider button = target.GetComponent<Collider>();
                    if (grid != null) grid.Reposition();
                    else if (button != null) button.enabled = on;
                    break;
                case Color color:
                    if (widget != null) widget.color = color;
                    break;
                case Vector3 position:
                    if (target.GetComponent<TweenRotation>() != null) target.transform.localEulerAngles = position;
                    else target.transform.localPosition = position;
                    break;
                case Vector2 place:
                    target.transform.localPosition = new Vector3(place.x, place.y, target.transform.localPosition.z);
                    break;
                case null:
                case Material _:
                    Renderer renderer = target.GetComponent<Renderer>();
                    if (renderer != null) renderer.sharedMaterial = (Material)value;
                    else if (widget != null) widget.material = (Material)value;
                    break;
            }
        }
    }

    public Element this[string name]
    {
        get
        {
            Element element;
            if (!elements.TryGetValue(name, out element) || element.target == null)
            {
                Transform found = FindDescendant(transform, name);
                if (found == null)
                {
                    throw new KeyNotFoundException(gameObject.name + " has no element " + name);
                }
                UIWidget widget = found.GetComponent<UIWidget>();
                element = new Element { target = widget != null ? (Component)widget : found };
                elements[name] = element;
            }
            return element;
        }
    }

    private static Transform FindDescendant(Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            if (child.name == name)
            {
                return child;
            }
            Transform found = FindDescendant(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    protected virtual void Init()
    {
    }

    /// <summary>
    /// Runs onClose, then destroys the panel.
    /// </summary>
    public virtual void Close()
    {
        if (onClose != null)
        {
            onClose();
        }
        Destroy(gameObject);
    }
}
