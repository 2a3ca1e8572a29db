// Stand-in for Unity's immediate GUI, uGUI (UnityEngine.UI), UnityEvent and the pointer handlers: what would be shown is kept as readable state.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyle
    {
    }

    public class Canvas : Behaviour
    {
    }

    public static class GUI
    {
        public static Matrix4x4 matrix = Matrix4x4.identity;
        /// <summary>
        /// Each entry keeps the Rect exactly as passed and GUI.matrix is never applied to it, while
        /// Unity draws through GUI.matrix.
        /// </summary>
        public static readonly List<(string kind, Rect rect, string text)> drawn = new List<(string kind, Rect rect, string text)>();   // this frame's Box and Label calls

        // Called by the engine right before the frame's OnGUI calls.
        internal static void BeginFrame()
        {
            drawn.Clear();
            matrix = Matrix4x4.identity;
        }

        public static void Box(Rect position, string text) { drawn.Add(("Box", position, text)); }
        public static void Label(Rect position, string text) { drawn.Add(("Label", position, text)); }
        /// <summary>
        /// The style argument is ignored and not recorded here, while Unity draws the label with
        /// that style.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { drawn.Add(("Label", position, text)); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
    }

    public class Slider : Selectable
    {
        float v;
        public float value { get { return v; } set { v = Mathf.Clamp01(value); } }   // between the default minValue 0 and maxValue 1
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [System.Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
