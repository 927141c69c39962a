// Stand-in for the Unity engine (not the engine): world position, rotation and scale, and the
// hierarchy. Children do not follow their parent.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Transform parent => parentValue;
        public Vector3 forward => rotation.Rotate(new Vector3(0, 0, 1));

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        /// <summary>
        /// relativeTo is ignored, so the move is always along the object's own axes, which Unity
        /// does only for Space.Self.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo) => position = position + rotation.Rotate(translation);
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = Quaternion.Mul(rotation, Quaternion.Euler(xAngle, yAngle, zAngle));
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition + -position);

        public void SetParent(Transform newParent)
        {
            parentValue?.children.Remove(this);
            parentValue = newParent;
            newParent?.children.Add(this);
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
