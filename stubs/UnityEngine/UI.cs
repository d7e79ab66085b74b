// Plain stand-in for Unity's UI (Text, Image, Button) and EventSystem: they hold values, nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        float fromAlpha = 1, toAlpha = 1, fadeStart, fadeTime;

        // The faded alpha now (host-readable; Unity keeps it in the canvas renderer).
        public float alpha
        {
            get { return fadeTime <= 0 ? toAlpha : Mathf.Lerp(fromAlpha, toAlpha, (Time.time - fadeStart) / fadeTime); }
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fromAlpha = this.alpha;
            toAlpha = alpha;
            fadeStart = Time.time;
            fadeTime = duration;
        }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        // Settable by the host (Unity sets it when UI is selected).
        public GameObject currentSelectedGameObject;

        void OnEnable() { current = this; }
        void OnDisable() { if (current == this) current = null; }
    }
}
