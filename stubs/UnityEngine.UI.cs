// Stand-in for the engine's UI (UnityEngine.UI Image, Button, Slider), its events
// (UnityEngine.Events) and TextMesh Pro's text (TMPro). Only what the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>Persistent listeners (target and method, as wired in a scene) are cloned with
    /// their object; listeners added at run time are not.</summary>
    public class UnityEvent
    {
        readonly List<(Object target, string method)> persistent = new List<(Object, string)>();
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void AddPersistentListener(Object target, string method) => persistent.Add((target, method));

        public void Invoke()
        {
            foreach (var (target, method) in persistent.ToList())
                if (target != null) target.GetType().GetMethod(method).Invoke(target, null);
            foreach (var call in listeners.ToList()) call();
        }

        internal UnityEvent Clone(Func<Object, Object> remap)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            copy.persistent.AddRange(persistent.Select(p => (remap(p.target), p.method)));
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float m_Fill = 1f;
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount { get => m_Fill; set => m_Fill = Mathf.Clamp01(value); }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Behaviour
    {
        float m_Value;
        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
