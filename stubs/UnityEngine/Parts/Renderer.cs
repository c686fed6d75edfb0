// Stand-in for UnityEngine's Renderer, Material, Texture and Texture2D: blank placeholders (no art);
// each renderer has its own blank material.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material material { get; } = new Material();
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }
}
