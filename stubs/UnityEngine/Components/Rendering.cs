// Stand-in for UnityEngine.Renderer, MeshRenderer, Material and Shader (Unity engine): renderers hold materials, materials hold named colours, numbers and textures; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        public Shader() { }

        /// <summary>The shader of that name; every name is known here, and asking twice gives the same shader.</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader s;
            if (!shaders.TryGetValue(name, out s) || s == null)
            {
                s = new Shader { name = name };
                shaders[name] = s;
            }
            return s;
        }
    }

    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        // Instantiate copies an asset field by field; a copy whose owner is not itself takes its own tables before writing.
        Material owner;

        /// <summary>A blank material, as a placeholder asset holds.</summary>
        public Material() : this(Shader.Find("Standard")) { }

        public Material(Shader shader)
        {
            owner = this;
            this.shader = shader;
            colors["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            owner = this;
            shader = source.shader;
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public Shader shader { get; set; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        void Own()
        {
            if (ReferenceEquals(owner, this)) return;
            colors = new Dictionary<string, Color>(colors);
            floats = new Dictionary<string, float>(floats);
            textures = new Dictionary<string, Texture>(textures);
            owner = this;
        }

        public void SetColor(string name, Color value) { Own(); colors[name] = value; }

        public Color GetColor(string name)
        {
            Color c;
            return colors.TryGetValue(name, out c) ? c : new Color(0f, 0f, 0f, 0f);
        }

        public void SetTexture(string name, Texture value) { Own(); textures[name] = value; }

        public Texture GetTexture(string name)
        {
            Texture t;
            return textures.TryGetValue(name, out t) ? t : null;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] Material[] m_Materials = { new Material { name = "Default-Material" } };
        // The copies this renderer made of its materials; other materials are shared and get copied on first read of `material`.
        readonly HashSet<Material> owned = new HashSet<Material>();

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        /// <summary>This renderer's own copy of its first material, made on first read as Unity does.</summary>
        public Material material
        {
            get { return m_Materials.Length > 0 ? OwnCopy(0) : null; }
            set { sharedMaterial = value; }
        }

        Material OwnCopy(int index)
        {
            var shared = m_Materials[index];
            if (shared == null || owned.Contains(shared)) return shared;
            var copy = new Material(shared) { name = shared.name + " (Instance)" };
            owned.Add(copy);
            m_Materials[index] = copy;
            return copy;
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
