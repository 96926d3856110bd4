// Stand-in for the Unity engine (4.x API), which no registry serves and which can't run here: the
// object model (objects, game objects, components, behaviours, transforms). Written from how the
// project's scripts call it; it renders nothing. The game is 2D, so a transform turns about z only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = "";

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        static bool Dead(Object obj)
        {
            return obj is null || obj.destroyed;
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return !Dead(obj);
        }

        /// <summary>
        /// This compares references only, so a destroyed object is not Equal to null here. Unity's
        /// Equals treats a destroyed object as == does.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Clones the object's GameObject with its children; references inside the copied tree point
        /// at their copies. The copy is awake at once and starts before its first Update.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            // Only a GameObject or a Component is accepted. Any other Object fails the cast below
            // with InvalidCastException, whereas Unity clones any Object.
            Component component = original as Component;
            GameObject source = component is null ? (GameObject)original : component.gameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject copy = source.CloneTree(copies);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is Component from) ((Component)pair.Value).CopyFrom(from, copies);
            }
            Host.Awaken(copy);
            return copies[original];
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj) Host.pendingDestroys.Add(obj);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool asset;
        bool _activeSelf = true;

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            transform = new Transform();
            transform.Attach(this);
            if (!asset) Host.live.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public Rigidbody2D rigidbody2D
        {
            get { return GetComponent<Rigidbody2D>(); }
        }

        public Collider2D collider2D
        {
            get { return GetComponent<Collider2D>(); }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            if (!value && activeInHierarchy && !asset)
            {
                foreach (GameObject go in Tree(true))
                {
                    foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
                    {
                        if (b.awoken && b.enabled) Host.Send(b, "OnDisable");
                    }
                }
            }
            _activeSelf = value;
            if (value) Host.Awaken(this);
        }

        /// <summary>
        /// Awake and OnEnable run at once on an active object of the scene; serialized array and list
        /// fields left null are set empty, as Unity's serializer does.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.Attach(this);
            if (component is MonoBehaviour behaviour)
            {
                behaviour.FillEmptyFields();
                if (!asset && activeInHierarchy) Host.Wake(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found) return found;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t) found.Add(t);
            }
            return found.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            foreach (GameObject go in Tree(true))
            {
                found.AddRange(go.GetComponents<T>());
            }
            return found.ToArray();
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) Host.Send(b, methodName, value);
        }

        /// <summary>
        /// "/World/Ball" looks from the scene's roots; a path without the leading slash from any
        /// active object.
        /// </summary>
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/', 2);
            foreach (GameObject go in Host.live.ToArray())
            {
                if (go.name != parts[0] || !go.activeInHierarchy || (rooted && !(go.transform.parent is null))) continue;
                if (parts.Length == 1) return go;
                Transform found = go.transform.Find(parts[1]);
                if (!(found is null) && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            return null;
        }

        /// <summary>
        /// This object and its descendants, parents first; with activeOnly, only the active ones below
        /// this one.
        /// </summary>
        internal List<GameObject> Tree(bool activeOnly)
        {
            var list = new List<GameObject> { this };
            for (int i = 0; i < list.Count; i++)
            {
                foreach (Transform child in list[i].transform.children)
                {
                    if (!activeOnly || child.gameObject._activeSelf) list.Add(child.gameObject);
                }
            }
            return list;
        }

        internal GameObject CloneTree(Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(name, false);
            copy._activeSelf = _activeSelf;
            copies[this] = copy;
            copies[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components)
            {
                if (c is Transform) continue;
                Component clone = c.Clone();
                clone.Attach(copy);
                copies[c] = clone;
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.CloneTree(copies).transform.SetParent(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; private set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public Rigidbody2D rigidbody2D
        {
            get { return gameObject.rigidbody2D; }
        }

        public Collider2D collider2D
        {
            get { return gameObject.collider2D; }
        }

        public Renderer renderer
        {
            get { return gameObject.renderer; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        internal void Attach(GameObject go)
        {
            gameObject = go;
            go.components.Add(this);
        }

        /// <summary>
        /// An engine component keeps its state in the copy.
        /// </summary>
        internal virtual Component Clone()
        {
            return (Component)MemberwiseClone();
        }

        internal virtual void CopyFrom(Component source, Dictionary<Object, Object> copies)
        {
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public virtual bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public override bool enabled
        {
            get { return base.enabled; }
            set
            {
                if (base.enabled == value) return;
                base.enabled = value;
                if (awoken && !destroyed && gameObject.activeInHierarchy) Host.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        /// <summary>
        /// Writes to standard output, whereas Unity's print logs through Debug.Log.
        /// </summary>
        public static void print(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// A new instance of the same script; CopyFrom then copies its serialized fields.
        /// </summary>
        internal override Component Clone()
        {
            return (Component)Activator.CreateInstance(GetType(), true);
        }

        internal override void CopyFrom(Component source, Dictionary<Object, Object> copies)
        {
            base.enabled = ((Behaviour)source).enabled;
            foreach (FieldInfo field in SerializedFields(GetType()))
            {
                field.SetValue(this, CopyValue(field.GetValue(source), copies));
            }
        }

        internal void FillEmptyFields()
        {
            foreach (FieldInfo field in SerializedFields(GetType()))
            {
                Type type = field.FieldType;
                if (field.GetValue(this) != null) continue;
                if (type.IsArray) field.SetValue(this, Array.CreateInstance(type.GetElementType(), 0));
                else if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType) field.SetValue(this, Activator.CreateInstance(type));
            }
        }

        /// <summary>
        /// Public or [SerializeField] instance fields, not [NonSerialized], of the type and its bases
        /// outside the engine.
        /// </summary>
        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsDefined(typeof(NonSerializedAttribute), false)
                        && !field.IsInitOnly && !typeof(Delegate).IsAssignableFrom(field.FieldType))
                        yield return field;
                }
            }
        }

        /// <summary>
        /// References into the copied tree go to their copies; arrays, lists and [Serializable] class
        /// values are copied element by element.
        /// </summary>
        static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            if (value is null || value is string) return value;
            if (value is Object obj) return copies.TryGetValue(obj, out Object copy) ? copy : obj;
            Type type = value.GetType();
            if (value is Array array)
            {
                Array result = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) result.SetValue(CopyValue(array.GetValue(i), copies), i);
                return result;
            }
            if (value is IList list && type.IsGenericType)
            {
                var result = (IList)Activator.CreateInstance(type);
                foreach (object item in list) result.Add(CopyValue(item, copies));
                return result;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false))
            {
                object result = Activator.CreateInstance(type, true);
                foreach (FieldInfo field in SerializedFields(type)) field.SetValue(result, CopyValue(field.GetValue(value), copies));
                return result;
            }
            // A value of any other type, such as a Dictionary or an object of a class without
            // [Serializable], reaches the copy as the same reference, so the original and the copy
            // share it. Unity does not serialize such fields and leaves them as the new instance
            // set them.
            return value;
        }
    }

    public sealed class Transform : Component, IEnumerable
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        float angle;

        internal Transform()
        {
            localScale = Vector3.one;
        }

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; }

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(0, 0, angle); }
            set { angle = value.eulerAngles.z; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { angle = value.z; }
        }

        float worldAngle
        {
            get { return _parent is null ? angle : _parent.worldAngle + angle; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(0, 0, worldAngle); }
            set { angle = value.eulerAngles.z - (_parent is null ? 0 : _parent.worldAngle); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// Private here, whereas Unity exposes lossyScale publicly.
        /// </summary>
        Vector3 lossyScale
        {
            get { return _parent is null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return _parent is null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition); }
            set { localPosition = _parent is null ? value : _parent.InverseTransformPoint(value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        /// <summary>
        /// Setting it keeps the world position, rotation and scale.
        /// </summary>
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 pos = position;
                Vector3 scale = lossyScale;
                float world = worldAngle;
                SetParent(value);
                position = pos;
                angle = world - (value is null ? 0 : value.worldAngle);
                Vector3 parentScale = value is null ? Vector3.one : value.lossyScale;
                Vector3 local = localScale;
                localScale = new Vector3(Divide(scale.x, parentScale.x, local.x), Divide(scale.y, parentScale.y, local.y), Divide(scale.z, parentScale.z, local.z));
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

        public Transform Find(string name)
        {
            Transform found = this;
            foreach (string part in name.Split('/'))
            {
                found = found.children.Find(child => child.gameObject.name == part);
                if (found is null) return null;
            }
            return found;
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; !(t is null); t = t._parent)
            {
                if (ReferenceEquals(t, parent)) return true;
            }
            return false;
        }

        /// <summary>
        /// Only zAngle is used; xAngle and yAngle are ignored, whereas Unity also turns about x and
        /// y.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            angle += zAngle;
        }

        /// <summary>
        /// Only the sign of axis.z matters, as in Quaternion.AngleAxis here, whereas Unity turns
        /// about the given axis.
        /// </summary>
        public void RotateAround(Vector3 point, Vector3 axis, float degrees)
        {
            Quaternion turn = Quaternion.AngleAxis(degrees, axis);
            position = point + turn * (position - point);
            angle += turn.eulerAngles.z;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Euler(0, 0, -worldAngle) * (point - position);
            Vector3 scale = lossyScale;
            return new Vector3(Divide(local.x, scale.x, 0), Divide(local.y, scale.y, 0), Divide(local.z, scale.z, 0));
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        internal void SetParent(Transform value)
        {
            if (ReferenceEquals(_parent, value)) return;
            if (!(_parent is null)) _parent.children.Remove(this);
            _parent = value;
            if (!(value is null)) value.children.Add(this);
        }

        static float Divide(float value, float by, float whenZero)
        {
            return by == 0 ? whenZero : value / by;
        }
    }
}
