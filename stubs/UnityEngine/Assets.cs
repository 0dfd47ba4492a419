// Stand-in for the Unity engine's assets (UnityEngine), which can't be had here. Resources reads
// the files of src/Resources copied beside the build: a PNG gives a Sprite or Texture2D of its
// size at 100 pixels per unit, a WAV an AudioClip, a font file a Font; a missing file gives null.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine {

    public enum FilterMode { Point }

    public class Texture : Object {

        public int width;
        public int height;
        public FilterMode filterMode;
    }

    public class Texture2D : Texture {

        Color[] pixels;

        public Texture2D(int width, int height) {

            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }

        public void Apply() {
        }
    }

    public class Sprite : Object {

        public Texture2D texture;
        public Rect rect;
        public float pixelsPerUnit;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) {

            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
        }
    }

    public class Material : Object {

        public Texture mainTexture;
    }

    public class Font : Object {

        public Material material = new Material { mainTexture = new Texture2D(1, 1) };
    }

    public class ResourceRequest {

        public Object asset;
    }

    public static class Resources {

        public static T Load<T>(string path) where T : Object {

            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string name = Path.GetFileName(path);
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, name + ".*").FirstOrDefault() : null;
            if (file == null) { return null; }

            Object asset = null;
            if (typeof(T) == typeof(Texture2D) || typeof(T) == typeof(Sprite)) {

                // A PNG's width and height stand big-endian at bytes 16 and 20 of its header.
                byte[] header = File.ReadAllBytes(file);
                Texture2D texture = new Texture2D(ReadInt(header, 16), ReadInt(header, 20)) { name = name };
                asset = typeof(T) == typeof(Texture2D) ? texture
                    : new Sprite { name = name, texture = texture, rect = new Rect(0f, 0f, texture.width, texture.height), pixelsPerUnit = 100f };
            }
            if (typeof(T) == typeof(AudioClip)) { asset = new AudioClip { name = name }; }
            if (typeof(T) == typeof(Font)) { asset = new Font { name = name }; }
            return asset as T;
        }

        // Done at once: the asset is there when the coroutine next looks.
        public static ResourceRequest LoadAsync<T>(string path) where T : Object {

            return new ResourceRequest { asset = Load<T>(path) };
        }

        static int ReadInt(byte[] bytes, int at) {

            return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
        }
    }
}
