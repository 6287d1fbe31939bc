// Stands in for the Unity engine: objects, components and the transform hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Clones a GameObject, or a component's object, with its components and children, at the given place.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component) (Object) original).gameObject;
            GameObject clone = source.Clone(source.name + "(Clone)", position - source.transform.position);
            clone.transform.rotation = rotation;
            if (original is GameObject) return (T) (Object) clone;
            return (T) (Object) clone.components[source.components.IndexOf((Component) (Object) original)];
        }

        /// <summary>An object leaves the scene, a component its object, at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            Engine.destroyed.Add(obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        /// <summary>The transform first, then the other components in the order they were added.</summary>
        public readonly List<Component> components = new List<Component>();

        /// <summary>A prefab, handed to inspector fields, is made with inScene false.</summary>
        public GameObject(string name, bool inScene = true)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (inScene) Engine.scene.Add(this);
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T found) return found;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (Engine.scene.Contains(this)) Engine.Send(c, "Awake");
            return c;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that was never defined gives an empty array in this stub, unlike Unity, which
            // throws for it.
            return Engine.scene.FindAll(g => g.tag == tag && !Engine.IsDestroyed(g)).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        internal GameObject Clone(string cloneName, Vector3 shift)
        {
            GameObject copy = new GameObject(cloneName);
            copy.tag = tag;
            copy.transform.position = transform.position + shift;
            copy.transform.rotation = transform.rotation;
            for (int i = 1; i < components.Count; i++)
            {
                Component c = components[i].Copy();
                c.gameObject = copy;
                copy.components.Add(c);
            }
            foreach (Transform child in transform.children)
            {
                // Each child moves by the same shift but is not turned with the root, unlike
                // Unity, where a new rotation given to the clone also swings its children around
                // it.
                child.gameObject.Clone(child.gameObject.name, shift).transform.parent = copy.transform;
            }
            foreach (Component c in copy.components) Engine.Send(c, "Awake");
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy()
        {
            // A shallow copy: a field that points at another object of the copied hierarchy still
            // points at the original, unlike Unity, which points it at the matching object in the
            // clone.
            return (Component) MemberwiseClone();
        }

        /// <summary>The engine's own motion for this component, run each frame between Update and LateUpdate.</summary>
        internal virtual void Move()
        {
        }
    }

    public class MonoBehaviour : Component
    {
    }

    /// <summary>Positions and rotations are kept in world space; moving a parent leaves its children where they are.</summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position);
        }
    }
}
