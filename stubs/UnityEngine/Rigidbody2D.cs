// Stand-in for the Unity engine: UnityEngine.Rigidbody2D (its velocity moves its object each fixed step; no gravity or forces).
namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        internal bool moving;
        internal Vector2 target;

        public Vector2 velocity { get; set; }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        /// <summary>Moves the body there at the next fixed step.</summary>
        public void MovePosition(Vector2 position)
        {
            moving = true;
            target = position;
        }

        internal void Step(float dt)
        {
            if (moving) { moving = false; position = target; }
            else if (velocity.x != 0 || velocity.y != 0) position = position + velocity * dt;
        }
    }
}
