// Stand-in for the Unity engine, the host that loads these scripts; it is not rebuilt here. It holds
// only the engine types and members that src/ uses, and what the example needs to build a scene.
using System;

namespace UnityEngine {
    public class Object {
        /// <summary>
        /// Copies original onto a new GameObject, active as the original's, placed under parent;
        /// every component the copy points at is copied onto it too, so the copy shows its own.
        /// </summary>
        public static T Instantiate<T> (T original, Transform parent) where T : Component {
            var owner = new GameObject();
            owner.SetActive(original.gameObject.activeSelf);
            owner.AddComponent<Transform>().parent = parent;

            Component Copy (Component component) {
                var copy = (Component)component.MemberwiseClone();
                copy.gameObject = owner;
                return copy;
            }

            var item = (T)Copy(original);
            foreach (var field in typeof(T).GetFields())
                if (field.GetValue(item) is Component part)
                    field.SetValue(item, Copy(part));
            return item;
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component {
        public Transform parent;
    }

    public class GameObject : Object {
        public bool activeSelf { get; private set; } = true;

        public void SetActive (bool value)
            => activeSelf = value;

        /// <summary>
        /// Unlike the engine, calls no Awake: the host wires fields first, then runs Awake.
        /// </summary>
        public T AddComponent<T> () where T : Component, new()
            => new T { gameObject = this };
    }

    public static class Time {
        /// <summary>
        /// A fixed frame time, so runs repeat exactly.
        /// </summary>
        public static readonly float deltaTime = 0.02f;
    }

    public static class Application {
        public static event Action quitting;

        public static void Quit ()
            => quitting?.Invoke();
    }

    public readonly record struct Color (float r, float g, float b, float a) {
        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1);
        public static Color white => new Color(1, 1, 1, 1);
    }

    public record struct Vector2 (float x, float y);

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement { }

namespace UnityEngine.UI {
    public class ScrollRect : Component {
        public Vector2 normalizedPosition;
    }

    public class Image : Component { }
}

namespace TMPro {
    public class TextMeshProUGUI : UnityEngine.Component {
        public string text;
        public UnityEngine.Color color;
    }
}
