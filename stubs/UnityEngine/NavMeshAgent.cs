// Stand-in for the Unity engine (UnityEngine): NavMeshAgent, walking straight to its destination on flat ground (no obstacles). Not Unity's code.
using System;

namespace UnityEngine
{
    // Distances are horizontal (x, z): the agent keeps its height, as on a flat navmesh.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float acceleration = 8f;
        public float angularSpeed = 120f;
        public float radius = 0.5f;
        public float stoppingDistance;

        Vector3 target, moving;
        bool hasPath, stopped;

        public bool pathPending { get { return false; } }
        public Vector3 velocity { get { return moving; } }

        public Vector3 destination
        {
            get { return hasPath ? target : transform.position; }
            set { SetDestination(value); }
        }

        // The distance left to the destination; 0 with no path.
        public float remainingDistance { get { return hasPath ? Flat(target - transform.position).magnitude : 0f; } }

        // A new destination also resumes a stopped agent (the game relies on it: states Stop() on leave and the next
        // state only sets a destination).
        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasPath = true;
            stopped = false;
            return true;
        }

        public void Stop() { Stop(false); }
        public void Stop(bool stopUpdates)
        {
            stopped = true;
            moving = Vector3.zero;
        }

        public void Resume() { stopped = false; }

        public void ResetPath()
        {
            hasPath = false;
            moving = Vector3.zero;
        }

        internal override void EngineUpdate()
        {
            moving = Vector3.zero;
            if (!hasPath || stopped || speed <= 0f) return;
            Vector3 to = Flat(target - transform.position);
            float left = to.magnitude - stoppingDistance;
            if (left <= 0f || to.magnitude < 1e-4f) return;
            Vector3 dir = to / to.magnitude;
            float step = Math.Min(speed * Time.deltaTime, left);
            if (step <= 0f) return;
            transform.position += dir * step;
            moving = dir * (step / Time.deltaTime);
            transform.rotation = Quaternion.LookRotation(dir, Vector3.up);
        }

        void OnDisable() { moving = Vector3.zero; }

        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }
    }
}
