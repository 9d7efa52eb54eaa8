// Plain stand-in for the Unity engine: objects, components and transforms, kept in memory with no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies the object with its children, components and their field values, and puts the copy in the scene.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only GameObjects are copied here; passing a component gives null to Copy and throws,
            // unlike Unity, which clones the component along with its object. Components are
            // shallow copies, so fields that point into the copied hierarchy still point at the
            // original, whereas Unity points them at the copy.
            return (T)(Object)Copy(original as GameObject, null);
        }

        private static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.position = original.transform.position;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.rotation = original.transform.rotation;
            foreach (var component in original.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent);
            }
            foreach (Transform child in original.transform)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Removal here is immediate and takes only a GameObject; a component passed throws
            // InvalidCastException, unlike Unity, which removes just that component and destroys
            // objects at the end of the frame.
            var transform = ((GameObject)obj).transform;
            transform.Siblings.Remove(transform);
        }

        /// <summary>
        /// The components of type T on the active objects of the scene, in the order of the hierarchy.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.ActiveObjects().SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            this.transform = new Transform { gameObject = this };
            Engine.roots.Add(this.transform);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is sent here, unlike Unity.
            this.activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return this.components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)this.AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            this.components.Add(component);
            return component;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.ActiveObjects().Where(o => o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => this.gameObject.transform;

        public T GetComponent<T>()
        {
            return this.gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Calls the message by name, as the engine does, looking in the component's own class first;
        /// an exception is logged and the frame goes on.
        /// </summary>
        internal void Call(string message)
        {
            for (var type = this.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                    | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    try
                    {
                        method.Invoke(this, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        Console.Error.WriteLine(e.InnerException);
                    }
                    return;
                }
            }
        }
    }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera")
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta { get; set; }
    }

    /// <summary>
    /// Position, scale and rotation as set, with no parent space: only root objects are moved.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new List<Transform>();
        internal Numerics.Quaternion rotation = Numerics.Quaternion.Identity;

        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }
        public Vector3 up => Vector3.From(Numerics.Vector3.Transform(Numerics.Vector3.UnitY, this.rotation));

        internal List<Transform> Siblings => this.parent == null ? Engine.roots : this.parent.children;

        public Transform Find(string path)
        {
            var found = this;
            foreach (var name in path.Split('/'))
            {
                found = found?.children.FirstOrDefault(c => c.gameObject.name == name);
            }
            return found;
        }

        public void SetParent(Transform parent)
        {
            this.Siblings.Remove(this);
            this.parent = parent;
            this.Siblings.Add(this);
        }

        public void SetAsFirstSibling()
        {
            this.Siblings.Remove(this);
            this.Siblings.Insert(0, this);
        }

        public void Translate(float x, float y, float z)
        {
            this.position += Vector3.From(Numerics.Vector3.Transform(new Numerics.Vector3(x, y, z), this.rotation));
        }

        public void Rotate(Vector3 eulers)
        {
            this.rotation *= Numerics.Quaternion.CreateFromYawPitchRoll(Radians(eulers.y), Radians(eulers.x), Radians(eulers.z));
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var turn = Numerics.Quaternion.CreateFromAxisAngle(Numerics.Vector3.Normalize(axis.ToNumerics()), Radians(angle));
            this.position = point + Vector3.From(Numerics.Vector3.Transform((this.position - point).ToNumerics(), turn));
            this.rotation = turn * this.rotation;
        }

        public IEnumerator GetEnumerator()
        {
            return this.children.ToList().GetEnumerator();
        }

        private static float Radians(float degrees)
        {
            return degrees * MathF.PI / 180;
        }
    }
}
