// Stand-in for Unity's UnityEngine.Object: names, Instantiate, Destroy, FindObjectOfType,
// and the "destroyed objects compare equal to null" rule. Not Unity's code: written from this project's calls.
namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// Copies a GameObject with its children and components (see Player.Clone).
        public static Object Instantiate(Object original)
        {
            return Player.Clone((GameObject)original);
        }

        /// Removes a GameObject with its children, or a component, at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj != null && !Player.destroyQueue.Contains(obj))
            {
                Player.destroyQueue.Add(obj);
            }
        }

        /// The first component of that type on an active GameObject.
        public static Object FindObjectOfType(System.Type type)
        {
            foreach (var gameObject in Player.objects)
            {
                if (!gameObject.activeInHierarchy)
                {
                    continue;
                }
                foreach (var component in gameObject.components)
                {
                    if (type.IsInstanceOfType(component))
                    {
                        return component;
                    }
                }
            }
            return null;
        }

        /// The stand-in has one scene, so nothing is ever unloaded.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
