//This stands in for the Unity engine: only the members the game's scripts, the start and the tests call, as plain
//holders, with the frame loop in Engine.cs
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        //As in Unity, an object is false when it is null or destroyed
        public static implicit operator bool(Object o)
        {
            return o != null && !o.destroyed;
        }

        //The object goes at the end of the frame
        public static void Destroy(Object obj)
        {
            // Only a GameObject can be destroyed here; a component throws InvalidCastException,
            // where Unity removes just that component.
            Engine.destroying.Add((GameObject)obj);
        }

        //Copies the whole object with its components and their fields; a reference to a part of the original points to
        //the same part of the copy
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            Dictionary<object, object> parts = new Dictionary<object, object> { [original] = copy, [original.transform] = copy.transform };
            foreach (Component part in original.components.Skip(1))
            {
                parts[part] = copy.Add((Component)Activator.CreateInstance(part.GetType()));
            }
            foreach (Component part in original.components)
            {
                for (Type type = part.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(part);
                        field.SetValue(parts[part], value != null && parts.TryGetValue(value, out object copied) ? copied : value);
                    }
                }
            }
            copy.transform.position = position;
            // Awake runs even when the copy is inactive; Unity waits until it is activated.
            Engine.Awake(copy);
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal List<Component> components = new List<Component>();

        //A new object enters the loaded scene
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        //Finds only active objects of the loaded scene
        public static GameObject FindWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);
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

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }

        public void SetParent(Transform parent)
        {
            // Only the reference is kept: the child neither follows the parent nor changes
            // position, unlike Unity.
            this.parent = parent;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        //Runs the routine up to its first yield, then on in the frame loop
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public static float Distance(Vector2 a, Vector2 b)
        {
            return MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        }

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            if (distance <= maxDistanceDelta || distance == 0)
            {
                return target;
            }
            float part = maxDistanceDelta / distance;
            return new Vector2(current.x + (target.x - current.x) * part, current.y + (target.y - current.y) * part);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        //Floats: the bounds in either order, both included
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * (float)random.NextDouble();
        }

        //Ints: the max is left out
        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }
    }

    /// <summary>
    /// deltaTime is a fixed 0.02 s here, where Unity measures each frame's length.
    /// </summary>
    public static class Time
    {
        //The loop's fixed step
        public static float deltaTime => 0.02f;
        public static float timeSinceLevelLoad => (float)(Engine.now - Engine.loaded);
    }

    public enum KeyCode
    {
        Delete = 127
    }

    public static class Input
    {
        //Set by the host: the pointer in screen pixels and the left button held; the wheel and a key hold for one frame
        public static Vector3 mousePosition;
        public static bool mouseButton;
        public static float scrollWheel;
        public static KeyCode? keyDown;

        public static float GetAxis(string axisName)
        {
            // Any other axis gives 0 here; Unity reads the input, or throws for an undefined name.
            return axisName == "Mouse ScrollWheel" ? scrollWheel : 0;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keyDown == key;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080, where Unity reports the real window.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        //Orthographic: the screen's centre is the camera's position and the screen's height spans twice the size
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            return new Vector3(transform.position.x + (position.x - Screen.width / 2f) * unitsPerPixel, transform.position.y + (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelsPerUnit = Screen.height / (2 * orthographicSize);
            return new Vector3(Screen.width / 2f + (position.x - transform.position.x) * pixelsPerUnit, Screen.height / 2f + (position.y - transform.position.y) * pixelsPerUnit, position.z);
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class BoxCollider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);

        //The box, centred on the transform, of its size, touches the circle
        internal bool Touches(Vector2 point, float radius)
        {
            float dx = Math.Max(Math.Abs(point.x - transform.position.x) - size.x / 2, 0);
            float dy = Math.Max(Math.Abs(point.y - transform.position.y) - size.y / 2, 0);
            return dx * dx + dy * dy <= radius * radius;
        }
    }

    public static class Physics2D
    {
        //The first active box on a layer of the mask that the circle touches
        public static BoxCollider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return Engine.objects.Where(o => o.activeSelf && (layerMask & 1 << o.layer) != 0)
                .Select(o => o.GetComponent<BoxCollider2D>()).FirstOrDefault(box => box != null && box.Touches(point, radius));
        }
    }

    public class SpriteRenderer : Component
    {
        public int sortingOrder;
    }

    public class Animator : Component
    {
        public float speed = 1;

        /// <summary>
        /// Only records the trigger; no animation plays, unlike Unity's Animator.
        /// </summary>
        public void SetTrigger(string name)
        {
            Engine.marks.Add(gameObject.name + " trigger " + name);
        }
    }

    public class AudioSource : Component
    {
        public void Play()
        {
            // Only records the play; no sound is made.
            Engine.marks.Add(gameObject.name + " played");
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    //Kept in a file in the working folder, so that the values survive a restart; the file is read once, as Unity keeps
    //them in memory, and each change is written back
    public static class PlayerPrefs
    {
        private const string file = "PlayerPrefs.txt";
        private static Dictionary<string, float> prefs;

        private static Dictionary<string, float> Prefs => prefs ??= !File.Exists(file) ? new Dictionary<string, float>()
            : File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => float.Parse(pair[1], CultureInfo.InvariantCulture));

        private static void Save()
        {
            File.WriteAllLines(file, Prefs.Select(pair => pair.Key + "=" + pair.Value.ToString(CultureInfo.InvariantCulture)));
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return Prefs.TryGetValue(key, out float value) ? value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Prefs[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Prefs.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            prefs = new Dictionary<string, float>();
            File.Delete(file);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        //The named scene is built at the end of the frame
        public static void LoadScene(string sceneName)
        {
            Engine.loading = sceneName;
        }
    }
}
