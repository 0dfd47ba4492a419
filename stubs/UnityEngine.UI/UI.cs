// Stand-in for Unity's UI (UnityEngine.UI), which can't be had here: texts that Engine.Show reads.
namespace UnityEngine.UI {

    public class Text : Component {

        public Font font;
        public int fontSize;
        public Color color;
        public TextAnchor alignment;
        public string text;
        public float lineSpacing = 1f;
    }

    public class CanvasScaler : Component {

        public enum ScreenMatchMode { MatchWidthOrHeight }

        public ScreenMatchMode screenMatchMode;
    }
}
