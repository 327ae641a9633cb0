// Stand-in for the Unity engine's renderer: nothing is drawn. Sprites, textures, materials, fonts,
// renderers and text meshes keep what the game gives them, and renderers answer world bounds.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureWrapMode { Repeat, Clamp }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    /// <summary>Size is the image's pixels / 100, with the pivot at the centre.</summary>
    public class Sprite : Object
    {
        internal Sprite(Texture2D texture) { this.texture = texture; name = texture.name; }

        public Texture2D texture { get; }
        /// <summary>
        /// Pixels per unit are fixed at 100 here, whereas Unity reads them from the sprite's import
        /// settings.
        /// </summary>
        internal Vector2 size { get { return new Vector2(texture.width / 100f, texture.height / 100f); } }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            // Any name gives a shader here, made on first use, whereas Unity's Shader.Find returns
            // null for a shader it cannot find.
            if (!s_Shaders.TryGetValue(name, out Shader shader)) s_Shaders[name] = shader = new Shader { name = name };
            return shader;
        }
    }

    public class Material : Object
    {
        /// <summary>Every value the game set, by property name.</summary>
        public readonly SortedDictionary<string, object> Values = new SortedDictionary<string, object>();

        public Material(Shader shader) { name = shader.name; }

        public Texture mainTexture { get { return GetValue("_MainTex") as Texture; } set { Values["_MainTex"] = value; } }

        private object GetValue(string property) { return Values.TryGetValue(property, out object v) ? v : null; }

        public void SetColor(string property, Color value) { Values[property] = value; }
        public Color GetColor(string property) { return GetValue(property) is Color c ? c : new Color(0f, 0f, 0f, 0f); }
        public void SetInt(string property, int value) { Values[property] = value; }
        public void SetFloat(string property, float value) { Values[property] = value; }
        public void SetTexture(string property, Texture value) { Values[property] = value; }
    }

    public class Font : Object
    {
        public Font() { material = new Material(Shader.Find("GUI/Text Shader")); }

        public Material material { get; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
        /// <summary>
        /// Both properties refer to the same material here, whereas Unity's material getter gives
        /// the renderer its own copy of the shared material on first use.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }

        /// <summary>World-space box; a renderer with nothing to draw has none.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public int sortingOrder { get; set; }

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Vector2 half = sprite.size;
                float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
                foreach (Vector2 corner in new[] { new Vector2(-half.x, -half.y), new Vector2(half.x, -half.y), new Vector2(-half.x, half.y), new Vector2(half.x, half.y) })
                {
                    Vector3 w = transform.TransformPoint(corner.x * 0.5f, corner.y * 0.5f);
                    minX = Mathf.Min(minX, w.x); maxX = Mathf.Max(maxX, w.x);
                    minY = Mathf.Min(minY, w.y); maxY = Mathf.Max(maxY, w.y);
                }
                return new Bounds(new Vector3((minX + maxX) / 2f, (minY + maxY) / 2f, transform.position.z), new Vector3(maxX - minX, maxY - minY, 0f));
            }
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }
        public float lineSpacing { get; set; } = 1f;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject o in PlayerLoop.Objects)
                    if (o.tag == "MainCamera" && o.activeInHierarchy && o.GetComponent<Camera>() != null) return o.GetComponent<Camera>();
                return null;
            }
        }

        /// <summary>
        /// The camera here is always orthographic, sized to the screen's aspect, whereas Unity's
        /// camera may also be perspective.
        /// </summary>
        private float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        /// <summary>Screen pixels (origin bottom-left) to world, through this orthographic camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2f - 1f) * HalfWidth, c.y + (p.y / Screen.height * 2f - 1f) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3(((w.x - c.x) / HalfWidth + 1f) / 2f * Screen.width, ((w.y - c.y) / orthographicSize + 1f) / 2f * Screen.height, w.z - c.z);
        }
    }
}
