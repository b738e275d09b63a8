// Stand-in for the Unity engine's objects, not the engine itself: game objects with their
// components, the transform, behaviours with Invoke, Instantiate and Destroy, and the inspector
// attributes that the scripts carry.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies the object's transform and each of its components with their fields under parent;
        /// the copy's behaviours then run.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            // Only the object itself is copied, with no child objects, whereas Unity's Instantiate
            // clones the whole hierarchy under it.
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.activeSelf = original.activeSelf;
            copy.components = original.components.Select(component => component.CopyFor(copy)).ToList();
            copy.transform = (Transform)copy.components[0];
            copy.transform.parent = parent;
            copy.components.ForEach(Engine.Wake);
            return copy;
        }

        // Removes the object at the end of the frame.
        public static void Destroy(GameObject obj) => Engine.destroyed.Add(obj);
    }

    public class ScriptableObject : Object { }

    public class GameObject : Object
    {
        public Transform transform;
        public bool activeSelf = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<RectTransform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Wake(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken;
        internal bool started;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyFor(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.clock + time));

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain field, so moving a parent doesn't move its children here, whereas Unity's
        /// position is the world position derived through the parents.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;
        Vector3 euler;

        // Each angle reads back between 0 and 360.
        public Vector3 eulerAngles
        {
            get => euler;
            set => euler = new Vector3(Turn(value.x), Turn(value.y), Turn(value.z));
        }

        public Quaternion rotation
        {
            get => new Quaternion { eulerAngles = euler };
            set => eulerAngles = value.eulerAngles;
        }

        static float Turn(float angle) => (angle % 360 + 360) % 360;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>
        /// Width and height come from sizeDelta alone, whereas Unity's rect size equals sizeDelta
        /// only when the anchors meet.
        /// </summary>
        public Rect rect => new Rect { width = sizeDelta.x, height = sizeDelta.y };

        public Vector2 anchoredPosition
        {
            get => new Vector2(position.x, position.y);
            set => position = new Vector3(value.x, value.y, position.z);
        }
    }

    public class HideInInspectorAttribute : Attribute { }

    public class SerializeFieldAttribute : Attribute { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
