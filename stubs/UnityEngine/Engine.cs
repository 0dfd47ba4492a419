// Stand-in for the Unity engine's player loop, which can't be had here. It runs the scene's scripts
// a frame at a time as the engine does, and in place of a renderer it tells what a player would see.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    public static class Engine {

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<IEnumerator> coroutines = new List<IEnumerator>();
        internal static List<Object> destroyed = new List<Object>();
        internal static List<string> gui = new List<string>();

        // Empties the scene for a new start, reading PlayerPrefs afresh.
        public static void Reset() {

            objects.Clear();
            coroutines.Clear();
            destroyed.Clear();
            gui.Clear();
            Camera.main = null;
            Time.timeScale = 1f;
            Application.platform = RuntimePlatform.Android;
            PlayerPrefs.prefs = null;
        }

        // One frame: Start where due, Update in the order the components were added, a step of each
        // coroutine, OnGUI, then what was destroyed is removed. The touches last this frame only.
        public static void Frame(params Touch[] touches) {

            Input.touches = touches;
            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started)) {

                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours) { behaviour.Call("Update"); }

            foreach (IEnumerator routine in coroutines.ToList()) {

                if (!routine.MoveNext()) { coroutines.Remove(routine); }
            }

            gui.Clear();
            foreach (MonoBehaviour behaviour in behaviours) { behaviour.Call("OnGUI"); }

            foreach (Object obj in destroyed) { objects.Remove(obj as GameObject); }
            destroyed.Clear();
            Input.touches = new Touch[0];
        }

        // The visible sprites by name, back to front, with repeats folded; the visible texts; what
        // OnGUI drew last frame.
        public static string Show() {

            List<string> sprites = new List<string>();
            List<string> texts = new List<string>();

            foreach (GameObject obj in objects.OrderByDescending(o => o.transform.position.z)) {

                SpriteRenderer renderer = obj.GetComponent<SpriteRenderer>();
                if (renderer != null && renderer.sprite != null && renderer.sprite.name != string.Empty
                    && Sees(obj.transform, renderer.Extent())) {

                    sprites.Add(renderer.sprite.name);
                }

                UI.Text text = obj.GetComponent<UI.Text>();
                if (text != null && !string.IsNullOrEmpty(text.text) && Sees(obj.transform, Vector2.zero)) {

                    texts.Add(text.text.Replace("\n", "\\n"));
                }
            }

            IEnumerable<string> folded = sprites.GroupBy(s => s).Select(g => g.Count() > 1 ? g.Key + " x " + g.Count() : g.Key);
            return "sprites: " + string.Join(" | ", folded) + "\ntexts: " + string.Join(" | ", texts) + "\ngui: " + string.Join(" | ", gui);
        }

        // Inside the camera's rectangle and between its clip planes.
        static bool Sees(Transform transform, Vector2 extent) {

            Camera camera = Camera.main;
            Vector3 offset = transform.position - camera.transform.position;
            float halfHeight = camera.orthographicSize;
            float halfWidth = halfHeight * Screen.width / Screen.height;

            return offset.z >= camera.nearClipPlane && offset.z <= camera.farClipPlane
                && Mathf.Abs(offset.x) < halfWidth + extent.x / 2f
                && Mathf.Abs(offset.y) < halfHeight + extent.y / 2f;
        }
    }
}
