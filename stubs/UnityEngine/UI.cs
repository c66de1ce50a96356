// Stand-in for Unity's UI (UnityEngine.UI): graphics with a color and an alpha fade, Image, Text,
// Button with its click event, Slider keeping its value between min and max, CanvasGroup and
// GridLayoutGroup, plus RectTransformUtility's hit test. Nothing is drawn or laid out: the host
// reads the state and clicks buttons by invoking onClick.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour, IFrameTick
    {
        Color colorValue = Color.white;
        [NonSerialized] bool fading;
        [NonSerialized] float fadeFrom, fadeTo, fadeDuration, fadeElapsed;
        [NonSerialized] bool fadeIgnoresTimeScale;

        public virtual Color color
        {
            get { return colorValue; }
            set { colorValue = value; }
        }

        // The CanvasRenderer on the same object; added if the object has none.
        public CanvasRenderer canvasRenderer
        {
            get
            {
                CanvasRenderer renderer = gameObject.GetComponent<CanvasRenderer>();
                return renderer != null ? renderer : gameObject.AddComponent<CanvasRenderer>();
            }
        }

        // Fades the CanvasRenderer's alpha from where it is to alpha over duration seconds (of real
        // time when ignoreTimeScale). On an inactive object it is set at once.
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            CanvasRenderer renderer = canvasRenderer;
            if (duration <= 0f || !gameObject.activeInHierarchy)
            {
                fading = false;
                renderer.SetAlpha(alpha);
                return;
            }
            fading = true;
            fadeFrom = renderer.GetAlpha();
            fadeTo = alpha;
            fadeDuration = duration;
            fadeElapsed = 0f;
            fadeIgnoresTimeScale = ignoreTimeScale;
        }

        void IFrameTick.Tick()
        {
            if (!fading || !enabled) return;
            fadeElapsed += fadeIgnoresTimeScale ? Host.FrameTime : Time.deltaTime;
            float t = Mathf.Clamp01(fadeElapsed / fadeDuration);
            canvasRenderer.SetAlpha(fadeFrom + (fadeTo - fadeFrom) * t);
            if (t >= 1f) fading = false;
        }

        // A fade runs as a coroutine in Unity: switching the object off ends it where it is.
        internal override void OnActiveChanged(bool active)
        {
            if (!active) fading = false;
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        Sprite spriteValue;
        float fillAmountValue = 1f;

        public Sprite sprite
        {
            get { return spriteValue; }
            set { spriteValue = value; }
        }

        // Kept between 0 and 1.
        public float fillAmount
        {
            get { return fillAmountValue; }
            set { fillAmountValue = Mathf.Clamp01(value); }
        }
    }

    public class Text : MaskableGraphic
    {
        string textValue = "";

        public virtual string text
        {
            get { return textValue; }
            set { textValue = value ?? ""; }
        }
    }

    public class Selectable : Behaviour
    {
        bool interactableValue = true;

        public bool interactable
        {
            get { return interactableValue; }
            set { interactableValue = value; }
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        ButtonClickedEvent onClickValue = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return onClickValue; }
            set { onClickValue = value; }
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        float minValueValue;
        float maxValueValue = 1f;
        float valueValue;
        SliderEvent onValueChangedValue = new SliderEvent();

        // Changing the range keeps the value inside it.
        public float minValue
        {
            get { return minValueValue; }
            set
            {
                minValueValue = value;
                Set(valueValue);
            }
        }

        public float maxValue
        {
            get { return maxValueValue; }
            set
            {
                maxValueValue = value;
                Set(valueValue);
            }
        }

        // Kept between minValue and maxValue; a change invokes onValueChanged with the new value.
        public virtual float value
        {
            get { return valueValue; }
            set { Set(value); }
        }

        public SliderEvent onValueChanged
        {
            get { return onValueChangedValue; }
            set { onValueChangedValue = value; }
        }

        void Set(float input)
        {
            float clamped = Mathf.Clamp(input, minValueValue, maxValueValue);
            if (clamped == valueValue) return;
            valueValue = clamped;
            onValueChangedValue.Invoke(clamped);
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        bool blocksRaycastsValue = true;
        float alphaValue = 1f;

        public bool blocksRaycasts
        {
            get { return blocksRaycastsValue; }
            set { blocksRaycastsValue = value; }
        }

        public float alpha
        {
            get { return alphaValue; }
            set { alphaValue = Mathf.Clamp01(value); }
        }
    }

    public abstract class LayoutGroup : Behaviour
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        Vector2 cellSizeValue = new Vector2(100f, 100f);

        public Vector2 cellSize
        {
            get { return cellSizeValue; }
            set { cellSizeValue = value; }
        }
    }
}

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        // Whether the point lies in the rectangle centred on the rect's position (taken as screen
        // pixels) with its sizeDelta scaled by its localScale. The camera is not needed for that.
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (rect == null) return false;
            Vector3 centre = rect.position;
            Vector3 scale = rect.localScale;
            float halfWidth = Math.Abs(rect.sizeDelta.x * scale.x) * 0.5f;
            float halfHeight = Math.Abs(rect.sizeDelta.y * scale.y) * 0.5f;
            return Math.Abs(screenPoint.x - centre.x) <= halfWidth && Math.Abs(screenPoint.y - centre.y) <= halfHeight;
        }
    }
}
