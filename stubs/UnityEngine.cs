// Stand-in for the Unity engine: only the members this project calls, in plain C#.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Copies the public serialized fields; a field holding an Object gets a copy of its own.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var copy = (T)Activator.CreateInstance(original.GetType());
            foreach (FieldInfo field in original.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!field.IsDefined(typeof(NonSerializedAttribute)))
                {
                    object value = field.GetValue(original);
                    // Each field holding an Object gets its own copy here, while Unity copies a
                    // GameObject with its children and components and leaves references to objects
                    // outside that copy pointing at the originals.
                    field.SetValue(copy, value is Object child ? Instantiate(child) : value);
                }
            }
            (copy as GameObject)?.SetActive((original as GameObject).activeSelf);
            return copy;
        }
    }

    public class GameObject : Object
    {
        public GameObject()
        {
            transform = new Transform { owner = this };
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner ??= new GameObject();
        public Transform transform => gameObject.transform;
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();

        public Vector3 localScale = new Vector3(1, 1, 1);
        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform parent)
        {
            // Only adds to the new parent and never removes from an old one, whereas Unity's
            // SetParent moves the transform.
            parent.children.Add(this);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public static class Time
    {
        /// <summary>Set by the host before each frame.</summary>
        public static float deltaTime;
    }

    /// <summary>
    /// Kept as key=value lines in the file at path, so values survive a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string path = "playerprefs.txt";

        private static Dictionary<string, string> Load()
        {
            return File.Exists(path) ? File.ReadLines(path).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]) : new Dictionary<string, string>();
        }

        public static string GetString(string key, string defaultValue)
        {
            return Load().TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> values = Load();
            values[key] = value;
            // Rewrites the file on every call, whereas Unity keeps changes in memory until
            // PlayerPrefs.Save or the application quits.
            File.WriteAllLines(path, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        /// <summary>A press from the host, as from Unity's event system.</summary>
        public void Press()
        {
            if (interactable)
            {
                onClick.Invoke();
            }
        }

        public class ButtonClickedEvent
        {
            private Action listeners;

            public void AddListener(Action listener)
            {
                listeners += listener;
            }

            public void Invoke()
            {
                listeners?.Invoke();
            }
        }
    }
}
