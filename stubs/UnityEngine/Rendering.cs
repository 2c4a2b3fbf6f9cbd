// Stand-in for Unity's rendering types (not Unity's code): renderers, materials, textures, sprites, no-op Gizmos.
namespace UnityEngine
{
    /// <summary>
    /// Never null here: any name gives a new Shader, where Unity returns null for an unknown
    /// shader.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public Material(Shader shader) => this.shader = shader;
        public Material(Material source) { name = source.name; shader = source.shader; color = source.color; mainTextureOffset = source.mainTextureOffset; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        Material _own; // the instance made by the material getter

        // Like Unity: the first read makes a private copy ("X (Instance)") so changes do not touch the shared asset.
        public Material material
        {
            get
            {
                if (sharedMaterial != null && _own != sharedMaterial)
                    sharedMaterial = _own = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                return sharedMaterial;
            }
            set => sharedMaterial = value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer { }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        /// <summary>
        /// The pivot is kept as passed, whereas Unity reads it as a fraction of the rect and
        /// reports Sprite.pivot in pixels.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot };
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
