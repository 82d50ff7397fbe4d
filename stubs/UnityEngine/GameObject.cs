// Stand-in for Unity's GameObject: components, the active flag and the lifecycle messages
// (Awake when first active in the hierarchy, OnEnable on each activation). Written from this project's calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private readonly Transform ownTransform;
        private bool active = true;

        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform();
            ownTransform.gameObject = this;
            components.Add(ownTransform);
            Player.objects.Add(this);
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Turning a GameObject off sends no OnDisable to its behaviours, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            Player.ActiveChanged(this, was);
        }

        /// <summary>
        /// Not in Unity: this sets the flag with no Awake or OnEnable sent.
        /// </summary>
        internal void SetActiveSilently(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(System.Type type)
        {
            var component = (Component)System.Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy)
            {
                Player.Activate(component);
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (var component in components)
            {
                if (component is T)
                {
                    return (T)component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() where T : Component
        {
            var list = new List<T>();
            foreach (var component in components)
            {
                if (component is T)
                {
                    list.Add((T)component);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            var all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            var list = new List<T>();
            foreach (var gameObject in Player.Subtree(this))
            {
                if (includeInactive || gameObject.activeInHierarchy)
                {
                    list.AddRange(gameObject.GetComponents<T>());
                }
            }
            return list.ToArray();
        }
    }
}
