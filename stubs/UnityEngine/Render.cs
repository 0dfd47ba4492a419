// Stand-in for the Unity engine's rendering and sound (UnityEngine), which can't be had here.
// Nothing is drawn: Engine.Show tells what is seen, and a sound prints as it plays.
using System;

namespace UnityEngine {

    public enum SpriteDrawMode { Simple, Sliced, Tiled }

    public enum RenderMode { WorldSpace }

    public enum TextAnchor { UpperLeft, MiddleLeft, MiddleCenter, MiddleRight }

    public class SpriteRenderer : Component {

        public Sprite sprite;
        public Color color = Color.white;
        public SpriteDrawMode drawMode;
        public Vector2 size;

        // The world size: the sprite's own at its pixels per unit, or the set size when sliced or tiled.
        internal Vector2 Extent() {

            Vector3 scale = transform.localScale;
            if (drawMode != SpriteDrawMode.Simple) { return new Vector2(size.x * scale.x, size.y * scale.y); }
            return new Vector2(sprite.rect.width / sprite.pixelsPerUnit * scale.x, sprite.rect.height / sprite.pixelsPerUnit * scale.y);
        }
    }

    public class Camera : Component {

        public static Camera main;

        public bool orthographic;
        public float orthographicSize;
        public float nearClipPlane;
        public float farClipPlane;

        public Camera() { main = this; }

        // An orthographic camera: orthographicSize is half the screen's height in world units.
        public Vector3 ScreenToWorldPoint(Vector3 position) {

            float unit = 2f * orthographicSize / Screen.height;
            Vector3 at = transform.position;
            return new Vector3(at.x + (position.x - Screen.width / 2f) * unit, at.y + (position.y - Screen.height / 2f) * unit, at.z + position.z);
        }
    }

    public class Canvas : Component {

        public RenderMode renderMode;
    }

    public class GUIStyle {

        public int fontSize;
        public TextAnchor alignment;
    }

    public static class GUI {

        public static void DrawTexture(Rect position, Texture image) {

            if (image.name != string.Empty && position.width > 0f) { Engine.gui.Add(image.name); }
        }

        public static void Label(Rect position, string text, GUIStyle style) {

            if (!string.IsNullOrEmpty(text)) { Engine.gui.Add(text.Replace("\n", "\\n")); }
        }
    }

    public class AudioClip : Object {
    }

    public class AudioSource : Component {

        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        public void Play() {

            if (clip != null && volume > 0f) { Console.WriteLine("sound: " + clip.name); }
        }

        public void Stop() {
        }
    }
}
