// Stands in for the Unity engine: objects, the hierarchy and components, as far as
// the scripts in src/ and the start call them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Object {
        public string name;
        internal bool destroyed;

        //Unity's objects are false when null or destroyed
        public static implicit operator bool(Object obj) {
            return !ReferenceEquals(obj, null) && !obj.destroyed;
        }

        //Copies the original's whole hierarchy and its components under the parent
        public static GameObject Instantiate(GameObject original, Transform parent) {
            GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            foreach (Component c in original.components) {
                if (c is Transform) continue;
                // Copies are shallow here: references to objects inside the original still point
                // at those objects, whereas Unity remaps them to the copies.
                Component k = c.Copy();
                k.gameObject = copy;
                copy.components.Add(k);
            }
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            foreach (Transform child in original.transform) {
                Instantiate(child.gameObject, copy.transform);
            }
            return copy;
        }

        public static void Destroy(Object obj) {
            // Here the object is false and detached at once, whereas Unity's Destroy waits for the
            // end of the frame; a destroyed component stays in the list.
            obj.destroyed = true;
            if (obj is GameObject go) {
                go.transform.SetParent(null);
                foreach (Transform child in go.transform) {
                    Destroy(child.gameObject);
                }
            }
        }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public bool activeSelf = true;
        internal List<Component> components = new List<Component>();
        public Transform transform;

        /// <summary>
        /// Here a new object joins no scene unless a builder returns it as a root, whereas Unity
        /// puts each new object in the active scene.
        /// </summary>
        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public bool CompareTag(string tag) {
            return this.tag == tag;
        }

        public void SetActive(bool value) {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new() {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() {
            foreach (Component c in components) {
                if (c is T t) return t;
            }
            return default;
        }
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        internal Component Copy() {
            return (Component)MemberwiseClone();
        }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>() {
            for (Transform t = transform; t != null; t = t.parent) {
                T c = t.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>
        /// Inactive children are searched too, which Unity skips by default.
        /// </summary>
        public T GetComponentInChildren<T>() {
            T c = GetComponent<T>();
            foreach (Transform child in transform) {
                if (c != null) break;
                c = child.GetComponentInChildren<T>();
            }
            return c;
        }
    }

    public class Transform : Component {
        public Transform parent;
        public Vector3 localPosition;
        List<Transform> children = new List<Transform>();

        public Vector3 position {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform GetChild(int index) {
            return children[index];
        }

        //A copy, so that children may be destroyed while it runs
        public IEnumerator GetEnumerator() {
            return children.ToArray().GetEnumerator();
        }

        public void SetParent(Transform p) {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public void SetAsLastSibling() {
            parent.children.Remove(this);
            parent.children.Add(this);
        }
    }

    public class MonoBehaviour : Component {
        internal bool started;
    }

    public class ScriptableObject : Object {
    }

    public class SerializeField : System.Attribute {
    }

    public class CreateAssetMenu : System.Attribute {
        public string fileName;
        public string menuName;
    }
}
