using UnityEngine;
using UnityEngine.Events;
using UnityEngine.AI;

namespace SWS
{
    /// <summary>
    /// Triggers attached event on trigger and collisions.
    /// </summary>
    public class EventCollisionTrigger: MonoBehaviour
    {
        #region Variables
        /// <summary>
        /// Event to trigger.
        /// </summary>
        public UnityEvent myEvent;

        /// <summary>
        /// Trigger the event via script or collider trigger.
        /// </summary>
        public bool onTrigger = true;

        /// <summary>
        /// Trigger the event via script or collider collision.
        /// </summary>
        public bool onCollision = true;
        #endregion

        #region CollisionMethods

        void OnTriggerEnter(Collider other)
        {
            if (!onTrigger)
                return;

            myEvent.Invoke();
        }

        void OnCollisionEnter(Collision other)
        {
            if (!onCollision)
                return;

            myEvent.Invoke();
        }
        #endregion

        #region Demo-Methods

        /// <summary>
        /// Demo explosion method.
        /// </summary>
        public void ApplyForce(int power)
        {
            Vector3 eventPosition = transform.position;
            float explosionRadius = 5.0f;

            // This also catches this object's own collider, within 5 units.
            Collider[] hitColliders = Physics.OverlapSphere(eventPosition, explosionRadius);

            foreach (Collider hit in hitColliders)
            {
                navMove myMove = hit.GetComponent<navMove>();

                if (myMove != null)
                {
                    // Path and agent movement are switched off and the collider made solid so the
                    // explosion force is not overridden.
                    myMove.Stop();
                    hit.GetComponent<NavMeshAgent>().enabled = false;
                    hit.isTrigger = false;
                }

                Rigidbody rb = hit.GetComponent<Rigidbody>();
                // The upward modifier of 100 lifts hit bodies strongly, and power is the force
                // magnitude.
                if (rb != null)
                    rb.AddExplosionForce(power, eventPosition, explosionRadius, 100.0f);
            }
        }
        #endregion
    }
}
