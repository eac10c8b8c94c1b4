// A stand-in for the Unity engine's Transform: a position, rotation and scale relative to a parent.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // Only the world position is kept; localRotation and localScale stay as they were,
                // while Unity also adjusts rotation and scale.
                Vector3 world = position;
                if (parentTransform) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value) value.children.Add(this);
                position = world;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get { return parent ? parent.TransformPoint(localPosition) : localPosition; }
            set { localPosition = parent ? parent.InverseTransformPoint(value) : value; }
        }

        /// <summary>
        /// In this stub, rotation and eulerAngles can be read but not assigned; in Unity, both can
        /// be set.
        /// </summary>
        public Quaternion rotation => parent ? parent.rotation * localRotation : localRotation;
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 lossyScale => parent ? Vector3.Scale(parent.lossyScale, localScale) : localScale;

        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);

        public Vector3 TransformPoint(Vector3 point)
        {
            point = localRotation * Vector3.Scale(localScale, point) + localPosition;
            return parent ? parent.TransformPoint(point) : point;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (parent) point = parent.InverseTransformPoint(point);
            point = Quaternion.Inverse(localRotation) * (point - localPosition);
            return new Vector3(point.x / localScale.x, point.y / localScale.y, point.z / localScale.z);
        }
    }
}
