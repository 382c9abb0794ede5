// Stand-in for the Unity engine's UI module (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): labels, images and buttons whose state the host can read. Written for
// this project.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public static readonly Color defaultColor = new Color(50 / 255f, 50 / 255f, 50 / 255f);
        /// <summary>
        /// Every graphic here starts this grey, Image included; Unity's Graphic starts white.
        /// </summary>
        public Color color = defaultColor;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        internal override void OnCloned() => onClick = new ButtonClickedEvent();
    }
}
