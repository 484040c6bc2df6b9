// Stands in for the Unity engine's UI and event system: graphics, the raycaster and
// the grid layout, as far as the scripts in src/ and the start call them.
using System.Collections.Generic;

namespace UnityEngine.EventSystems {
    public class PointerEventData {
        public Vector2 position;

        public PointerEventData(object eventSystem) {
        }
    }

    public struct RaycastResult {
        public GameObject gameObject;
    }
}

namespace UnityEngine.UI {
    using UnityEngine.EventSystems;

    //A rectangle of the given size, centred on its object
    public class Graphic : Component {
        public bool raycastTarget = true;
        public Vector2 size;
    }

    public class Image : Graphic {
        public Sprite sprite;
        public Color color;
    }

    public class Text : Graphic {
        public string text;
        public int fontSize = 14;
    }

    public class GraphicRaycaster : Component {
        //The active graphics below this object that hold the pointer, topmost (last drawn) first
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) {
            Collect(transform, Camera.main.ScreenToWorldPoint(eventData.position), resultAppendList);
            resultAppendList.Reverse();
        }

        static void Collect(Transform t, Vector3 p, List<RaycastResult> results) {
            if (!t.gameObject.activeSelf) return;
            Graphic g = t.GetComponent<Graphic>();
            if (g && g.raycastTarget && System.Math.Abs(p.x - t.position.x) <= g.size.x / 2 && System.Math.Abs(p.y - t.position.y) <= g.size.y / 2) {
                results.Add(new RaycastResult { gameObject = t.gameObject });
            }
            foreach (Transform child in t) {
                Collect(child, p, results);
            }
        }
    }

    //Places the active children in cells, left to right, then down
    public class GridLayoutGroup : Component {
        public Vector2 cellSize;
        public int constraintCount;

        internal void Apply() {
            int i = 0;
            foreach (Transform child in transform) {
                if (child.gameObject.activeSelf) {
                    // constraintCount always counts columns, which Unity's default Flexible
                    // constraint ignores; with 5, the seventh child goes to (300, -200)
                    child.localPosition = new Vector3(i % constraintCount * cellSize.x, -(i / constraintCount) * cellSize.y, 0);
                    i++;
                }
            }
        }
    }
}
