// Stand-in for the Unity engine (GameObject, Component, Transform): no engine can be had here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A named node of the scene holding components; activation runs the components' life cycle.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            FrameRunner.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        /// <summary>
        /// After destruction this reads false here, whereas Unity throws a
        /// MissingReferenceException when a member of a destroyed object is used.
        /// </summary>
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.m_Type0) == null)
                {
                    AddComponent(required.m_Type0);
                }
            }

            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            FrameRunner.Refresh(this);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public void SetActive(bool value)
        {
            if (activeSelf != value)
            {
                activeSelf = value;
                FrameRunner.Refresh(this);
            }
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                FrameRunner.behaviours.Add(behaviour);
            }
        }

        /// <summary>
        /// Copies this tree without running any life cycle; the map pairs each original part with
        /// its copy.
        /// </summary>
        internal GameObject CloneTree(Dictionary<object, object> map)
        {
            var clone = new GameObject(name) { activeSelf = activeSelf };
            map[this] = clone;
            map[transform] = clone.transform;
            foreach (Component component in components.Where(x => !(x is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.Attach(copy);
                map[component] = copy;
            }

            foreach (Transform child in transform.children)
            {
                child.gameObject.CloneTree(map).transform.Link(clone.transform);
            }

            return clone;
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

    /// <summary>
    /// The place of an object in the tree: its parent and its ordered children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            Link(newParent);
            FrameRunner.Refresh(gameObject);
        }

        internal void Link(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>
        /// A root transform has no parent here, so the call does nothing. In Unity it reorders the
        /// root objects within the scene.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            if (parent != null)
            {
                parent.children.Remove(this);
                parent.children.Insert(Math.Clamp(index, 0, parent.children.Count), this);
            }
        }

        /// <summary>
        /// Walks a copy of the children, so they may be moved or destroyed meanwhile.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }
}
