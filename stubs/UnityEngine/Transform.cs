// Stand-in for UnityEngine.Transform and RectTransform: parent and children, local and world
// position and rotation, forward, right, Find and LookAt. It is not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentT; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentT == null ? local : parentT.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (parentT != null) point = parentT.InverseTransformPoint(point);
            Vector3 v = Quaternion.Inverse(localRotation) * (point - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            if (parentT != null) parentT.children.Remove(this);
            parentT = newParent;
            if (newParent != null) newParent.children.Add(this);
            // Only position and rotation are kept here; Unity's SetParent with worldPositionStays
            // also changes localScale so that the world scale stays the same.
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            GameObject.RefreshActive(gameObject);
        }

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found.children.FirstOrDefault(c => c.name == part);
                if (found == null) return null;
            }
            return found;
        }

        public Transform FindChild(string path) { return Find(path); }

        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up); }
    }

    public class RectTransform : Transform
    {
        public Vector3 anchoredPosition3D;
        public Vector2 sizeDelta;
    }
}
