// Stand-in for Unity's UI widgets and events (Button, Image, Text, UnityEvent, UnityAction):
// nothing is drawn; the host presses a Button by invoking its onClick. Not Unity's source.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction listeners;

        public void AddListener(UnityAction call) { listeners += call; }

        public void Invoke()
        {
            if (listeners != null) listeners();
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();

        internal override void OnCopied() { onClick = new UnityEvent(); }
    }

    public class Image : Behaviour
    {
        float fill = 1;
        public Color color = Color.white;

        /// <summary>Held in 0..1.</summary>
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
    }
}
