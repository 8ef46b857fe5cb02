// Stand-in of the Unity engine (UnityEngine), not Unity's code: only the members that the game's scripts call,
// written from those calls, plus Engine, the host's side: the objects of the active scene and the step that runs a frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> scene = new List<GameObject>();

        // Each behaviour's Start once before its first Update, then Update; what a frame adds waits for the next one.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            var objects = scene.ToArray();
            foreach (var behaviour in Behaviours(objects).Where(behaviour => !behaviour.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in Behaviours(objects).Where(behaviour => behaviour.started))
            {
                Call(behaviour, "Update");
            }
            Input.touches = new Touch[0];
            Input.buttonsUp.Clear();
        }

        private static IEnumerable<MonoBehaviour> Behaviours(GameObject[] objects)
        {
            foreach (var gameObject in objects)
            {
                foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (scene.Contains(gameObject))
                    {
                        yield return behaviour;
                    }
                }
            }
        }

        private static void Call(MonoBehaviour behaviour, string name)
        {
            var method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class Object
    {
        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, original.transform.position, original.transform.rotation);
        }

        /// <summary>
        /// Copies each component field by field, without copying any child objects, unlike Unity,
        /// which clones the whole hierarchy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject { tag = original.tag, layer = original.layer };
            foreach (var component in original.components)
            {
                copy.Add((Component)component.MemberwiseClone());
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Removes the object at once and accepts only a GameObject (a component throws on the
        /// cast), unlike Unity, which also destroys components and waits until the end of the
        /// frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.scene.Remove((GameObject)obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.scene.SelectMany(gameObject => gameObject.components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// A new object's tag is null here, while Unity gives it "Untagged".
        /// </summary>
        public string tag;
        public int layer;

        public GameObject()
        {
            Add(new Transform());
            Engine.scene.Add(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.scene.Where(gameObject => gameObject.tag == tag).ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return Add(new T());
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        internal T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            if (component is Transform newTransform)
            {
                components.Remove(transform);
                transform = newTransform;
            }
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation.eulerAngles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        // The objects that the game moves are not rotated, so their own axes are the world's.
        public void Translate(float x, float y, float z)
        {
            position += new Vector3(x, y, z);
        }

        /// <summary>
        /// Only stores the parent, so the child does not follow the parent's moves, unlike in
        /// Unity.
        /// </summary>
        public void SetParent(Transform parent)
        {
            this.parent = parent;
        }

        private static float Wrap(float angle)
        {
            return (angle % 360 + 360) % 360;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// A field of its own that is not tied to position, unlike in Unity.
        /// </summary>
        public Vector3 localPosition;
        public Vector2 sizeDelta;
    }

    public class Collider2D : Component
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1);
        public bool enabled = true;
    }

    // No sound device here.
    public class AudioSource : Component
    {
        public void Play()
        {
        }
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;
    }

    public class Canvas : Component
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        // The game casts only with distance 0: what it hits is a box, on a layer of the mask, that holds the origin.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            foreach (var gameObject in Engine.scene.Where(gameObject => (layerMask & 1 << gameObject.layer) != 0))
            {
                foreach (var box in gameObject.components.OfType<BoxCollider2D>())
                {
                    var center = box.transform.position;
                    var scale = box.transform.localScale;
                    if (Math.Abs(origin.x - center.x) <= Math.Abs(box.size.x * scale.x) / 2
                        && Math.Abs(origin.y - center.y) <= Math.Abs(box.size.y * scale.y) / 2)
                    {
                        return new RaycastHit2D { collider = box };
                    }
                }
            }
            return new RaycastHit2D();
        }
    }

    public static class LayerMask
    {
        private static readonly string[] layers = { "Default", "Grid", "Path", "Jail", "Tile" };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(layers, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Sum(layerName => 1 << NameToLayer(layerName));
        }
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    // Set by the host for one frame.
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static readonly HashSet<string> buttonsUp = new HashSet<string>();

        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetButtonUp(string buttonName)
        {
            return buttonsUp.Contains(buttonName);
        }
    }

    // Held in memory.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key) => Get(key, 0);
        public static float GetFloat(string key) => Get(key, 0f);
        public static string GetString(string key) => Get(key, "");
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();

        private static T Get<T>(string key, T defaultValue)
        {
            return prefs.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;
        }
    }

    public static class Time
    {
        public static float deltaTime;
        /// <summary>
        /// deltaTime is not scaled by this value, unlike in Unity, where a timeScale of 0 makes
        /// deltaTime 0.
        /// </summary>
        public static float timeScale = 1;
    }

    // Set by the host.
    public static class Screen
    {
        public static int width;
        public static int height;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum SystemLanguage { English, French, Unknown }

    public static class Application
    {
        /// <summary>
        /// Any language but English or French gives Unknown here, while Unity names many more
        /// languages.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "fr": return SystemLanguage.French;
                    default: return SystemLanguage.Unknown;
                }
            }
        }
    }

    public static class Social
    {
        /// <summary>
        /// Null until Activate sets it, so localUser and ReportScore throw before that, while Unity
        /// supplies a default platform.
        /// </summary>
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }
    }
}
