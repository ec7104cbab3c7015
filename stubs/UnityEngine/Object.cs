// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour and
// ScriptableObject: the members that src/ calls, with Unity's lifecycle (Awake and OnEnable when an
// object becomes active in the hierarchy, Start before the first Update, OnDisable), messages found
// by name, serialized defaults, Instantiate and Destroy. It is not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other == null ? destroyed : ReferenceEquals(this, other); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject or a Component can be copied here: any other Object, such as a
            // ScriptableObject, fails this cast, while Unity's Instantiate copies it.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            // The copy keeps the source's name, whereas Unity adds "(Clone)" to the name of the
            // copied root.
            GameObject copy = Serialization.CloneTree(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component && !(pair.Key is Transform)) Serialization.CopyFields(pair.Key, pair.Value, map);
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            GameObject.RefreshActive(copy);
            return map[original];
        }

        public static void Destroy(Object o) { if (o) EngineLoop.destroyQueue.Add(o); }

        /// <summary>
        /// No OnDestroy message is sent here, neither to a destroyed component nor to the
        /// components of a destroyed object; Unity sends OnDestroy in both cases.
        /// </summary>
        public static void DestroyImmediate(Object o)
        {
            if (!o) return;
            GameObject go = o as GameObject;
            if (go == null)
            {
                var c = (Component)o;
                if (c is Behaviour b) b.OnActiveChanged(false);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            go.activeSelfFlag = false;
            GameObject.RefreshActive(go);
            foreach (Transform child in go.transform.children.ToArray()) DestroyImmediate(child.gameObject);
            if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
            foreach (var c in go.components) c.destroyed = true;
            go.destroyed = true;
            GameObject.all.Remove(go);
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.all.Where(g => g.activeH).SelectMany(g => g.components).OfType<T>()
                .Where(c => !(c is Behaviour b) || b.enabled).ToArray();
        }

        /// <summary>
        /// Only components on scene objects are found here, not GameObjects themselves and not
        /// assets; Unity's FindObjectsOfTypeAll returns both.
        /// </summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return GameObject.all.SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool activeH = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            all.Add(this);
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            foreach (var type in components.Where(t => t != typeof(RectTransform))) AddComponent(type);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy { get { return activeH; } }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Serialization.FillDefaults(c, 0);
            if (activeH && c is Behaviour b) b.OnActiveChanged(true);
            return c;
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            RefreshActive(this);
        }

        internal static void RefreshActive(GameObject go)
        {
            Transform parent = go.transform.parentT;
            bool now = go.activeSelfFlag && !go.destroyed && (parent == null || parent.gameObject.activeH);
            if (now != go.activeH)
            {
                go.activeH = now;
                foreach (var c in go.components.ToArray())
                    if (c is Behaviour b && !b.destroyed) b.OnActiveChanged(now);
            }
            foreach (Transform child in go.transform.children.ToArray()) RefreshActive(child.gameObject);
        }

        public bool CompareTag(string value) { return tag == value; }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, found, includeInactive, true);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found, bool includeInactive, bool root)
        {
            if (!root && !includeInactive && !go.activeSelfFlag) return;
            found.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform.children) Collect(child.gameObject, found, includeInactive, false);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentT)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>
        /// A message that no behaviour answers is skipped silently; Unity's SendMessage by default
        /// logs an error when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var b in components.OfType<Behaviour>().ToArray())
                if (value == null) b.Call(methodName); else b.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public bool CompareTag(string value) { return gameObject.CompareTag(value); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        [SerializeField] bool enabledFlag = true;
        internal bool awoken, started;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (awoken && gameObject.activeH) Call(value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled { get { return enabledFlag && !destroyed && gameObject.activeH; } }

        internal virtual void OnActiveChanged(bool active)
        {
            if (active)
            {
                if (!awoken)
                {
                    awoken = true;
                    Call("Awake");
                }
                if (enabledFlag && gameObject.activeH && !destroyed) Call("OnEnable");
            }
            else if (awoken && enabledFlag)
            {
                Call("OnDisable");
            }
        }

        internal void Call(string methodName, params object[] args)
        {
            var key = (GetType(), methodName, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            if (method == null) return;
            try
            {
                object result = method.Invoke(this, args);
                if (result is IEnumerator routine && this is MonoBehaviour mono) mono.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                // The message's exception goes on to the caller, so a throw in Start or Update
                // stops EngineLoop.RunFrame partway through. Unity logs such an exception and
                // carries on with the frame.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeH)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { owner = this, routine = routine };
            EngineLoop.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine) { if (coroutine != null) coroutine.done = true; }

        public void StopAllCoroutines()
        {
            foreach (var c in EngineLoop.coroutines.Where(c => c.owner == this)) c.done = true;
        }

        internal override void OnActiveChanged(bool active)
        {
            base.OnActiveChanged(active);
            if (!active) StopAllCoroutines();
        }

    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // The name is set to the type's name, and neither Awake nor OnEnable is sent. In Unity
            // a new instance has an empty name and receives both messages.
            T asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = typeof(T).Name;
            return asset;
        }
    }

    /// <summary>What Unity's serializer does, as far as the scripts rely on it.</summary>
    static class Serialization
    {
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && IsSerializable(f.FieldType))
                        yield return f;
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
            return IsSerializableClass(t);
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
                && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
        }

        internal static void FillDefaults(object target, int depth)
        {
            if (depth > 7) return;
            foreach (var f in Fields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (IsSerializableClass(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    object value = Activator.CreateInstance(t);
                    FillDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.activeH = false;
            copy.activeSelfFlag = source.activeSelfFlag;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            CopyFields(source.transform, copy.transform, map);
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentT = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(source.GetType())) f.SetValue(target, Remap(f.GetValue(source), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            if (!IsSerializableClass(t)) return value;
            object result = Activator.CreateInstance(t, true);
            for (Type bt = t; bt != null; bt = bt.BaseType)
                foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(result, Remap(f.GetValue(value), map));
            return result;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenu : Attribute { }
}
