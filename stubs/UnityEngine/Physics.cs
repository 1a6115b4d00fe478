// Stand-in for the engine's physics: each collider is a box around its object's position, rays find
// the nearest box, and boxes that start to overlap in a fixed step send OnTriggerEnter.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>
        /// Boxes stay aligned with the world axes whatever the object's rotation; Unity turns a box
        /// collider with its transform.
        /// </summary>
        internal float[] min()
        {
            return new float[] { transform.position.x - size.x / 2, transform.position.y - size.y / 2, transform.position.z - size.z / 2 };
        }

        internal float[] max()
        {
            return new float[] { transform.position.x + size.x / 2, transform.position.y + size.y / 2, transform.position.z + size.z / 2 };
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void MovePosition(Vector3 position)
        {
            this.position = position;
        }

        public void AddForce(Vector3 force)
        {
            // The force is added to the velocity as it is; Unity's default force mode divides it
            // by the mass and scales it by the fixed step.
            velocity += force;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public static class Physics
    {
        private static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, distance);
        }

        /// <summary>
        /// The nearest box that the ray enters within the distance; a box that holds the start is
        /// skipped.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
        {
            hit = new RaycastHit();
            float nearest = distance;
            float[] start = { origin.x, origin.y, origin.z };
            float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
            float[] step = { direction.x / length, direction.y / length, direction.z / length };
            foreach (Collider box in (Collider[])Object.FindObjectsOfType(typeof(Collider)))
            {
                float[] min = box.min(), max = box.max();
                float enter = 0, exit = nearest;
                bool inside = true;
                for (int axis = 0; axis < 3; axis++)
                {
                    inside &= start[axis] >= min[axis] && start[axis] <= max[axis];
                    if (step[axis] == 0)
                    {
                        if (start[axis] < min[axis] || start[axis] > max[axis])
                        {
                            exit = -1;
                        }
                        continue;
                    }
                    float near = (min[axis] - start[axis]) / step[axis], far = (max[axis] - start[axis]) / step[axis];
                    enter = Math.Max(enter, Math.Min(near, far));
                    exit = Math.Min(exit, Math.Max(near, far));
                }
                if (!inside && enter <= exit)
                {
                    nearest = enter;
                    hit.collider = box;
                }
            }
            return hit.collider != null;
        }

        // One fixed step: bodies move by their velocity, then boxes that start to overlap are told.
        internal static void step()
        {
            foreach (Rigidbody body in (Rigidbody[])Object.FindObjectsOfType(typeof(Rigidbody)))
            {
                body.position += body.velocity * Time.fixedDeltaTime;
            }
            Collider[] boxes = (Collider[])Object.FindObjectsOfType(typeof(Collider));
            HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    float[] minA = boxes[i].min(), maxA = boxes[i].max(), minB = boxes[j].min(), maxB = boxes[j].max();
                    if (minA[0] < maxB[0] && minB[0] < maxA[0] && minA[1] < maxB[1] && minB[1] < maxA[1] && minA[2] < maxB[2] && minB[2] < maxA[2])
                    {
                        now.Add(Tuple.Create(boxes[i], boxes[j]));
                    }
                }
            }
            // Every newly overlapping pair gets OnTriggerEnter, with or without a Rigidbody, and
            // there is no OnTriggerExit or OnCollisionEnter. Unity sends trigger messages only
            // when a collider is marked as a trigger and a Rigidbody is involved.
            foreach (Tuple<Collider, Collider> pair in now)
            {
                if (!touching.Contains(pair))
                {
                    enter(pair.Item1, pair.Item2);
                    enter(pair.Item2, pair.Item1);
                }
            }
            touching = now;
        }

        private static void enter(Collider box, Collider other)
        {
            foreach (Component component in box.gameObject.components.ToArray())
            {
                if (component is MonoBehaviour)
                {
                    Application.send((MonoBehaviour)component, "OnTriggerEnter", other);
                }
            }
        }
    }
}
