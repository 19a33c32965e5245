// Stand-in for UnityEngine.Resources: a GameObject is built from Resources/<path>.json (a template
// outside the scene, copied by Instantiate); other assets are blank placeholders from a file at
// Resources/<path>.<ext>; null where no file exists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        /// <summary>The Resources folder copied beside the assemblies.</summary>
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void ClearCache() => cache.Clear();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            if (cache.TryGetValue((path, type), out Object found)) return found;
            Object result = null;
            string json = Path.Combine(root, path + ".json");
            bool wantsView = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (wantsView && File.Exists(json))
            {
                GameObject view = LoadView(path, json);
                result = type == typeof(GameObject) || type == typeof(Object) ? view : view.GetComponent(type);
            }
            else if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                string dir = Path.GetDirectoryName(Path.Combine(root, path));
                string file = Directory.Exists(dir)
                    ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault(f => !f.EndsWith(".json"))
                    : null;
                if (file != null)
                {
                    // With a concrete type asked for, that type is made whatever the file is, so a
                    // Texture2D can come from a .wav; Unity returns null when the asset is not of
                    // the requested type.
                    Type make = type == typeof(Object) || type.IsAbstract ? AssetType(file) : type;
                    // The asset is blank: a texture is 1 by 1 and an audio clip 1 second long,
                    // whatever the file holds, and a material gets no shader or properties; Unity
                    // decodes the file.
                    result = (Object)Activator.CreateInstance(make, true);
                    result.name = Path.GetFileName(path);
                    if (result is TextAsset text) text.textValue = File.ReadAllText(file);
                }
            }
            return cache[(path, type)] = result;
        }

        static Type AssetType(string file)
        {
            switch (Path.GetExtension(file))
            {
                case ".mat": return typeof(Material);
                case ".png": case ".jpg": return typeof(Texture2D);
                case ".wav": case ".mp3": case ".ogg": return typeof(AudioClip);
                default: return typeof(TextAsset);
            }
        }

        static GameObject LoadView(string path, string file)
        {
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
            var fixups = new List<Action>();
            GameObject view = ViewBuilder.Build(doc.RootElement, null, fixups);
            view.isTemplate = true;
            for (int i = 0; i < fixups.Count; i++) fixups[i]();
            return view;
        }

        /// <summary>Finishes over the next frames, as Unity's asynchronous load does.</summary>
        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var req = new ResourceRequest();
            int frames = 0;
            req.finish = () =>
            {
                req.progress = Math.Min(1, ++frames / 2f);
                // The request is done on the second end-of-frame pass, with progress 0.5 after the
                // first; Unity's timing depends on the real load.
                if (frames < 2) return false;
                req.loaded = Load(path, type);
                return true;
            };
            SceneManagement.SceneManager.AddPending(req);
            return req;
        }

        /// <summary>
        /// Empty and returns void here, and the cache is kept; Unity frees unused assets and
        /// returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public class TextAsset : Object
    {
        internal string textValue = string.Empty;
        public string text => textValue;
    }

    /// <summary>Builds a GameObject tree from the JSON view format (see the design notes).</summary>
    internal static class ViewBuilder
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            foreach (string asm in new[] { "Game", "Plugins" })
                try { Assembly.Load(asm); } catch (IOException) { }
            t = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name))
                .FirstOrDefault(x => x != null);
            if (t == null) throw new InvalidOperationException("No component type " + name);
            return types[name] = t;
        }

        public static GameObject Build(JsonElement e, Transform parent, List<Action> fixups, Transform viewRoot = null)
        {
            var go = new GameObject(e.GetProperty("name").GetString(), false);
            if (parent != null) go.transform.AttachTo(parent);
            viewRoot ??= go.transform;
            if (e.TryGetProperty("active", out JsonElement active)) go.activeSelfField = active.GetBoolean();
            if (e.TryGetProperty("layer", out JsonElement layer)) go.layer = LayerMask.NameToLayer(layer.GetString());
            else if (parent != null) go.layer = parent.gameObject.layer;
            if (e.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
            Transform t = go.transform;
            if (e.TryGetProperty("position", out JsonElement p)) t.localPosition = (Vector3)Convert(p, typeof(Vector3), null, null);
            if (e.TryGetProperty("rotation", out JsonElement r)) t.localRotation = Quaternion.Euler((Vector3)Convert(r, typeof(Vector3), null, null));
            if (e.TryGetProperty("scale", out JsonElement s)) t.localScale = (Vector3)Convert(s, typeof(Vector3), null, null);
            if (e.TryGetProperty("components", out JsonElement comps))
                foreach (JsonElement ce in comps.EnumerateArray())
                {
                    Type type = FindType(ce.GetProperty("type").GetString());
                    var c = (Component)Activator.CreateInstance(type, true);
                    c.gameObject = go;
                    go.components.Add(c);
                    SetFields(c, ce, viewRoot, fixups);
                }
            if (e.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement ch in children.EnumerateArray()) Build(ch, t, fixups, viewRoot);
            return go;
        }

        static void SetFields(object target, JsonElement e, Transform viewRoot, List<Action> fixups)
        {
            Type type = target.GetType();
            FieldInfo[] fields = target is Component ? Copier.SerializedFields(type)
                : type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (JsonProperty prop in e.EnumerateObject())
            {
                if (prop.Name == "type") continue;
                if (prop.Name == "enabled" && target is Behaviour b) { b.enabledField = prop.Value.GetBoolean(); continue; }
                FieldInfo f = fields.FirstOrDefault(x => x.Name == prop.Name);
                if (f == null) throw new InvalidOperationException(type.Name + " has no serialized field " + prop.Name);
                JsonElement value = prop.Value.Clone();
                if (NeedsFixup(f.FieldType))
                    fixups.Add(() => f.SetValue(target, Convert(value, f.FieldType, viewRoot, fixups)));
                else f.SetValue(target, Convert(value, f.FieldType, viewRoot, fixups));
            }
        }

        static bool NeedsFixup(Type t) =>
            typeof(Object).IsAssignableFrom(t) || t.IsArray && NeedsFixup(t.GetElementType())
            || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && NeedsFixup(t.GetGenericArguments()[0]);

        static float F(JsonElement a, int i) => a.GetArrayLength() > i ? a[i].GetSingle() : 0;

        static object Convert(JsonElement v, Type t, Transform viewRoot, List<Action> fixups)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt32());
            if (t.IsPrimitive) return System.Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
            if (t == typeof(Vector2)) return new Vector2(F(v, 0), F(v, 1));
            if (t == typeof(Vector3)) return new Vector3(F(v, 0), F(v, 1), F(v, 2));
            if (t == typeof(Vector4)) return new Vector4(F(v, 0), F(v, 1), F(v, 2), F(v, 3));
            if (t == typeof(Quaternion)) return Quaternion.Euler(F(v, 0), F(v, 1), F(v, 2));
            if (t == typeof(Color)) return new Color(F(v, 0), F(v, 1), F(v, 2), v.GetArrayLength() > 3 ? F(v, 3) : 1);
            if (t == typeof(LayerMask))
                return (LayerMask)(v.ValueKind == JsonValueKind.Number ? v.GetInt32() : LayerMask.GetMask(v.EnumerateArray().Select(x => x.GetString()).ToArray()));
            if (t == typeof(Rect)) return new Rect(F(v, 0), F(v, 1), F(v, 2), F(v, 3));
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                Array a = Array.CreateInstance(et, v.GetArrayLength());
                int i = 0;
                foreach (JsonElement x in v.EnumerateArray()) a.SetValue(Convert(x, et, viewRoot, fixups), i++);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (JsonElement x in v.EnumerateArray()) list.Add(Convert(x, t.GetGenericArguments()[0], viewRoot, fixups));
                return list;
            }
            if (typeof(Object).IsAssignableFrom(t)) return Reference(v.GetString(), t, viewRoot);
            object obj = Activator.CreateInstance(t, true);
            SetFields(obj, v, viewRoot, fixups);
            return obj;
        }

        /// <summary>A path inside the view for objects and components, else a Resources path.</summary>
        static Object Reference(string path, Type t, Transform viewRoot)
        {
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                Transform found = path.Length == 0 ? viewRoot : viewRoot.Find(path);
                if (found != null)
                    return t == typeof(GameObject) ? found.gameObject : t == typeof(Transform) ? found : found.gameObject.GetComponent(t);
            }
            Object asset = Resources.Load(path, t);
            if (asset == null) throw new InvalidOperationException("View reference not found: " + path + " (" + t.Name + ")");
            return asset;
        }
    }
}
