// Stands in for the Unity engine: the scenes and the frame loop. The start registers
// each scene's builder by name and runs the frames.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        public static Dictionary<string, System.Func<GameObject[]>> scenes = new Dictionary<string, System.Func<GameObject[]>>();
        public static GameObject[] roots = new GameObject[0];
        static string sceneToLoad;

        public static void LoadScene(string sceneName) {
            sceneToLoad = sceneName;
        }

        //Starts before the first Update, then Update on the active ones; at the end the layout and the scene to load
        public static void RunFrame() {
            List<Component> components = new List<Component>();
            foreach (GameObject root in roots) {
                Collect(root.transform, components);
            }
            foreach (Component c in components) {
                if (c is MonoBehaviour b && !b.started) {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (Component c in components) {
                if (c is MonoBehaviour) Call(c, "Update");
            }
            foreach (Component c in components) {
                (c as GridLayoutGroup)?.Apply();
            }
            if (sceneToLoad != null) {
                // The old roots are dropped, not destroyed, so references to them stay true; Unity
                // destroys them
                roots = scenes[sceneToLoad]();
                sceneToLoad = null;
            }
        }

        //The components of the active objects, in hierarchy order
        static void Collect(Transform t, List<Component> components) {
            if (!t.gameObject.activeSelf) return;
            components.AddRange(t.gameObject.components);
            foreach (Transform child in t) {
                Collect(child, components);
            }
        }

        static void Call(Component b, string method) {
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
        }
    }
}
