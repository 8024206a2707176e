// Stand-in for Unity's UI and event types (UnityEngine.UI, UnityEngine.Events) and for TextMeshPro
// (TMPro): state only, no screen. Only the members that src/ calls, plus UnityEvent.Invoke, which is
// how the host clicks a button.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(l => l());
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
    }

    public class Slider : Component
    {
        public float value;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_Dropdown : UnityEngine.Component
    {
        public int value;
    }

    public abstract class TMP_InputValidator
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
