// Stand-in for Unity's UI, events and event system: only the members the project calls. What a
// Text or an Image's sprite shows is written out when it changes.
using System;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        string shown;

        public string text
        {
            get { return shown; }
            set
            {
                if (value != shown)
                    Debug.Log(name + " shows: " + value);
                shown = value;
            }
        }
    }

    public class InputField : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public Color color;
        Sprite shown;

        public Sprite sprite
        {
            get { return shown; }
            set
            {
                shown = value;
                Debug.Log(name + " shows an image of " + value.texture.bytes.Length + " bytes");
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call) { calls += call; }
        public void Invoke() { calls?.Invoke(); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class PointerEventData { }
}
