// Stand-in for Unity's UI, event system, TextMeshPro and Standard Assets input (not the real ones):
// components that hold their values, and the host's pointer and axes.
using System.Linq;
using UnityEngine;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Button : MonoBehaviour { }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current => FindObjectOfType<EventSystem>();

        /// <summary>True while the host's pointer is on a UI object.</summary>
        public bool IsPointerOverGameObject() => EngineHost.pointerOn != null;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text { get; set; } = "";
        public void SetText(string sourceText) => text = sourceText;
    }

    public abstract class TMP_InputValidator
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) => EngineHost.axes.TryGetValue(name, out float value) ? value : 0;
    }
}
