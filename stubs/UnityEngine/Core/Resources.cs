// Stand-in for UnityEngine.Resources and TextAsset (Unity engine): loads the game's Resources folder; prefabs are text files listing their scripts, art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this("") { }

        public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text); }

        internal TextAsset(byte[] bytes) { data = bytes; }

        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] images = { ".png", ".jpg", ".jpeg", ".tga", ".psd" };
        static readonly string[] sounds = { ".wav", ".mp3", ".ogg" };

        /// <summary>The folder read; the environment variable UNITY_RESOURCES_PATH moves it.</summary>
        public static string Root
        {
            get { return Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH") ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            var file = Find(path, type);
            return file == null ? null : LoadFile(file, type);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta"))
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => LoadFile(f, typeof(T)) as T).Where(o => o != null).ToArray();
        }

        public static void UnloadAsset(Object asset) { }

        public static AsyncOperation UnloadUnusedAssets()
        {
            cache.Clear();
            return new AsyncOperation();
        }

        static string Find(string path, Type type)
        {
            var full = Path.Combine(Root, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var name = Path.GetFileName(full);
            var files = Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta")).ToList();
            return files.FirstOrDefault(f => Fits(f, type)) ?? (type == typeof(Object) ? files.FirstOrDefault() : null);
        }

        static bool Fits(string file, Type type)
        {
            var ext = Path.GetExtension(file).ToLowerInvariant();
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return ext == ".prefab";
            if (type == typeof(Material)) return ext == ".mat";
            if (type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Sprite)) return images.Contains(ext);
            if (type == typeof(AudioClip)) return sounds.Contains(ext);
            if (type == typeof(TextAsset)) return ext != ".prefab" && ext != ".mat" && !images.Contains(ext) && !sounds.Contains(ext);
            return true;
        }

        static Object LoadFile(string file, Type type)
        {
            var ext = Path.GetExtension(file).ToLowerInvariant();
            if (type == typeof(Object))
                type = ext == ".prefab" ? typeof(GameObject) : ext == ".mat" ? typeof(Material) : images.Contains(ext) ? typeof(Texture2D) : sounds.Contains(ext) ? typeof(AudioClip) : typeof(TextAsset);
            if (!Fits(file, type)) return null;
            var key = file + "|" + (typeof(Component).IsAssignableFrom(type) ? "GameObject" : type.Name);
            Object asset;
            if (!cache.TryGetValue(key, out asset) || asset == null)
            {
                asset = Create(file, type);
                asset.name = Path.GetFileNameWithoutExtension(file);
                cache[key] = asset;
            }
            var go = asset as GameObject;
            return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : asset;
        }

        static Object Create(string file, Type type)
        {
            var name = Path.GetFileNameWithoutExtension(file);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return BuildPrefab(file, name);
            if (type == typeof(TextAsset)) return new TextAsset(File.ReadAllBytes(file));
            if (type == typeof(Material)) return new Material(Shader.Find("Standard"));
            if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(2, 2);
            // An audio placeholder holds its length in seconds as text.
            float seconds;
            float.TryParse(File.ReadAllText(file).Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds);
            return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        }

        /// <summary>
        /// A prefab file holds one entry a line ('#' starts a comment); the object is an asset until
        /// instantiated. Entries:
        ///   Script                                 the root carries that script
        ///   layer = Name                           the root's layer
        ///   Script.field = value                   a serialized value (number, bool, enum name or text);
        ///                                          a reference field is given a script's name and holds
        ///                                          the nearest such script, on the object or above it
        ///                                          (a Transform field: that script's transform); an
        ///                                          asset field (an AudioClip ...) is given the asset's
        ///                                          path under Resources
        ///   Script.field.member = value            a value inside a serialized class
        ///   Script.field._activeSelf = false       the object a reference field holds starts inactive
        ///   Script.field += Child [member=value]... a new child object carrying Child, with those
        ///                                          values, appended to a list or array field
        ///                                          (a [Serializable] class Child is appended itself),
        ///                                          or put under the object a reference field holds;
        ///                                          a bare script name adds it to the child too, and a
        ///                                          member Child lacks is set on such an added script;
        ///                                          a list's child sits under the script that holds it;
        ///                                          a Transform member given as x,y,z is a point beside
        ///                                          the child (same parent) at that local position
        ///   += Child [member=value]...             a new child object carrying Child that no field refers to
        /// </summary>
        static GameObject BuildPrefab(string file, string name)
        {
            var go = new GameObject(name, true);
            foreach (var raw in File.ReadAllLines(file))
            {
                var line = raw.Split('#')[0].Trim();
                if (line.Length == 0) continue;
                int eq = line.IndexOf('=');
                if (eq < 0)
                {
                    var type = FindType(line);
                    if (type == null) throw new InvalidOperationException("Prefab " + file + " names an unknown script " + line);
                    if (go.GetComponent(type) == null) go.AddComponent(type);
                    continue;
                }
                bool append = line[eq - 1] == '+';
                var target = line.Substring(0, append ? eq - 1 : eq).Trim();
                if (target.Length == 0)
                {
                    // A child that no field refers to, such as a button whose click the inspector wires.
                    var looseWords = line.Substring(eq + 1).Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    var loose = new GameObject(looseWords[0], true);
                    loose.transform.SetParent(go.transform, false);
                    var looseItem = loose.AddComponent(FindType(looseWords[0]));
                    foreach (var pair in looseWords.Skip(1).Select(w => w.Split('=')))
                        Field(looseItem.GetType(), pair[0]).SetValue(looseItem, Parse(pair[1], Field(looseItem.GetType(), pair[0]).FieldType));
                    continue;
                }
                if (target == "layer") { go.layer = LayerMask.NameToLayer(line.Substring(eq + 1).Trim()); continue; }
                // The script's name may hold dots (a namespace); what follows it is a field, or a
                // path to a field inside a serialized class.
                var dot = target.IndexOf('.');
                while (FindType(target.Substring(0, dot)) == null || go.GetComponent(FindType(target.Substring(0, dot))) == null) dot = target.IndexOf('.', dot + 1);
                object script = go.GetComponent(FindType(target.Substring(0, dot)));
                var path = target.Substring(dot + 1).Split('.');
                for (int i = 0; i < path.Length - 1; i++) script = Field(script.GetType(), path[i]).GetValue(script);
                var field = Field(script.GetType(), path[path.Length - 1]);
                var value = line.Substring(eq + 1).Trim();
                if (!append) { field.SetValue(script, Parse(value, field.FieldType, go)); continue; }
                var words = value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // A [Serializable] class is held in the list itself, as Unity serializes it.
                var itemType = FindType(words[0]);
                // A reference field (not a list) takes the new child under the object it points at.
                var held = field.GetValue(script);
                var holder = held is GameObject ? ((GameObject)held).transform : held as Component;
                object item;
                if (typeof(Component).IsAssignableFrom(itemType))
                {
                    var child = new GameObject(field.Name, true);
                    child.transform.SetParent(holder != null ? holder.transform : script is Component ? ((Component)script).transform : go.transform, false);
                    item = child.AddComponent(itemType);
                }
                else item = FieldSerializer.BlankItem(itemType, go);
                foreach (var pair in words.Skip(1).Select(w => w.Split('=')))
                {
                    // A bare script name adds that script to the child too.
                    if (pair.Length == 1) { ((Component)item).gameObject.AddComponent(FindType(pair[0])); continue; }
                    var owner = item is Component && Field(item.GetType(), pair[0], false) == null
                        ? ((Component)item).gameObject.components.FirstOrDefault(c => Field(c.GetType(), pair[0], false) != null) ?? item : item;
                    var member = Field(owner.GetType(), pair[0]);
                    if (member.FieldType == typeof(Transform) && pair[1].Contains(','))
                    {
                        // A point, such as the start of a track, moved from the child to beside it.
                        var point = (Transform)member.GetValue(owner);
                        var xyz = pair[1].Split(',').Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                        point.SetParent(((Component)owner).transform.parent, false);
                        point.localPosition = new Vector3(xyz[0], xyz[1], xyz[2]);
                        continue;
                    }
                    member.SetValue(owner, Parse(pair[1], member.FieldType, owner is Component ? ((Component)owner).gameObject : go));
                }
                if (holder != null) continue;
                var list = (System.Collections.IList)field.GetValue(script);
                if (field.FieldType.IsArray)
                {
                    var grown = Array.CreateInstance(field.FieldType.GetElementType(), list.Count + 1);
                    list.CopyTo(grown, 0);
                    grown.SetValue(item, list.Count);
                    field.SetValue(script, grown);
                }
                else list.Add(item);
            }
            return go;
        }

        static System.Reflection.FieldInfo Field(Type type, string name, bool required = true)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            if (!required) return null;
            throw new InvalidOperationException(type.Name + " has no field " + name);
        }

        static object Parse(string value, Type type, GameObject owner = null)
        {
            if (type.IsEnum) return Enum.Parse(type, value);
            for (var t = owner != null && typeof(Component).IsAssignableFrom(type) ? owner.transform : null; t != null; t = t.parent)
            {
                var script = t.gameObject.GetComponent(FindType(value));
                if (script != null) return type == typeof(Transform) ? script.transform : script;
            }
            if (type == typeof(string)) return value;
            if (typeof(Object).IsAssignableFrom(type)) return Load(value, type);
            return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static Type FindType(string name)
        {
            Type t;
            if (types.TryGetValue(name, out t)) return t;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = asm.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                t = all.FirstOrDefault(x => x.FullName == name) ?? all.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
                if (t != null) break;
            }
            types[name] = t;
            return t;
        }
    }
}
