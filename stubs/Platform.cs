// Stand-in for the Unity engine's platform members that the game's scripts call: Time, Input,
// Physics2D and colliders, Camera, Screen, Application, Resources, sprites and textures,
// ScreenCapture (the renderer's stand-in writes a blank PNG), SpriteRenderer, audio (nothing is
// played, the source remembers what it played) and the Android device's Java bridge (answers
// from Host.InstalledPackages). Nothing here decides a game rule.
using System.IO.Compression;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static int touchCount => Host.touches.Length;

        public static Touch GetTouch(int index) => Host.touches[index];
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
    }

    public struct RaycastHit2D
    {
        public Transform transform;
        public Collider2D collider;
    }

    public static class Physics2D
    {
        // Only a point test is needed: the hit is the first active box collider containing it.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            foreach (GameObject g in Host.objects.Where(g => g.activeInHierarchy))
            {
                foreach (BoxCollider2D box in g.components.OfType<BoxCollider2D>().Where(b => b.enabled))
                {
                    Vector2 center = g.transform.position;
                    // The box is tested unscaled and unrotated; in Unity a BoxCollider2D follows
                    // its transform's scale and rotation.
                    if (Math.Abs(origin.x - center.x) <= box.size.x / 2f && Math.Abs(origin.y - center.y) <= box.size.y / 2f)
                        return new RaycastHit2D { transform = g.transform, collider = box };
                }
            }
            return default;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>
        /// The point comes back unchanged, so screen pixels are world units here; Unity maps them
        /// through the camera's view.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public static class Screen
    {
        /// <summary>
        /// These can be set here so a run can pick a screen size; in Unity width and height are
        /// read-only.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(Host.PersistentDataPath);
                return Host.PersistentDataPath;
            }
        }

        public static void OpenURL(string url)
        {
            // The URL is recorded instead of opened, where Unity hands it to the system.
            Console.WriteLine("OpenURL " + url);
            Host.OpenedUrls.Add(url);
        }

        public static void Quit() => Host.Quit();
    }

    public static class Resources
    {
        // Finds the placeholder shipped under Resources/ beside the program, whatever its extension.
        public static T Load<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(folder) || Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Length == 0)
                return null;
            return new T { name = Path.GetFileName(path) };
        }
    }

    public class Font : Object
    {
    }

    public enum TextureFormat { RGBA32 }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }
        public int height { get; private set; }

        // Takes the size from the PNG header.
        public bool LoadImage(byte[] data)
        {
            // Only the size is read, with no signature check or decoding; Unity decodes the image
            // and returns false for data it can't read.
            if (data.Length < 24)
                return false;
            width = System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
            height = System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
            return true;
        }
    }

    public class Sprite : Object
    {
        public Bounds bounds = new Bounds(new Vector3(1f, 1f, 0f));
        public Texture2D texture;
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, bounds = new Bounds(new Vector3(rect.width / 100f, rect.height / 100f, 0f)) };
    }

    public static class ScreenCapture
    {
        // The renderer's stand-in: a blank grey PNG of the screen's size.
        public static void CaptureScreenshot(string filename)
        {
            var raw = new MemoryStream();
            using (var zlib = new ZLibStream(raw, CompressionLevel.Fastest, true))
                for (int y = 0; y < Screen.height; y++)
                    zlib.Write(new byte[Screen.width + 1]);
            var header = new byte[13];
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header, Screen.width);
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), Screen.height);
            header[8] = 8;
            // The file is complete before the call returns; Unity takes the shot at the end of the
            // frame.
            using var file = File.Create(Path.Combine(Application.persistentDataPath, filename));
            file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            WriteChunk(file, "IHDR", header);
            WriteChunk(file, "IDAT", raw.ToArray());
            WriteChunk(file, "IEND", Array.Empty<byte>());
        }

        private static void WriteChunk(Stream file, string type, byte[] data)
        {
            byte[] typed = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (byte b in typed)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var number = new byte[4];
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            file.Write(number);
            file.Write(typed);
            System.Buffers.Binary.BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
            file.Write(number);
        }
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
        public int sortingOrder;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public float volume = 1f;
        public bool mute;
        public bool isPlaying { get; private set; }

        // What the source played, for a run or a test to show.
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play()
        {
            isPlaying = true;
            played.Add(clip);
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip oneShot, float volumeScale) => played.Add(oneShot);
    }

    // The device's stand-in answers the calls that list the installed packages.
    public class AndroidJavaObject : IDisposable
    {
        internal object value;

        // The stand-in holds no Java references to release.
        public void Dispose()
        {
        }

        public T Call<T>(string methodName, params object[] args) => (T)(methodName switch
        {
            "getPackageManager" => (object)new AndroidJavaObject { value = methodName },
            "getInstalledPackages" => new AndroidJavaObject { value = Host.InstalledPackages.ToList() },
            "size" => ((List<string>)value).Count,
            "get" => new AndroidJavaObject { value = ((List<string>)value)[(int)args[0]] },
            _ => throw new NotSupportedException(methodName),
        });

        public T Get<T>(string fieldName) => fieldName == "packageName" ? (T)value : throw new NotSupportedException(fieldName);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) => value = className;

        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject { value = fieldName };
    }
}
