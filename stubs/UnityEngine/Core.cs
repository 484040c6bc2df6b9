// Stands in for the Unity engine: vectors, time, input, screen, camera, animator,
// resources and the like, as far as the scripts in src/ and the start call them.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
    }

    public struct Color {
        public float r, g, b, a;
        public static Color white => new Color { r = 1, g = 1, b = 1, a = 1 };
    }

    public static class Mathf {
        public static float Clamp(float value, float min, float max) => System.Math.Clamp(value, min, max);
        public static float Ceil(float f) => System.MathF.Ceiling(f);
    }

    public static class Random {
        static System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time {
        //A fixed step a frame
        public static float deltaTime = 0.02f;
    }

    public enum KeyCode { Space, Q, E, F, LeftArrow, RightArrow, Escape }

    //The start feeds the keys that went down and the axes for each frame
    public static class Input {
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Any axis name gives 0 when not fed; Unity throws for a name not set up in its input
        /// settings
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    }

    public static class Screen {
        public static int width = 1920;
        public static int height = 1080;
    }

    //A camera centred on the origin, one unit a pixel
    public class Camera : Component {
        public static Camera main;

        public Camera() {
            // main is the last Camera built, whatever its tag; Unity's is the enabled one tagged
            // MainCamera
            main = this;
        }

        public Vector3 WorldToScreenPoint(Vector3 p) => p + new Vector2(Screen.width / 2f, Screen.height / 2f);
        public Vector3 ScreenToWorldPoint(Vector3 p) => p - new Vector2(Screen.width / 2f, Screen.height / 2f);
    }

    public static class Application {
        public static bool isPlaying = true;

        public static void Quit() {
            isPlaying = false;
        }
    }

    public class Sprite : Object {
    }

    public class Animator : Component {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
        //No state machine takes the trigger back
        public void SetTrigger(string name) => bools[name] = true;
    }

    //Reads src/Resources, copied beside the build
    public static class Resources {
        static string root = Path.Combine(System.AppContext.BaseDirectory, "Resources");
        //Each asset is loaded once, so that every load gives the same object, as in Unity
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object, new() {
            // Each call makes a new object, where Unity gives back the same loaded asset
            return File.Exists(Path.Combine(root, path + ".png")) ? new T { name = Path.GetFileName(path) } : null;
        }

        //Each .asset file in the folder, its `field: value` lines setting the public fields
        public static T[] LoadAll<T>(string path) where T : Object, new() {
            string dir = Path.Combine(root, path);
            string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, "*.asset") : new string[0];
            System.Array.Sort(files, System.StringComparer.Ordinal);
            T[] found = new T[files.Length];
            for (int i = 0; i < files.Length; i++) {
                if (!assets.TryGetValue(files[i], out Object asset)) {
                    T t = new T { name = Path.GetFileNameWithoutExtension(files[i]) };
                    foreach (string line in File.ReadAllLines(files[i])) {
                        string[] kv = line.Split(':', 2);
                        var field = typeof(T).GetField(kv[0].Trim());
                        string value = kv[1].Trim();
                        field.SetValue(t, field.FieldType == typeof(Sprite) ? Load<Sprite>(value)
                            : field.FieldType.IsEnum ? System.Enum.Parse(field.FieldType, value)
                            : System.Convert.ChangeType(value, field.FieldType));
                    }
                    assets[files[i]] = asset = t;
                }
                found[i] = (T)asset;
            }
            return found;
        }
    }
}
