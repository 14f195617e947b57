// Stand-in for Unity's 2D physics: bodies that the frame loop moves by their velocity, colliders,
// and the collision data that Engine.Contact hands to the scripts. No collision detection.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        internal bool _asleep;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void MovePosition(Vector2 position)
        {
            this.position = position;
        }

        /// <summary>
        /// Applied as an impulse on a unit mass.
        /// </summary>
        public void AddForce(Vector2 force)
        {
            _asleep = false;
            velocity += force;
        }

        public void Sleep()
        {
            _asleep = true;
            velocity = Vector2.zero;
        }

        public void WakeUp()
        {
            _asleep = false;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class Collision2D
    {
        public Collision2D(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; private set; }
    }
}
