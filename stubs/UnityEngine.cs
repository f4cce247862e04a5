// Stand-in for the Unity engine's API (UnityEngine, UnityEngine.SceneManagement, UnityEngine.SocialPlatforms).
// The engine cannot run here: this holds only the members that src/ and the example call, doing the plain work
// they need. Angles are kept as pitch, yaw and roll instead of quaternion maths.
// The example program plays the engine's part (scenes, frames, input) through the Engine class at the bottom.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b) =>
            a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        internal Object Copy() => (Object)MemberwiseClone();

        /// <summary>
        /// Destroy acts at once here, marking children and components destroyed in the same call,
        /// while Unity waits until the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToList()) Destroy(child.gameObject);
                foreach (Component component in gameObject.components)
                {
                    if (component is MonoBehaviour behaviour && behaviour.awoken) Engine.Send(behaviour, "OnDestroy");
                    component.destroyed = true;
                }
                GameObject.Scene.Remove(gameObject);
            }
            obj.destroyed = true;
        }

        /// <summary>Copies a game object with its components and children; references among them point at the copies.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copies = new Dictionary<Object, Object>();
            // Only a GameObject original works here: a component passed in fails this cast,
            // whereas Unity clones the component's object and returns the copied component. The
            // copy also keeps the original's name, without Unity's "(Clone)" suffix.
            GameObject root = Clone((GameObject)(Object)original, copies);
            foreach (Component copy in copies.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (Type type = copy.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(copy);
                        // Only fields holding an Object or an Object[] are remapped to the copies,
                        // so a List of references keeps pointing at the originals, unlike Unity's
                        // remapping of serialized lists. Every field is copied here, not just the
                        // serialized ones Unity copies.
                        if (value is Object reference && copies.TryGetValue(reference, out Object mapped)) field.SetValue(copy, mapped);
                        else if (value is Object[] array)
                        {
                            var remapped = (Object[])array.Clone();
                            for (int i = 0; i < remapped.Length; i++)
                                if (remapped[i] is Object item && copies.TryGetValue(item, out Object m)) remapped[i] = m;
                            field.SetValue(copy, remapped);
                        }
                    }
            root.transform.position = position;
            root.transform.rotation = rotation;
            Engine.Awake(root);
            return (T)(Object)root;
        }

        private static GameObject Clone(GameObject original, Dictionary<Object, Object> copies)
        {
            var clone = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copies[original] = clone;
            copies[original.transform] = clone.transform;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localRotation = original.transform.localRotation;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)component.Copy();
                copy.gameObject = clone;
                if (copy is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
                clone.components.Add(copy);
                copies[component] = copy;
            }
            foreach (Transform child in original.transform.children) Clone(child.gameObject, copies).transform.parent = clone.transform;
            return clone;
        }

        /// <summary>The live objects of the loaded scene, in an array of the type asked for.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            Component[] found = GameObject.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .Where(type.IsInstanceOfType).ToArray();
            var result = (Object[])Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return result;
        }
    }

    public class GameObject : Object
    {
        /// <summary>Every object of the loaded scene.</summary>
        internal static readonly List<GameObject> Scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Scene.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // SetActive sends no OnEnable or OnDisable here, unlike Unity. Switching on only
            // awakens scripts that have not had Awake, and their Start waits for
            // Engine.StartPending.
            activeSelf = value;
            if (value) Engine.Awake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // AddComponent runs no Awake here, while Unity calls Awake at once on an active
            // object; scripts here are awoken later by Engine.Awake.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool CompareTag(string value) => tag == value;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string value) => gameObject.CompareTag(value);
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation;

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

        // Children move and turn with their parent.
        public Vector3 position
        {
            // Unlike in the engine, the parent's rotation does not turn a child's offset: world
            // position is just the sum of offsets, so a parent at (0, 0, 200) and a local (0, 1,
            // 0) give (0, 1, 200).
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : Quaternion.Euler(parent.rotation.eulerAngles + localRotation.eulerAngles);
            set => localRotation = parent == null ? value : Quaternion.Euler(value.eulerAngles - parent.rotation.eulerAngles);
        }

        public Vector3 forward
        {
            get
            {
                Vector3 angles = rotation.eulerAngles * (MathF.PI / 180);
                return new Vector3(MathF.Sin(angles.y) * MathF.Cos(angles.x), -MathF.Sin(angles.x), MathF.Cos(angles.y) * MathF.Cos(angles.x));
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) =>
            localRotation = Quaternion.Euler(localRotation.eulerAngles + new Vector3(xAngle, yAngle, zAngle));

        public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    }

    public struct Quaternion
    {
        private Vector3 angles;
        public static Quaternion identity => default;
        public Vector3 eulerAngles => angles;
        public static Quaternion Euler(float x, float y, float z) => Euler(new Vector3(x, y, z));
        internal static Quaternion Euler(Vector3 e) => new Quaternion { angles = new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z)) };
        private static float Wrap(float angle) => (angle % 360 + 360) % 360;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
        public static Color red => new Color(1, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
        public override string ToString() => Equals(yellow) ? "yellow" : Equals(red) ? "red" : Equals(white) ? "white" : $"RGBA({r}, {g}, {b}, {a})";
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspector : Attribute { }

    public class AudioClip : Object { }
    public class Material : Object { }
    public class Sprite : Object { }
    public class Camera : Component { }
    public class Collider : Component { }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        /// <summary>Mass 1: the velocity changes by the force times the fixed step.</summary>
        public void AddForce(Vector3 force) => velocity += force * Time.fixedDeltaTime;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Collision(GameObject gameObject) { this.gameObject = gameObject; }
        public Transform transform => gameObject.transform;
    }

    public class Animator : Component
    {
        public float speed = 1;
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
            Console.WriteLine($"{gameObject.name}: play \"{stateName}\"");
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public void PlayOneShot(AudioClip sound) => Console.WriteLine(FormattableString.Invariant($"{gameObject.name}: sound {sound.name} at volume {volume}"));
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        /// <summary>One fixed step a frame here, so inside FixedUpdate and out it is the fixed step.</summary>
        public static float deltaTime => fixedDeltaTime;
        public static float unscaledDeltaTime => fixedDeltaTime;
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;

        public static void SetResolution(int w, int h, bool fullscreen) =>
            Console.WriteLine($"Screen: {w}x{h}{(fullscreen ? " full screen" : "")}");
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage { English, Russian }

    public static class Application
    {
        public static bool isMobilePlatform;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string persistentDataPath = ".";
        public static int targetFrameRate = -1;

        /// <summary>
        /// Only English and Russian exist: a LANG not starting with ru, or no LANG at all, gives
        /// English, while Unity reads the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage =>
            (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ru") ? SystemLanguage.Russian : SystemLanguage.English;

        public static void OpenURL(string url) => Console.WriteLine("Open " + url);
    }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>Holds what the host sets for one frame.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static bool mouseHeld;
        public static Vector2 mouseDelta;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseDelta.x : axisName == "Mouse Y" ? mouseDelta.y : 0;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>
        /// The rect and style are ignored and the label's text is only printed, whereas Unity draws
        /// it on screen.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => Console.WriteLine("GUI: " + text);
    }

    /// <summary>The social service that Play Games takes over once activated; reports succeed, and so does sign-in
    /// unless the player cancels it.</summary>
    public static class Social
    {
        public static SocialPlatforms.ILocalUser localUser { get; } = new LocalUser();

        /// <summary>Whether the player cancels the sign-in prompt; only a test sets it.</summary>
        public static bool signInCancelled;

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Console.WriteLine($"Play Games: achievement {achievementID} at {progress}%");
            callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine($"Play Games: score {score} on {board}");
            callback(true);
        }

        public static void ShowAchievementsUI() => Console.WriteLine("Play Games: achievements screen");

        public static void ShowLeaderboardUI() => Console.WriteLine("Play Games: leaderboards screen");

        private class LocalUser : SocialPlatforms.ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                Console.WriteLine("Play Games: sign-in");
                callback(!signInCancelled);
            }
        }
    }

    /// <summary>Host side: what the example calls in the engine's place to send messages to the scripts.</summary>
    public static class Engine
    {
        /// <summary>Calls the script's message method, if it has one, as the engine does.</summary>
        public static void Send(Component target, string message, params object[] args)
        {
            try
            {
                target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>Sends a message to every live script of the scene.</summary>
        public static void SendAll(string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType(typeof(MonoBehaviour)))
                if (behaviour.gameObject.activeInHierarchy && behaviour.started) Send(behaviour, message, args);
        }

        /// <summary>Awake for every live script below root (the whole scene without one) that has not had it.</summary>
        public static void Awake(GameObject root = null)
        {
            foreach (GameObject gameObject in GameObject.Scene.ToList())
            {
                Transform below = gameObject.transform;
                while (root != null && below != null && below != root.transform) below = below.parent;
                if (below == null) continue;
                foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (gameObject.activeInHierarchy && !behaviour.awoken)
                    {
                        behaviour.awoken = true;
                        Send(behaviour, "Awake");
                    }
            }
        }

        /// <summary>Start for every live script that has not had it, before its first frame; also for those that a Start brings to life.</summary>
        public static void StartPending()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour behaviour in Object.FindObjectsOfType(typeof(MonoBehaviour)))
                    if (behaviour.gameObject.activeInHierarchy && !behaviour.started)
                    {
                        again = behaviour.started = true;
                        Send(behaviour, "Start");
                    }
            }
        }

        /// <summary>Ends the loaded scene: OnDestroy for its scripts, then every object is gone.</summary>
        public static void Unload()
        {
            foreach (GameObject gameObject in GameObject.Scene.Where(g => g.transform.parent == null).ToList()) Object.Destroy(gameObject);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Host side: the example loads the scene of this build index.</summary>
        public static Action<int> Loader = index => { };

        /// <summary>
        /// LoadScene only hands the index to Loader; with the default Loader, nothing loads at all.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Loader(sceneBuildIndex);
    }
}
