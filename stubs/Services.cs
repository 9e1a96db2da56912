// Stand-in for the Unity UI, event, scene and analytics members that the game's scripts call
// (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events, UnityEngine.SceneManagement,
// UnityEngine.Analytics.Experimental: the service's stand-in records each event), for the
// third-party UnityEngine.UI.Extensions.HorizontalScrollSnap, which no registry serves, and for
// the Facebook sign-in service, Facebook.Unity.FB, which never signs in. UI keeps state only;
// nothing is drawn.
namespace UnityEngine
{
    public class CanvasRenderer
    {
        internal float alpha = 1f;

        public Color GetColor() => new Color(1f, 1f, 1f, alpha);
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();

        // The alpha reaches its target at once; nothing is drawn in between.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.alpha = alpha;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
        public Graphic targetGraphic;
    }

    public class ScrollRect : Behaviour
    {
        public bool horizontal = true;
    }
}

namespace UnityEngine.UI.Extensions
{
    // Pages side by side: going to screen n puts the container n page widths left of screen 0.
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public int StartingScreen;
        public int _childSize = 1080;
        public Transform _screensContainer;
        private float screenZeroX;

        private void Awake() => screenZeroX = _screensContainer.localPosition.x;

        private void Start() => GoToScreen(StartingScreen);

        public void GoToScreen(int screenIndex) =>
            _screensContainer.localPosition = new Vector3(screenZeroX - screenIndex * _childSize, _screensContainer.localPosition.y, 0f);
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current => FindObjectsOfType<EventSystem>().FirstOrDefault();

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private event UnityAction listeners;

        public void AddListener(UnityAction call) => listeners += call;

        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // As in the engine, the load happens at the end of the frame.
        public static void LoadScene(string sceneName) => Host.pendingScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Host.ActiveScene };
    }
}

namespace UnityEngine.Analytics.Experimental
{
    public static class AnalyticsEvent
    {
        public static void AchievementUnlocked(string achievementId, IDictionary<string, object> eventData) =>
            Host.AnalyticsEvents.Add(achievementId);
    }
}

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsLoggedIn => false;
    }
}
