// Stand-in for UnityEngine.UI (Graphic, Image, Text, Selectable, Button, Slider, GridLayoutGroup)
// and UnityEngine.Events (UnityAction, UnityEvent): the members that the scripts call. Nothing is
// drawn; a click is onClick.Invoke(). It is not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        [SerializeField] List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor;
        public Color disabledColor;
        public static ColorBlock defaultColorBlock
        {
            get { return new ColorBlock { normalColor = Color.white, disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f) }; }
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        public Graphic targetGraphic;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// A plain field in this stub; Unity's Slider clamps value to its minValue and maxValue and
        /// raises onValueChanged.
        /// </summary>
        public float value;
    }

    public class GridLayoutGroup : MonoBehaviour { }
}
