// Stands in for the Unity engine: the built-in components and assets, as plain state. There is no
// renderer, audio or physics engine; a Rigidbody moves by its velocity and a NavMeshAgent straight
// to its destination.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width;
        public int height;

        public Texture(string name, int width, int height)
        {
            this.name = name;
            this.width = width;
            this.height = height;
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(string name, int width, int height) : base(name, width, height)
        {
        }
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Collider : Component
    {
    }

    public class Camera : Component
    {
        /// <summary>The first camera on an object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                GameObject found = GameObject.FindGameObjectWithTag("MainCamera");
                return found == null ? null : found.GetComponent<Camera>();
            }
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1.0f;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Animator : Component
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        /// <summary>A continuous force on a body of mass 1, over this frame.</summary>
        public void AddForce(Vector3 force)
        {
            velocity = velocity + force * Time.deltaTime;
        }

        internal override void Move()
        {
            if (!isKinematic) transform.position = transform.position + velocity * Time.deltaTime;
        }
    }

    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }

    /// <summary>The nav mesh is open ground: every path is the straight line to the target.</summary>
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f;
        public Vector3 destination;
        public bool hasPath;
        public bool isStopped;

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.corners = new Vector3[] { transform.position, targetPosition };
            return true;
        }

        public bool SetPath(NavMeshPath path)
        {
            return SetDestination(path.corners[path.corners.Length - 1]);
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        public void Stop()
        {
            isStopped = true;
        }

        public void Resume()
        {
            isStopped = false;
        }

        internal override void Move()
        {
            if (hasPath && !isStopped) transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
        }
    }
}
