// Stands in for UnityEngine.GUIStyle, GUIStyleState, GUIContent and TextAnchor.
namespace UnityEngine
{
    public enum TextAnchor
    {
        LowerLeft = 6,
        MiddleCenter = 4,
        MiddleLeft = 3,
        MiddleRight = 5,
        LowerCenter = 7
    }

    /// <summary>
    /// How a label or button looks; only the measure of text is computed.
    /// </summary>
    public class GUIStyle
    {
        private static GUIStyle none_ = new GUIStyle { name = "none" };

        public static GUIStyle none { get { return none_; } }

        public string name { get; set; }
        public GUIStyleState normal { get; private set; }
        public GUIStyleState active { get; private set; }
        public Font font { get; set; }
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }

        public GUIStyle()
        {
            name = string.Empty;
            normal = new GUIStyleState();
            active = new GUIStyleState();
        }

        /// <summary>
        /// One line, no wrap: each character is 0.6 of the font size wide, a line 1.2 high.
        /// </summary>
        public Vector2 CalcSize(GUIContent content)
        {
            int iSize = fontSize > 0 ? fontSize : 14;
            int iChars = content.text == null ? 0 : content.text.Length;
            return new Vector2(iChars * iSize * 0.6f, iSize * 1.2f);
        }
    }

    /// <summary>
    /// The background and text colour of one state of a GUIStyle.
    /// </summary>
    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; }
    }

    /// <summary>
    /// Text to measure or show.
    /// </summary>
    public class GUIContent
    {
        public string text;

        public GUIContent(string text)
        {
            this.text = text;
        }
    }
}
