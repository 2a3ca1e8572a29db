// Stand-in for Unity's navigation (UnityEngine.AI): a NavMeshAgent that walks a straight line over flat ground to its destination.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    // Heights are not walked or counted: the agent keeps its own height, as on flat ground.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public Vector3 velocity { get; private set; }
        Vector3 target;
        bool hasPath, stopped;

        public Vector3 destination { get { return target; } set { SetDestination(value); } }

        // 0 with no path, as Unity gives.
        public float remainingDistance { get { return hasPath ? Ahead().magnitude : 0f; } }

        public Vector3 desiredVelocity { get { return Moving() ? Ahead().normalized * speed : Vector3.zero; } }

        // A straight line always reaches its end.
        public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }

        public void SetDestination(Vector3 target)
        {
            this.target = target;
            hasPath = true;
        }

        // The agent stays halted, whatever destination it is given (Unity's Stop holds until Resume).
        public void Stop()
        {
            stopped = true;
            velocity = Vector3.zero;
        }

        public void ResetPath()
        {
            hasPath = false;
        }

        Vector3 Ahead()
        {
            Vector3 v = target - transform.position;
            v.y = 0f;
            return v;
        }

        bool Moving()
        {
            return hasPath && !stopped && Ahead().magnitude > stoppingDistance;
        }

        // Steps speed * dt toward the destination, facing the way it goes, until within stoppingDistance.
        internal override void EngineUpdate(float dt)
        {
            velocity = Vector3.zero;
            if (!Moving() || dt <= 0f)
                return;
            Vector3 ahead = Ahead(), from = transform.position;
            if (speed * dt >= ahead.magnitude)
                transform.position = new Vector3(target.x, from.y, target.z);
            else
                transform.position = from + ahead.normalized * (speed * dt);
            transform.rotation = Quaternion.LookRotation(ahead);
            velocity = (transform.position - from) * (1f / dt);
        }
    }
}
