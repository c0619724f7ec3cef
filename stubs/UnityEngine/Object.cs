// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform with a real parent/child hierarchy, Instantiate's copy and the
// attributes the scripts carry. The player loop that drives them is in PlayerLoop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    /// <summary>
    /// The type argument is dropped, so AddComponent never adds the required component, unlike
    /// Unity, where adding the script also adds the component it requires.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    public class Object
    {
        public virtual string name { get; set; }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in GameObject._all)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go._components) if (c is T t) return t;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (GameObject go in GameObject._all)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go._components) if (c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiator.Copy(original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiator.Copy(original);
            Transform t = copy is GameObject go ? go.transform : ((Component)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Gives only the name, whereas Unity's Object.ToString adds the type name in parentheses.
        /// </summary>
        public override string ToString() { return name; }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> _all = new List<GameObject>();
        internal List<Component> _components = new List<Component>();
        bool _activeSelf = true;

        public string tag = "Untagged";
        public override string name { get; set; }
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform._Attach(this);
            _components.Add(transform);
            _all.Add(this);
        }

        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy
        {
            get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            PlayerLoop.OnHierarchyChanged(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c._Attach(this);
            _components.Add(c);
            PlayerLoop.OnHierarchyChanged(this);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in _components) if (c is T t) return t;
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class
        {
            List<T> list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive) where T : class
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go._components) if (c is T t) list.Add(t);
            foreach (Transform child in go.transform._children) Collect(child.gameObject, list, includeInactive);
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject _gameObject;

        internal void _Attach(GameObject go) { _gameObject = go; }

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }

        public T GetComponent<T>() where T : class { return _gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb) PlayerLoop.Refresh(mb);
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _awoken, _onEnabled, _started;
        [NonSerialized] internal List<IEnumerator> _coroutines = new List<IEnumerator>();

        /// <summary>Runs the first step at once; each `yield return` waits for the next frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) _coroutines.Add(routine);
            return new Coroutine();
        }

        public void StopAllCoroutines() { _coroutines.Clear(); }
    }

    public class Coroutine { }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal List<Transform> _children = new List<Transform>();
        internal Vector3 _localPosition = Vector3.zero;
        internal N.Quaternion _localRotation = N.Quaternion.Identity;
        internal Vector3 _localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent == value) return;
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                Vector3 worldScale = lossyScale;
                if (_parent != null) _parent._children.Remove(this);
                _parent = value;
                if (_parent != null) _parent._children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = _parent == null ? Vector3.one : _parent.lossyScale;
                _localScale = new Vector3(Div(worldScale.x, parentScale.x), Div(worldScale.y, parentScale.y), Div(worldScale.z, parentScale.z));
                if (gameObject != null) PlayerLoop.OnHierarchyChanged(gameObject);
            }
        }

        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        public IEnumerator GetEnumerator() { return new List<Transform>(_children).GetEnumerator(); }

        internal N.Matrix4x4 LocalMatrix
        {
            get
            {
                return N.Matrix4x4.CreateScale(_localScale.x, _localScale.y, _localScale.z)
                    * N.Matrix4x4.CreateFromQuaternion(_localRotation)
                    * N.Matrix4x4.CreateTranslation(_localPosition.x, _localPosition.y, _localPosition.z);
            }
        }

        /// <summary>
        /// The result is a System.Numerics matrix, not Unity's Matrix4x4. It uses row vectors, so
        /// the local matrix is multiplied by the parent's, translation sits in M41 to M43, and the
        /// rows M11 to M33 hold the scaled local axes that BoxCollider.GetBox reads.
        /// </summary>
        public N.Matrix4x4 localToWorldMatrix
        {
            get { return _parent == null ? LocalMatrix : LocalMatrix * _parent.localToWorldMatrix; }
        }

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

        public Vector3 position
        {
            get { return TransformPoint(Vector3.zero); }
            set
            {
                if (_parent == null) { _localPosition = value; return; }
                N.Matrix4x4 inverse;
                N.Matrix4x4.Invert(_parent.localToWorldMatrix, out inverse);
                N.Vector3 p = N.Vector3.Transform(new N.Vector3(value.x, value.y, value.z), inverse);
                _localPosition = new Vector3(p.X, p.Y, p.Z);
            }
        }

        public Vector3 TransformPoint(Vector3 local)
        {
            N.Vector3 p = N.Vector3.Transform(new N.Vector3(local.x, local.y, local.z), localToWorldMatrix);
            return new Vector3(p.X, p.Y, p.Z);
        }

        public Quaternion localRotation { get { return new Quaternion(_localRotation); } set { _localRotation = value.q; } }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { _localRotation = _parent == null ? value.q : (Quaternion.Inverse(_parent.rotation) * value).q; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return _parent == null ? _localScale : Vector3.Scale(_localScale, _parent.lossyScale); }
        }
    }

    /// <summary>
    /// Instantiate's copy as Unity makes it: the whole hierarchy is cloned, public and
    /// [SerializeField] fields of scripts are copied (every field of the engine's own components),
    /// references to objects inside the copied hierarchy point at the copies, lists and arrays are
    /// new, and private script fields keep their initial values.
    /// </summary>
    internal static class Instantiator
    {
        public static Object Copy(Object original)
        {
            GameObject root = original is GameObject g ? g : ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copyRoot = CloneTree(root, null, map);
            copyRoot.name = root.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
            {
                if (pair.Key is Component source && !(source is Transform)) CopyFields(source, (Component)pair.Value, map);
            }
            PlayerLoop.OnHierarchyChanged(copyRoot);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            PlayerLoop._suspend++;
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform._parent = parent;
            if (parent != null) parent._children.Add(copy.transform);
            copy.transform._localPosition = source.transform._localPosition;
            copy.transform._localRotation = source.transform._localRotation;
            copy.transform._localScale = source.transform._localScale;
            foreach (Component c in source._components)
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc._Attach(copy);
                copy._components.Add(cc);
                map[c] = cc;
            }
            PlayerLoop._suspend--;
            foreach (Transform child in source.transform._children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            for (Type type = source.GetType(); type != null && type != typeof(Object); type = type.BaseType)
            {
                bool engineType = type.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.FieldType.IsInterface) continue;
                    f.SetValue(target, Remap(f.GetValue(source), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}
