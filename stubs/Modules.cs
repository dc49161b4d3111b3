// Part of the stand-in for Unity and TextMeshPro: the UI, Events, Audio, SceneManagement and EventSystems
// modules and TextMeshPro's text and dropdown.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Image : Component
    {
        public float fillAmount = 1;
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Component
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get { return current; }
            set { current = value; onValueChanged.Invoke(value); }
        }
    }

    public class Toggle : Component
    {
        bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return on; }
            set { on = value; onValueChanged.Invoke(value); }
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action calls;

        public void AddListener(Action call)
        {
            calls += call;
        }

        public void Invoke()
        {
            calls?.Invoke();
        }
    }

    public class UnityEvent<T>
    {
        Action<T> calls;

        public void AddListener(Action<T> call)
        {
            calls += call;
        }

        public void Invoke(T arg)
        {
            calls?.Invoke(arg);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return parameters.TryGetValue(name, out value);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the end of the frame, with the scene the start registered under that index.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Pending = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.Current };
        }
    }
}

namespace UnityEngine.EventSystems
{
    // ContinentUIManager imports this namespace and uses nothing of it; this type only makes it exist.
    public class EventSystem : Component
    {
    }
}

namespace TMPro
{
    using UnityEngine;
    using UnityEngine.Events;

    public class TMP_Text : Component
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TMP_Dropdown : Component
    {
        int selected;
        public List<string> options = new List<string>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public int value
        {
            get { return selected; }
            set { selected = value; onValueChanged.Invoke(value); }
        }

        public void ClearOptions()
        {
            options.Clear();
        }

        public void AddOptions(List<string> options)
        {
            this.options.AddRange(options);
        }

        // The shown value is read from value and options, so there is nothing to redraw.
        public void RefreshShownValue()
        {
        }
    }
}
