// Stand-in for the Unity engine's Transform and RectTransform: positions add up along the
// parent chain (no rotation or scale carried to children), which is all the game's scripts read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentValue;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent { get { return parentValue; } }
        public Transform root { get { return parentValue == null ? this : parentValue.root; } }
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.position + localPosition; }
            set { localPosition = parentValue == null ? value : value - parentValue.position; }
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parentValue != null) parentValue.children.Remove(this);
            parentValue = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public void Rotate(float x, float y, float z)
        {
            // Adds the angles to the stored Euler angles, whereas Unity composes the turn as a
            // quaternion about the object's own axes.
            rotation = new Quaternion(rotation.eulerAngles + new Vector3(x, y, z));
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
