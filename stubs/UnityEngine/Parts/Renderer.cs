// Stand-in for UnityEngine's Renderer, Material, Texture and Texture2D: blank placeholders (no art);
// a renderer has a blank shared material and, as in Unity, reading .material gives it its own copy.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] Material m_rMaterial = new Material();

        public Material material
        {
            get
            {
                if (m_rMaterial != null && m_rMaterial.m_rOwner != this) m_rMaterial = new Material(m_rMaterial) { m_rOwner = this };
                return m_rMaterial;
            }
            set { m_rMaterial = value; }
        }
    }

    public class Material : Object
    {
        internal Renderer m_rOwner;
        public Texture mainTexture;

        internal Material() { }
        public Material(Material source) { name = source.name; mainTexture = source.mainTexture; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
}
