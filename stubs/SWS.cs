// Stand-in for Simple Waypoint System (SWS): splineMove and navMove, the movers along waypoint paths.
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;

namespace SWS
{
    // Moves its transform along the waypoints (straight lines between them), facing the way it goes, at speed units a second.
    public class splineMove : MonoBehaviour
    {
        public Transform[] waypoints;   // the path, given by the host
        public float speed = 5;
        public Tweener tween;
        float resumeIn;                 // seconds left of a timed pause

        public void StartMove()
        {
            if (tween != null) tween.Kill();
            Vector3[] points = new Vector3[waypoints.Length];
            float[] at = new float[points.Length];   // distance along the path to each point
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = waypoints[i].position;
                if (i > 0) at[i] = at[i - 1] + Vector3.Distance(points[i - 1], points[i]);
            }
            float length = at[at.Length - 1];
            tween = new Tweener(transform, length / speed, f =>
            {
                float d = f * length;
                int i = 1;
                while (i < points.Length - 1 && at[i] < d) i++;
                float seg = at[i] - at[i - 1];
                if (seg <= 0) { transform.position = points[i]; return; }
                transform.position = Vector3.Lerp(points[i - 1], points[i], (d - at[i - 1]) / seg);
                transform.rotation = Quaternion.LookRotation(points[i] - points[i - 1]);
            });
            tween.Goto(0);
        }

        // 0 seconds: paused until Resume.
        public void Pause(float seconds = 0f)
        {
            resumeIn = seconds;
            tween.Pause();
        }

        public void Resume()
        {
            resumeIn = 0;
            tween.Play();
        }

        void Update()
        {
            if (resumeIn > 0 && (resumeIn -= Time.deltaTime) <= 0) Resume();
        }
    }

    // Walks its waypoints once, in order, with the NavMeshAgent on its object.
    public class navMove : MonoBehaviour
    {
        public Transform[] waypoints = new Transform[0];   // given by the host
        int next = -1;                                      // waypoint being walked to; -1 when halted

        NavMeshAgent agent { get { return GetComponent<NavMeshAgent>(); } }

        void Start()
        {
            if (waypoints.Length > 0) agent.SetDestination(waypoints[next = 0].position);
        }

        void Update()
        {
            if (next < 0 || agent.remainingDistance > agent.stoppingDistance) return;
            if (++next < waypoints.Length) agent.SetDestination(waypoints[next].position);
            else next = -1;
        }

        public void Stop()
        {
            next = -1;
            agent.Stop();
        }
    }
}
