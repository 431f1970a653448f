// Stand-in for the Unity engine's Transform: a hierarchy of local poses and the world pose they give.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        public Vector3 localPosition;
        /// <summary>
        /// This is private here, whereas Unity's Transform exposes localRotation as a public
        /// property. Code outside this class reaches it only through rotation, localEulerAngles and
        /// Rotate.
        /// </summary>
        Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform up;
        internal List<Transform> children = new List<Transform>();

        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        /// <summary>Setting it keeps the world pose and appends this as the parent's last child.</summary>
        public Transform parent
        {
            get { return up; }
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                if (up != null) up.children.Remove(this);
                up = value;
                if (up != null) up.children.Add(this);
                position = p;
                rotation = r;
                localScale = up == null ? s : Div(s, up.lossyScale);
            }
        }

        internal void CopyPose(Transform from, Transform parent)
        {
            up = parent;
            if (parent != null) parent.children.Add(this);
            localPosition = parent == null ? from.position : from.localPosition;
            localRotation = parent == null ? from.rotation : from.localRotation;
            localScale = parent == null ? from.lossyScale : from.localScale;
        }

        public Vector3 lossyScale { get { return up == null ? localScale : Vector3.Scale(up.lossyScale, localScale); } }

        public Quaternion rotation
        {
            get { return up == null ? localRotation : up.rotation * localRotation; }
            set { localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value; }
        }

        public Vector3 position
        {
            get { return up == null ? localPosition : up.position + up.rotation * Vector3.Scale(up.lossyScale, localPosition); }
            set { localPosition = up == null ? value : Div(Quaternion.Inverse(up.rotation) * (value - up.position), up.lossyScale); }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value, Vector3.up); } }
        /// <summary>
        /// This is read-only in this stub, while Unity's Transform.right can also be set.
        /// </summary>
        public Vector3 right { get { return rotation * Vector3.right; } }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }

        public void LookAt(Vector3 target) { forward = target - position; }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void Rotate(Vector3 euler) { localRotation = localRotation * Quaternion.Euler(euler); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }
}
