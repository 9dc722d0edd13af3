// Stand-in for UnityEngine.Transform: hierarchy, local and world position, rotation by Euler angles,
// scale, directions. World rotation adds the parents' Euler angles, which is exact for turns round one axis.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Vector3 localPos, localEuler, localScl = Vector3.one;
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Vector3 localEulerAngles { get { return localEuler; } set { localEuler = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 lossyScale { get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Vector3 eulerAngles
		{
			get { return parentTransform == null ? localEuler : parentTransform.eulerAngles + localEuler; }
			set { localEuler = parentTransform == null ? value : value - parentTransform.eulerAngles; }
		}

		public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.eulerAngles; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// Only the world position is kept across the change, and local rotation and scale
				// stay as they were, whereas Unity keeps the world rotation and scale too.
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count) throw new InvalidOperationException("Transform child out of bounds");
			return children[index];
		}

		/// <summary>
		/// Matches only a direct child's exact name, whereas Unity's Find also follows paths such
		/// as parent/child.
		/// </summary>
		public Transform Find(string childName) { return children.Find(c => c.name == childName); }
		public Transform FindChild(string childName) { return Find(childName); }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Euler(-eulerAngles) * (point - position);
			Vector3 s = lossyScale;
			return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
		}

		public void Rotate(float x, float y, float z) { localEuler += new Vector3(x, y, z); }
		public void Translate(Vector3 translation) { position += TransformDirection(translation); }
	}
}
