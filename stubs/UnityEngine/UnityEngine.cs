// Stand-in for the Unity engine's scripting API: only the members that the scripts in src/ call, plus what host/ needs to play the engine's part.
// Nothing is drawn or heard: GUI records what it shows, AudioSource prints the clips it plays.
using System.Collections;
using System.Net.Http;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var way = new Vector3(target.x - current.x, target.y - current.y, target.z - current.z);
            var length = Mathf.Sqrt(way.x * way.x + way.y * way.y + way.z * way.z);
            return length <= maxDistanceDelta ? target : current + way * (maxDistanceDelta / length);
        }
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Mathf
    {
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Screen
    {
        public static int width, height;
    }

    public static class Input
    {
        public static bool mouseDown;
        public static Vector3 mousePosition;
        public static string inputString = "";
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    }

    public static class Application
    {
        public static string levelToLoad;
        public static bool quit;
        public static void LoadLevel(string name) => levelToLoad = name;
        public static void Quit() => quit = true;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory for this process only; Unity's PlayerPrefs keep them on disk
        /// between runs.
        /// </summary>
        static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();
        public static string GetString(string key, string defaultValue = "") => prefs.GetValueOrDefault(key, defaultValue);
        public static void SetString(string key, string value) => prefs[key] = value;
    }

    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Copies only the template's own components, shallowly, and no child objects; Unity clones
        /// the whole hierarchy.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            var template = (GameObject)original;
            var copy = new GameObject(template.name + "(Clone)");
            copy.transform.position = template.transform.position;
            copy.transform.eulerAngles = template.transform.eulerAngles;
            foreach (var component in template.components.Skip(1))
                copy.AddComponent(component.Copy());
            return copy;
        }

        /// <summary>
        /// Removes at once and leaves the children in place; Unity destroys after the current
        /// Update loop and takes the children with it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is Component component) component.gameObject.components.Remove(component);
            else GameObject.live.Remove((GameObject)obj);
        }
    }

    public class GameObject : Object
    {
        public static readonly List<GameObject> live = new List<GameObject>();
        public readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent(new Transform());
            live.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));
        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
        public static GameObject Find(string name) => live.Find(g => g.name == name);

        public Component AddComponent(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public AudioSource audio => (AudioSource)gameObject.GetComponent(typeof(AudioSource));
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            // Runs the whole routine at once and ignores what it yields; Unity resumes a coroutine
            // across frames.
            while (routine.MoveNext()) { }
        }
    }

    // Children keep their world place; when a transform turns about the up axis, its children turn round it with it.
    public class Transform : Component
    {
        public Vector3 position;
        Vector3 angles;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Vector3 eulerAngles
        {
            get => angles;
            set => angles = new Vector3((value.x % 360 + 360) % 360, (value.y % 360 + 360) % 360, (value.z % 360 + 360) % 360);
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>
        /// Adds to the Euler angles and carries children round only for the y part; Unity rotates
        /// in local space about any axis.
        /// </summary>
        public void Rotate(Vector3 eulers)
        {
            eulerAngles += eulers;
            foreach (var child in children) child.TurnAbout(position, eulers.y);
        }

        void TurnAbout(Vector3 pivot, float degrees)
        {
            var radians = degrees * Math.PI / 180;
            float dx = position.x - pivot.x, dz = position.z - pivot.z, cos = (float)Math.Cos(radians), sin = (float)Math.Sin(radians);
            position = new Vector3(pivot.x + dx * cos + dz * sin, position.y, pivot.z - dx * sin + dz * cos);
            eulerAngles += new Vector3(0, degrees, 0);
            foreach (var child in children) child.TurnAbout(pivot, degrees);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class Rigidbody : Component { }

    public class Collider : Component { }

    // An axis-aligned box of the given size round its object's position.
    public class BoxCollider : Collider
    {
        public Vector3 size;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            var nearest = float.MaxValue;
            foreach (var g in GameObject.live)
            {
                if (g.GetComponent(typeof(BoxCollider)) is not BoxCollider box) continue;
                float near = 0, far = nearest;
                for (var axis = 0; axis < 3; axis++)
                {
                    // Boxes count as axis-aligned whatever their object's turn; Unity's
                    // BoxCollider turns with its object.
                    float low = g.transform.position[axis] - box.size[axis] / 2, high = low + box.size[axis];
                    float from = ray.origin[axis], step = ray.direction[axis];
                    if (step == 0)
                    {
                        if (from < low || from > high) far = -1;
                        continue;
                    }
                    float t1 = (low - from) / step, t2 = (high - from) / step;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far)
                {
                    nearest = near;
                    hit.collider = box;
                }
            }
            return hit.collider != null;
        }
    }

    // Looks straight down the y axis from its transform with a field of view of 60 degrees: screen right is +x, screen up is +z.
    public class Camera : Component
    {
        /// <summary>
        /// Gives the first camera on any object; Unity gives the enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => GameObject.live.Select(g => (Camera)g.GetComponent(typeof(Camera))).FirstOrDefault(c => c != null);

        public Ray ScreenPointToRay(Vector3 point)
        {
            // The direction is fixed and ignores the transform's rotation, unlike Unity's camera.
            var scale = (float)Math.Tan(Math.PI / 6) / (Screen.height / 2f);
            var way = new Vector3((point.x - Screen.width / 2f) * scale, -1, (point.y - Screen.height / 2f) * scale);
            return new Ray(transform.position, way * (1 / Mathf.Sqrt(way.x * way.x + 1 + way.z * way.z)));
        }
    }

    public class AudioClip : Object { }

    public class Texture : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying;

        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);

        public void Play()
        {
            PlayOneShot(clip);
            // isPlaying is never cleared here; in Unity it turns false when the clip ends.
            isPlaying = true;
        }
    }

    public class GUIStyle
    {
        public int fontSize;
    }

    public enum ScaleMode { StretchToFill }

    // Draws nothing: each call records what it shows. Rects count from the top left, the mouse from the bottom left.
    public static class GUI
    {
        public static readonly List<(string kind, string text, Rect rect)> shown = new List<(string, string, Rect)>();

        static bool Clicked(Rect r)
        {
            float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
            // True on the frame the button is pressed; Unity's GUI.Button reports the click when
            // the mouse is released.
            return Input.GetMouseButtonDown(0) && x >= r.x && x < r.x + r.width && y >= r.y && y < r.y + r.height;
        }

        public static void Label(Rect position, string text) => shown.Add(("label", text, position));
        public static void Label(Rect position, string text, GUIStyle style) => Label(position, text);
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) => shown.Add(("texture", image.name, position));

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            shown.Add(("button", text, position));
            return Clicked(position);
        }

        public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
        {
            shown.Add((value ? "toggle on" : "toggle off", text, position));
            return Clicked(position) ? !value : value;
        }

        public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
        {
            // Typed keys go to every field drawn in the frame; Unity gives them only to the
            // focused field.
            foreach (var c in Input.inputString)
                text = c == '\b' ? text[..Math.Max(0, text.Length - 1)] : text + c;
            if (text.Length > maxLength) text = text[..maxLength];
            shown.Add(("field", text, position));
            return text;
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    // Posts its form when made, with .NET's HttpClient (which honours http_proxy), and waits for the answer.
    public class WWW
    {
        public string text, error;

        /// <summary>
        /// Blocks until the answer comes; Unity's WWW is asynchronous and is waited on through
        /// isDone or a yield.
        /// </summary>
        public WWW(string url, WWWForm form)
        {
            try
            {
                using var client = new HttpClient();
                var response = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
                response.EnsureSuccessStatusCode();
                text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            }
            catch (HttpRequestException e)
            {
                error = e.Message;
            }
        }
    }
}
