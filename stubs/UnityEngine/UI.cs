// Stand-in for Unity's UI, events and scene manager: Button, Text, Image, Toggle in a ToggleGroup,
// EventTrigger, UnityEvent, SceneManager. Clicks come from the host.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private UnityAction _calls;

        public void AddListener(UnityAction call) { _calls += call; }
        public void Invoke() { if (_calls != null) _calls(); }
    }

    public class UnityEvent<T0>
    {
        private UnityAction<T0> _calls;

        public void AddListener(UnityAction<T0> call) { _calls += call; }
        public void Invoke(T0 arg0) { if (_calls != null) _calls(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerDown
    }

    public class BaseEventData
    {
    }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : Events.UnityEvent<BaseEventData>
        {
        }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers { get; } = new List<Entry>();
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        /// <summary>
        /// Looks up the Image on the same object, unlike Unity, where image is the targetGraphic
        /// cast to Image.
        /// </summary>
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Button : Selectable
    {
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    /// <summary>
    /// Turning a toggle on turns the others of its group off.
    /// </summary>
    public class Toggle : Selectable
    {
        private bool _isOn;
        private ToggleGroup _group;

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                _isOn = value;
                if (value && _group != null)
                {
                    _group._members.ForEach(t => t._isOn = t == this);
                }
            }
        }

        public ToggleGroup group
        {
            get { return _group; }
            set
            {
                // The old group keeps this toggle and a null group throws here, unlike Unity,
                // which takes the toggle out of its old group and accepts null.
                _group = value;
                value._members.Add(this);
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal readonly List<Toggle> _members = new List<Toggle>();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    /// <summary>
    /// A load takes effect at the end of the frame.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            int index = Engine._sceneNames.IndexOf(sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Engine.RequestScene(index);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.RequestScene(sceneBuildIndex);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine._activeScene };
        }
    }
}
