// Stand-in for the Unity engine: objects, components and behaviours, doing the engine's plain work. Not the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        // A destroyed object equals null, as in the engine
        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || ((a is null || a.destroyed) && (b is null || b.destroyed));
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            var root = original as GameObject ?? ((Component)(Object)original).gameObject;
            return Instantiate(original, root.transform.position, root.transform.rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            var root = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Clone(root, parent, map);
            copy.name = root.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            Engine.Wake(copy);
            return (T)map[original];
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.activeSelf = original.activeSelf;
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                var added = (Component)Activator.CreateInstance(component.GetType());
                added.gameObject = copy;
                copy.components.Add(added);
                map[component] = added;
            }
            foreach (var child in original.transform.children)
            {
                Clone(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        // Scripts keep their public and serialized fields, engine components all of theirs;
        // references into the copied hierarchy point at the copy
        static void CopyFields(Object original, Object copy, Dictionary<Object, Object> map)
        {
            for (var type = original.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(original is MonoBehaviour) || field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    {
                        field.SetValue(copy, Remap(field.GetValue(original), map));
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj && map.TryGetValue(obj, out var copy))
            {
                return copy;
            }
            // Only arrays are copied; a list or other class instance in a field stays shared with
            // the original, whereas Unity's serialization gives the clone its own.
            if (value is Array array)
            {
                var copied = (Array)array.Clone();
                for (int i = 0; i < copied.Length; i++)
                {
                    copied.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copied;
            }
            return value;
        }

        /// <summary>
        /// Destruction is immediate: the object leaves the scene and equals null at once, whereas
        /// Unity destroys at the end of the frame; a destroyed component also stays in its object's
        /// list for good, so GetComponent can still return it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                foreach (var dead in gameObject.Tree())
                {
                    Engine.objects.Remove(dead);
                    dead.destroyed = true;
                    dead.components.ForEach(c => c.destroyed = true);
                }
            }
            else if (obj is not null)
            {
                obj.destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // A child makes its whole root kept; Unity keeps only root objects and warns when
            // given a child.
            var transform = (target as GameObject ?? ((Component)target).gameObject).transform;
            while (transform.parent != null)
            {
                transform = transform.parent;
            }
            transform.gameObject.kept = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var active = Engine.objects.Where(o => o.activeInHierarchy);
            return active.OfType<T>().Concat(active.SelectMany(o => o.components).OfType<T>()).ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag, whereas Unity throws for a tag the project does not
        /// define.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; internal set; }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only Awake runs, and only the first time; Unity also calls OnEnable and OnDisable,
            // which are never called here.
            activeSelf = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // The new component is not woken: Unity runs its Awake at once on an active object,
            // while here it waits for a later Load, SetActive or Instantiate to reach it.
            var component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return Tree().Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.activeInHierarchy ? t.GetComponent<T>() : default;
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindObjectsOfType<GameObject>().FirstOrDefault(o => o.tag == tag);
        }

        // Calls the method of that name on each script of this object, with the value where it takes one
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            // Sent even when the object is inactive, whereas Unity sends no messages to inactive
            // objects.
            foreach (var behaviour in GetComponents<MonoBehaviour>())
            {
                received |= behaviour.Call(methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // This object and all below it, parents first
        internal List<GameObject> Tree()
        {
            var tree = new List<GameObject> { this };
            foreach (var child in transform.children)
            {
                tree.AddRange(child.gameObject.Tree());
            }
            return tree;
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public class Component : Object
    {
        internal bool awoken;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }

        // What the engine does for this component when its object first becomes active, and every frame
        internal virtual void Wake()
        {
        }

        internal virtual void Tick(float deltaTime)
        {
        }
    }

    public class MonoBehaviour : Component
    {
        public bool enabled = true;
        internal bool started;

        internal bool running => !destroyed && enabled && gameObject.activeInHierarchy;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        internal override void Wake()
        {
            Call("Awake");
        }

        // Calls a script's message method; an exception in it is logged, as the engine does
        internal bool Call(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        // Setting the parent keeps the world position and rotation
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var worldPosition = position;
                var worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                // World position and rotation are kept but scale is not: localScale is left as it
                // was, whereas Unity adjusts it to keep the world scale.
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                var local = Quaternion.Inverse(parent.rotation) * (value - parent.position);
                var scale = parent.lossyScale;
                localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
            }
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 up => rotation * Vector3.up;

        // Along the object's own axes
        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }
    }
}
