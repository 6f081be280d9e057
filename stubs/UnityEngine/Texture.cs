// Stands in for UnityEngine.Texture, Texture2D, Font, Shader, Material, Graphics and Resources: named placeholders, nothing is rendered.
namespace UnityEngine
{
    /// <summary>
    /// Base of drawable images.
    /// </summary>
    public class Texture : Object
    {
    }

    /// <summary>
    /// A blank placeholder image with a name and a size.
    /// </summary>
    public class Texture2D : Texture
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            name = string.Empty;
        }
    }

    /// <summary>
    /// A font; only passed around.
    /// </summary>
    public class Font : Object
    {
    }

    /// <summary>
    /// A shader found by name.
    /// </summary>
    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    /// <summary>
    /// A shader with named properties; the properties are not kept.
    /// </summary>
    public class Material : Object
    {
        public Material(Shader shader)
        {
            name = shader.name;
        }

        public void SetFloat(string name, float value)
        {
        }

        public void SetColor(string name, Color color)
        {
        }

        public void SetVector(string name, Vector4 vector)
        {
        }
    }

    /// <summary>
    /// Draws a texture with a material, in the GUI's coordinates; recorded like GUI.DrawTexture.
    /// </summary>
    public static class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat)
        {
            if (texture != null)
                GUI.Record("texture", screenRect, texture.name);
        }
    }

    /// <summary>
    /// Asset unloading; there is nothing to free.
    /// </summary>
    public static class Resources
    {
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static void UnloadUnusedAssets()
        {
        }
    }
}
