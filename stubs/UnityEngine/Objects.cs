// Stand-in for Unity's object model: Object (a destroyed object compares equal to null),
// GameObject, Component, Transform, Behaviour and MonoBehaviour. The frame loop that calls the
// scripts' message methods is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        internal readonly int id = nextId++;
        internal bool destroyed;
        string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsNull(Object _o)
        {
            return ReferenceEquals(_o, null) || _o.destroyed;
        }

        public static bool operator ==(Object _a, Object _b)
        {
            bool aNull = IsNull(_a), bNull = IsNull(_b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(_a, _b);
        }

        public static bool operator !=(Object _a, Object _b) { return !(_a == _b); }
        public static implicit operator bool(Object _o) { return !IsNull(_o); }
        public override bool Equals(object _other) { return _other is Object && this == (Object)_other; }
        public override int GetHashCode() { return id; }

        public static void Destroy(Object _o)
        {
            if (!IsNull(_o))
            {
                Engine.destroyQueue.Add(_o);
            }
        }

        public static void DontDestroyOnLoad(Object _o)
        {
            GameObject go = _o is Component ? ((Component)_o).gameObject : (GameObject)_o;
            go.transform.root.gameObject.kept = true;
        }

        public static Object Instantiate(Object _original)
        {
            return Engine.Clone(_original);
        }

        public static Object Instantiate(Object _original, Vector3 _position, Quaternion _rotation)
        {
            Object clone = Engine.Clone(_original);
            Transform t = clone is Component ? ((Component)clone).transform : ((GameObject)clone).transform;
            t.position = _position;
            t.rotation = _rotation;
            return clone;
        }

        public static Object FindObjectOfType(Type _type)
        {
            return Engine.SceneObjects().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components).FirstOrDefault(c => _type.IsInstanceOfType(c));
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool kept;
        internal bool isPrefab;

        /// <summary>
        /// Any string is accepted here, unlike Unity, which throws when a tag that is not defined
        /// in its tag manager is set.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string _name)
        {
            name = _name;
            transform = new Transform();
            Attach(transform);
            Engine.Register(this);
        }

        public GameObject() : this("New Game Object")
        {
        }

        internal void Attach(Component _c)
        {
            _c.go = this;
            components.Add(_c);
        }

        public bool activeSelf { get { return activeSelfFlag; } }

        public bool activeInHierarchy
        {
            get { return activeSelfFlag && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public bool active
        {
            get { return activeSelfFlag; }
            set { SetActive(value); }
        }

        public void SetActive(bool _value)
        {
            activeSelfFlag = _value;
            Engine.ActivationChanged(this);
        }

        public void SetActiveRecursively(bool _value)
        {
            foreach (Transform t in transform.SelfAndDescendants())
            {
                t.gameObject.activeSelfFlag = _value;
            }
            Engine.ActivationChanged(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type _type)
        {
            Component c = (Component)Activator.CreateInstance(_type);
            Attach(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type _type) { return components.FirstOrDefault(c => !c.destroyed && _type.IsInstanceOfType(c)); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>()
        {
            return transform.SelfAndDescendants().Where(t => t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components).Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        /// <summary>
        /// The name is compared whole here, so a '/' path is not followed as Unity's
        /// GameObject.Find follows it.
        /// </summary>
        public static GameObject Find(string _name)
        {
            return Engine.SceneObjects().FirstOrDefault(go => go.name == _name && go.activeInHierarchy);
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string _tag)
        {
            return Engine.SceneObjects().Where(go => go.tag == _tag && go.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public T GetComponent<T>() { return go.GetComponent<T>(); }

        public Collider collider { get { return go.collider; } }
        public Renderer renderer { get { return go.renderer; } }
        public Rigidbody rigidbody { get { return go.rigidbody; } }
        public Animation animation { get { return go.animation; } }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            // World position and rotation are kept across reparenting but localScale is left as it
            // was, so the world scale can change, unlike Unity, which also keeps the world scale
            // as far as it can.
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 TransformPoint(Vector3 _local)
        {
            return position + rotation * Vector3.Scale(lossyScale, _local);
        }

        public Vector3 InverseTransformPoint(Vector3 _world)
        {
            Vector3 s = lossyScale;
            Vector3 local = Quaternion.Inverse(rotation) * (_world - position);
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        public Vector3 TransformDirection(Vector3 _direction)
        {
            return rotation * _direction;
        }

        /// <summary>
        /// Only direct children whose whole name matches are searched, while Unity's lookup also
        /// follows a '/' path.
        /// </summary>
        public Transform FindChild(string _name)
        {
            return children.FirstOrDefault(c => c.name == _name && !c.destroyed);
        }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform child in children.ToList())
            {
                foreach (Transform t in child.SelfAndDescendants())
                {
                    yield return t;
                }
            }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field here, so changing it sends no OnEnable or OnDisable, unlike Unity,
        /// which sends them when enabled changes on a MonoBehaviour.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator _routine)
        {
            return Engine.StartCoroutine(this, _routine);
        }

        public Coroutine StartCoroutine(string _methodName)
        {
            return Engine.StartCoroutine(this, (IEnumerator)Engine.Send(this, _methodName));
        }

        public void StopAllCoroutines()
        {
            Engine.coroutines.RemoveAll(c => c.owner == this);
        }

        public void Invoke(string _methodName, float _delay)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = _methodName, time = Time.time + _delay });
        }

        public static void print(object _message)
        {
            Debug.Log(_message);
        }
    }
}
