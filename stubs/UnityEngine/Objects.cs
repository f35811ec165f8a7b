// Stand-in for Unity's object model (UnityEngine): GameObject, Component, Behaviour, MonoBehaviour and
// Transform, with activation and its messages, coroutines and Invoke timers. The frames are run by
// PlayerLoop.Frame. Nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null);

        public static void Destroy(Object obj) { if (obj is GameObject go) PlayerLoop.destroyed.Add(go); }
        public static void DontDestroyOnLoad(Object target) { }

        public static T[] FindObjectsOfType<T>() where T : Component =>
            PlayerLoop.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();

        /// <summary>A deep copy of the object's tree and its components; references inside the tree point to the copy.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Copy(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var component in map.Values.OfType<Component>()) Relink(component, map);
            if (source.activeSelf) copy.SetActive(true);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.active = parent != null && source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.parent = parent;
            parent?.children.Add(copy.transform);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var component in source.components.Where(c => !(c is Transform)))
                map[component] = copy.Attach(component.Clone());
            foreach (var child in source.transform.children) Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        static void Relink(Component component, Dictionary<Object, Object> map)
        {
            for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (var field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(component);
                    if (value is Object o && map.TryGetValue(o, out var mapped)) field.SetValue(component, mapped);
                    else if (value is System.Array array)
                    {
                        var copied = (System.Array)array.Clone();
                        for (int i = 0; i < copied.Length; i++)
                            if (copied.GetValue(i) is Object item && map.TryGetValue(item, out var mappedItem)) copied.SetValue(mappedItem, i);
                        field.SetValue(component, copied);
                    }
                }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            PlayerLoop.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Switch(value);
        }

        // Sends Awake/OnEnable or OnDisable down the hierarchy; deactivation stops the coroutines.
        void Switch(bool on)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                if (on) behaviour.Wake();
                else if (behaviour.enabled)
                {
                    PlayerLoop.Call(behaviour, "OnDisable");
                    behaviour.StopAllCoroutines();
                }
            }
            foreach (var child in transform.children.ToArray())
                if (child.gameObject.active) child.gameObject.Switch(on);
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                PlayerLoop.behaviours.Add(behaviour);
                if (activeInHierarchy) behaviour.Wake();
            }
            return component;
        }

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public static GameObject Find(string name) => PlayerLoop.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        public static GameObject FindWithTag(string tag) => PlayerLoop.objects.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour behaviour && behaviour.awoken && gameObject.activeInHierarchy)
                    PlayerLoop.Call(behaviour, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Wake()
        {
            if (!awoken) { awoken = true; PlayerLoop.Call(this, "Awake"); }
            if (enabled && gameObject.activeInHierarchy) PlayerLoop.Call(this, "OnEnable");
        }

        internal override Component Clone()
        {
            var copy = (MonoBehaviour)base.Clone();
            copy.awoken = copy.started = false;
            return copy;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy) return null;
            var coroutine = new Coroutine { owner = this, routine = routine };
            PlayerLoop.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopAllCoroutines() => PlayerLoop.coroutines.RemoveAll(c => c.owner == this);

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            PlayerLoop.timers.Add(new Timer { owner = this, method = methodName, due = PlayerLoop.now + time, rate = repeatRate });
        public void CancelInvoke(string methodName) => PlayerLoop.timers.RemoveAll(t => t.owner == this && t.method == methodName);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double due;
        internal int frame;

        internal void Step()
        {
            if (!routine.MoveNext()) { PlayerLoop.coroutines.Remove(this); return; }
            frame = PlayerLoop.frame;
            due = PlayerLoop.now + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    class Timer
    {
        internal MonoBehaviour owner;
        internal string method;
        internal double due;
        internal float rate;
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>Keeps the world position and rotation.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 keptPosition = position;
            Quaternion keptRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = keptPosition;
            rotation = keptRotation;
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : parent.rotation.inverse * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : parent.rotation.inverse * value;
        }

        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }
}
