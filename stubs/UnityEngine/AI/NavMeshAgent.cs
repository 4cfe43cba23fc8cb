// Stand-in for Unity's NavMeshAgent: no navigation mesh; it walks its transform straight to the
// destination at its speed. Written from how src/ and the player call it.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool updateRotation = true;
        Vector3 destination;
        bool hasDestination;

        /// <summary>Zero once arrived.</summary>
        public Vector3 velocity { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            return true;
        }

        void Update()
        {
            Vector3 toGo = destination - transform.position;
            float step = speed * Time.deltaTime;
            if (!hasDestination || toGo.magnitude <= step)
            {
                if (hasDestination) transform.position = destination;
                velocity = Vector3.zero;
                return;
            }
            Vector3 direction = toGo.normalized;
            velocity = direction * speed;
            transform.position = transform.position + direction * step;
            if (updateRotation) transform.rotation = Quaternion.LookRotation(direction);
        }
    }
}
