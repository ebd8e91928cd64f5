// Stand-in for Unity's UnityEngine.Object: the base of every engine object and asset. A destroyed object compares
// equal to null (==, != and the implicit bool), Instantiate copies an object tree (StandIn/Cloning.cs) and Destroy
// takes effect at the end of the frame.
using StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Equality, the bool conversion and Equals treat an object as null only when its reference is
    /// null or it is flagged destroyed; in Unity, an object made with new and never destroyed also
    /// counts as null.
    /// </summary>
    public class Object
    {
        internal bool _destroyed;
        private string _name = "";

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return _name; }
        internal virtual void SetName(string value) { _name = value; }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o._destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloning.Instantiate(original, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloning.Instantiate(original, true, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            Engine.QueueDestroy(obj);
        }
    }
}
