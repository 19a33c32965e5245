// Stand-ins for Unity's rendering assets and components: nothing is drawn; they keep the state
// that the scripts set and read (materials, textures, colours, enabled flags).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, so the result is never null; Unity's Shader.Find
        /// returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Texture : Object
    {
        public int width = 1, height = 1;
    }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class Sprite : Object { }
    public class Mesh : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Shader shader;
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            foreach (var kv in source.properties) properties[kv.Key] = kv.Value;
        }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetTexture(string property, Texture value) => properties[property] = value;
        public Texture GetTexture(string property) => properties.TryGetValue(property, out object v) ? v as Texture : null;
        public void SetColor(string property, Color value) => properties[property] = value;
        public Color GetColor(string property) => properties.TryGetValue(property, out object v) && v is Color c ? c : Color.white;
        public void SetFloat(string property, float value) => properties[property] = value;
        public float GetFloat(string property) => properties.TryGetValue(property, out object v) && v is float f ? f : 0;
        /// <summary>
        /// Always true in this stub, whatever the property; Unity answers false for a property the
        /// material's shader does not have.
        /// </summary>
        public bool HasProperty(string property) => true;
        public void SetTextureScale(string property, Vector2 scale) => properties[property + "_scale"] = scale;
        public Vector2 GetTextureScale(string property) => properties.TryGetValue(property + "_scale", out object v) ? (Vector2)v : Vector2.one;
        public void SetTextureOffset(string property, Vector2 offset) => properties[property + "_offset"] = offset;
        public Vector2 GetTextureOffset(string property) => properties.TryGetValue(property + "_offset", out object v) ? (Vector2)v : Vector2.zero;
    }

    public class Renderer : Component
    {
        [SerializeField] internal bool enabledField = true;
        public Material[] sharedMaterials = new Material[0];
        public int sortingOrder;
        public bool enabled { get => enabledField; set => enabledField = value; }
        /// <summary>
        /// True here when the renderer is enabled and its object active in the hierarchy; in Unity
        /// it means some camera sees the renderer.
        /// </summary>
        public bool isVisible => enabledField && gameObject.activeInHierarchy;
        public Material sharedMaterial
        {
            get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }
        /// <summary>As in Unity, reading material gives this renderer its own copy.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial || sharedMaterial == null)
                {
                    sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                    ownMaterial = true;
                }
                return sharedMaterials[0];
            }
            set => sharedMaterial = value;
        }
        bool ownMaterial;
        public Material[] materials { get => (Material[])sharedMaterials.Clone(); set => sharedMaterials = (Material[])value.Clone(); }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public enum LightType { Spot, Directional, Point }
    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1;
        public float range = 10;
        public LightType type = LightType.Point;
    }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    /// <summary>Sound is a device: the source only keeps its state.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Once set, isPlaying stays true until Stop or Pause, even after a clip that does not loop
        /// would end; in Unity it turns false when playback ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }
}
