// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events) and TextMeshPro (TMPro): not the
// real packages, only what src/ and the example call. As in Unity, setting a control's value to a
// new value calls its onValueChanged listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> calls = new List<Action>();
        public void AddListener(Action call) => calls.Add(call);
        public void Invoke() => calls.ForEach(c => c());
    }

    public class UnityEvent<T>
    {
        readonly List<Action<T>> calls = new List<Action<T>>();
        public void AddListener(Action<T> call) => calls.Add(call);
        public void Invoke(T value) => calls.ForEach(c => c(value));
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { }

    public class Image : Behaviour { }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Behaviour
    {
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        float current;
        public float value
        {
            get => current;
            // No clamping: Unity's Slider keeps value between minValue and maxValue, which are 0
            // and 1 by default.
            set { if (current != value) { current = value; onValueChanged.Invoke(value); } }
        }
    }

    public class Toggle : Behaviour
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool current = true;
        public bool isOn
        {
            get => current;
            // Unlike Unity's Toggle, no graphic is shown or hidden when isOn changes.
            set { if (current != value) { current = value; onValueChanged.Invoke(value); } }
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
    }

    public class TMP_Dropdown : UnityEngine.Behaviour
    {
        public class OptionData
        {
            public string text;
        }

        public List<OptionData> options = new List<OptionData>();
        public TMP_Text captionText = new TMP_Text();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
        int current;
        public int value
        {
            get => current;
            set
            {
                // As in Unity, the value stays within the options.
                value = Math.Clamp(value, 0, options.Count - 1);
                if (current != value) { current = value; RefreshShownValue(); onValueChanged.Invoke(value); }
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            current = 0;
        }
        public void AddOptions(List<string> options) => this.options.AddRange(options.Select(o => new OptionData { text = o }));
        public void RefreshShownValue() => captionText.text = options[current].text;
    }
}
