// Stand-in for the Unity engine's rendering types: textures, materials, shaders, cameras,
// renderers and colliders as plain holders of the values set on them. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2,
    }

    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3,
    }

    public class Texture : Object
    {
        /// <summary>
        /// Textures created without a size report 4 by 4; in Unity a loaded texture reports the
        /// size of its image.
        /// </summary>
        internal int m_Width = 4;
        internal int m_Height = 4;

        internal Texture() { }

        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { }

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
        {
            // Each call makes a new texture; Unity hands back a pooled one of that size when one
            // is free, and ReleaseTemporary, which does nothing here, returns it to that pool.
            return new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public class Sprite : Object
    {
        internal Sprite() { }
    }

    public class Font : Object
    {
        internal Font() { }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        internal Shader() { }

        // Every shader is there.
        public static Shader Find(string name)
        {
            Shader s;
            // An unknown name still gives a shader, made on first request and kept; Unity returns
            // null when no shader has that name.
            if (!s_Shaders.TryGetValue(name, out s))
                s_Shaders[name] = s = new Shader { m_Name = name };
            return s;
        }
    }

    public class Material : Object
    {
        int m_RenderQueue = -1;

        internal Material() { }

        public Material(Shader shader)
        {
            this.shader = shader;
            m_Name = shader != null ? shader.name : "";
        }

        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;

        // -1 means the shader's queue (geometry, 2000).
        public int renderQueue
        {
            // The shader is not looked at, so any material without its own queue gives 2000, even
            // with a transparent shader, whose queue in Unity is 3000.
            get { return m_RenderQueue >= 0 ? m_RenderQueue : 2000; }
            set { m_RenderQueue = value; }
        }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public struct LayerMask
    {
        static readonly string[] s_Layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        // The engine's built-in layers; any other name is -1.
        public static int NameToLayer(string layerName)
        {
            // Layers that a project defines are not known here and give -1, while Unity returns
            // their index.
            return System.Array.IndexOf(s_Layers, layerName);
        }
    }

    // Orthographic: the camera sees orthographicSize up and down and aspect times that sideways
    // around its position; rotation is not taken into account.
    public class Camera : Behaviour
    {
        float m_Aspect = -1f;

        internal Camera() { }

        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }

        public float aspect
        {
            get { return m_Aspect > 0f ? m_Aspect : (float)Screen.width / Screen.height; }
            set { m_Aspect = value; }
        }

        public void ResetAspect() { m_Aspect = -1f; }

        public void Render() { }

        // The enabled cameras of active scene objects.
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled)
                        list.Add(c);
                return list.ToArray();
            }
        }

        // The first enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras)
                    if (c.tag == "MainCamera")
                        return c;
                return null;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float h = orthographicSize * 2f;
            return new Vector3(d.x / (h * aspect) + 0.5f, d.y / h + 0.5f, d.z);
        }
    }

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];

        internal Renderer() { }

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        public Material[] sharedMaterials
        {
            get { return m_Materials; }
            set { m_Materials = value ?? new Material[0]; }
        }

        public Material[] materials
        {
            get { return m_Materials; }
            set { m_Materials = value ?? new Material[0]; }
        }

        public Material material
        {
            // The getters of material and materials return the shared array itself; Unity's
            // getters give this renderer its own copies on first use, so here a change through
            // them reaches every renderer that holds the same material.
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { m_Materials = new[] { value }; }
        }
    }

    public class TrailRenderer : Renderer
    {
        internal TrailRenderer() { }
    }

    public class Collider : Component
    {
        internal Collider() { }

        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        internal BoxCollider() { }
    }
}
