// Stand-in for Unity's UI package (UnityEngine.UI) and event system (UnityEngine.EventSystems): the
// components hold their values and fire their events as Unity's do (Slider and Dropdown when the value
// changes); nothing is drawn, so EventSystem.RaycastAll finds no UI under the pointer and a Text's
// best-fit size is its font size.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public FontStyle fontStyle;
        public int fontSize = 14;
        public int resizeTextMaxSize = 40;
        /// <summary>
        /// This stub reports the plain fontSize as the best-fit size, unlike Unity, which reports
        /// the size that best fit actually chose.
        /// </summary>
        public TextGenerator cachedTextGenerator => new TextGenerator { fontSizeUsedForBestFit = fontSize };
    }

    public class TextGenerator
    {
        public int fontSizeUsedForBestFit;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock { normalColor = Color.white, highlightedColor = Color.white };
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Selectable
    {
        float current;
        public float minValue = 0, maxValue = 1;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                float v = Math.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }

        public float normalizedValue => maxValue == minValue ? 0 : (current - minValue) / (maxValue - minValue);
    }

    public class Dropdown : Selectable
    {
        int current;
        public List<OptionData> options = new List<OptionData>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public int value
        {
            get => current;
            set
            {
                int v = Math.Clamp(value, 0, Math.Max(options.Count - 1, 0));
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }

        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }
    }

    public class GraphicRaycaster : Behaviour { }
}

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current => Object.FindObjectOfType<EventSystem>();
        /// <summary>
        /// This stub only empties the list, so no UI is ever found under the pointer, whereas Unity
        /// fills it with the UI elements hit at the event's position.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) => raycastResults.Clear();
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position;
        public Vector2 scrollDelta;
    }

    public struct RaycastResult { }

    public interface IScrollHandler
    {
        void OnScroll(PointerEventData eventData);
    }
}
