using UnityEngine;

/// <summary>
/// What a ray cast hit: its normal, transform (value), point, distance, tag and layer name.
/// </summary>
public class HitBox
{
    public Vector3 normal;

    public Transform value;

    public Vector3 point;

    public float distance;

    public string tag;

    public string layer;

    public HitBox(Vector3 normal, Transform transform, Vector3 point, float distance, string tag, string layerName)
    {
        this.normal = normal;
        value = transform;
        this.point = point;
        this.distance = distance;
        this.tag = tag;
        layer = layerName;
    }
}
