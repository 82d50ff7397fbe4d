// Stand-in for Unity's Component, Behaviour, MonoBehaviour and Transform: the members this project calls.
// Messages (Awake, Start, Update, ...) are found by name and sent by the Player.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        /// The Collider on the same GameObject.
        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        /// What the Player's "show" prints for this component; null when it shows nothing.
        internal virtual string Shows()
        {
            return null;
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool enableSent;
        internal bool started;

        /// Runs the routine to its first yield at once, then each frame after Update.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            Player.coroutines.Add(coroutine);
            Player.Step(coroutine);
            return coroutine;
        }

        /// Runs the routine that this behaviour's method of that name returns, as StartCoroutine(routine) does.
        public Coroutine StartCoroutine(string methodName)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var coroutine = StartCoroutine((IEnumerator)method.Invoke(this, null));
            coroutine.methodName = methodName;
            return coroutine;
        }

        /// Stops this behaviour's coroutines that were started by that name.
        public void StopCoroutine(string methodName)
        {
            foreach (var coroutine in Player.coroutines.Where(c => c.owner == this && c.methodName == methodName))
            {
                coroutine.done = true;
            }
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                bool was = gameObject.activeInHierarchy;
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                Player.ActiveChanged(gameObject, was);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// The depth that taps compare: the sum of localPosition.z up the parents.
        internal float worldZ
        {
            get { return localPosition.z + (parentTransform != null ? parentTransform.worldZ : 0f); }
        }
    }
}
