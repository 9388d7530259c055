// Stand-in for Unity's UI (UnityEngine.UI) and RectTransform: the values a player would see, kept
// headless; nothing is drawn or laid out.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// Here the rect is always centred on the pivot and sized by sizeDelta, while Unity's rect
        /// also depends on the anchors and the pivot.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }
}

namespace UnityEngine.EventSystems
{
    [RequireComponent(typeof(RectTransform))]
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1;
        /// <summary>Clamped to 0..1, as Unity does.</summary>
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class Slider : Selectable
    {
        /// <summary>
        /// This is a plain field, so changing it does not re-clamp value, unlike Unity's setter,
        /// which does.
        /// </summary>
        public float minValue;
        float max = 1, current;
        public float maxValue { get => max; set { max = value; current = Mathf.Clamp(current, minValue, max); } }
        /// <summary>Clamped to its range.</summary>
        public float value { get => current; set => current = Mathf.Clamp(value, minValue, max); }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class GridLayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
        public Vector2 spacing;
        public Vector2 cellSize = new Vector2(100, 100);
    }
}
