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

    // Raises onValueChanged after the frame's Updates whenever its content has moved.
    public class ScrollRect : MonoBehaviour
    {
        public bool horizontal = true;
        public Transform content;
        public UnityEngine.Events.UnityEvent<Vector2> onValueChanged = new UnityEngine.Events.UnityEvent<Vector2>();
        private Vector3? lastPosition;

        private void Awake() => lastPosition = content?.localPosition;

        private void LateUpdate()
        {
            if (content == null || content.localPosition == lastPosition)
                return;
            lastPosition = content.localPosition;
            onValueChanged.Invoke(new Vector2(content.localPosition.x, content.localPosition.y));
        }
    }
}

namespace UnityEngine.UI.Extensions
{
    // Pages side by side: going to screen n moves the container, over a few frames and through the
    // pages between, to n page widths left of screen 0; it opens on StartingScreen at once. The move
    // is stepped before the frame's Updates, so that they read where the container is.
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public int StartingScreen;
        public int _childSize = 1080;
        public Transform _screensContainer;
        private float screenZeroX;
        private float? targetX;

        private void Awake() => screenZeroX = _screensContainer.localPosition.x;

        private void Start()
        {
            GoToScreen(StartingScreen);
            MoveTo(targetX.Value);
        }

        public void GoToScreen(int screenIndex) => targetX = screenZeroX - screenIndex * _childSize;

        // A third of the way there each frame, then the last pixel at once.
        private void FixedUpdate()
        {
            if (targetX is not float target)
                return;
            float x = _screensContainer.localPosition.x;
            MoveTo(Math.Abs(target - x) < 1f ? target : x + (target - x) / 3f);
        }

        private void MoveTo(float x)
        {
            _screensContainer.localPosition = new Vector3(x, _screensContainer.localPosition.y, 0f);
            if (x == targetX)
                targetX = null;
        }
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

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        private event UnityAction<T0> listeners;

        public void AddListener(UnityAction<T0> call) => listeners += call;

        public void Invoke(T0 arg0) => listeners?.Invoke(arg0);
    }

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
