// Stand-in for the Unity engine's 2D physics parts. There is no physics engine: whoever drives a
// scene reports contacts and triggers with SendMessage and a Collision2D, as physics would.
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unit mass: a force changes the velocity by force times deltaTime.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public void AddForce(Vector2 force)
        {
            velocity += force * Time.deltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
    }

    /// <summary>
    /// A contact with gameObject at the given points, as physics reports it.
    /// </summary>
    public class Collision2D
    {
        public Collision2D(GameObject gameObject, params Vector2[] points)
        {
            this.gameObject = gameObject;
            contacts = points.Select(point => new ContactPoint2D { point = point }).ToArray();
        }

        public GameObject gameObject { get; private set; }

        public ContactPoint2D[] contacts { get; private set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }
}
