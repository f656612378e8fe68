// Stand-in for UnityEngine.UI: plain holders of the values the scripts read and set, with the
// events that Button, Slider and Toggle fire. Nothing is drawn. See README.md.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        /// <summary>
        /// An empty body here: Unity's Image.SetNativeSize resizes the RectTransform to the
        /// sprite's pixel size, while this stub changes nothing.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Outline : MonoBehaviour
    {
        public Color effectColor = Color.black;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float _value;
        public float minValue = 0, maxValue = 1;

        /// <summary>A new value fires onValueChanged, as in Unity.</summary>
        public float value
        {
            get { return _value; }
            set
            {
                value = Mathf.Clamp(value, minValue, maxValue);
                if (_value == value) return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool _isOn;

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public Vector2 normalizedPosition = new Vector2(0, 1);

        public float verticalNormalizedPosition
        {
            get { return normalizedPosition.y; }
            set { normalizedPosition = new Vector2(normalizedPosition.x, value); }
        }
    }
}
