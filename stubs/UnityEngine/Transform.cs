// Stand-in for Unity's Transform: a parent/child tree with position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition = Vector3.zero;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public void SetParent(Transform value) { SetParent(value, true); }

		public void SetParent(Transform value, bool worldPositionStays)
		{
			Vector3 world = position;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) value.children.Add(this);
			// Unlike Unity, whose SetParent with worldPositionStays keeps the world rotation and
			// scale as well as the position, this stub restores only the world position, so
			// localRotation and localScale stay as they were.
			if (worldPositionStays) position = world;
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public Transform GetChild(int index) { return children[index]; }
		public void SetAsLastSibling() { SetParent(parentTransform, false); }
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		/// <summary>A child by name, or a descendant by a path such as "Child/Grandchild".</summary>
		public Transform Find(string childName)
		{
			Transform at = this;
			foreach (string part in childName.Split('/'))
				at = at == null ? null : at.children.Find(c => c.name == part);
			return at;
		}


		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return TransformPointOfParent(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		Vector3 TransformPointOfParent(Vector3 p) { return parentTransform == null ? p : parentTransform.TransformPoint(p); }

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 TransformPoint(Vector3 p) { return TransformPointOfParent(localRotation * Vector3.Scale(localScale, p) + localPosition); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = (parentTransform == null ? p : parentTransform.InverseTransformPoint(p)) - localPosition;
			local = Quaternion.Inverse(localRotation) * local;
			return new Vector3(Div(local.x, localScale.x), Div(local.y, localScale.y), Div(local.z, localScale.z));
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		/// <summary>
		/// Built from lossyScale, which here only multiplies the scales down the chain and ignores
		/// rotation, so under a rotated, unevenly scaled parent this can differ from Unity's
		/// matrix.
		/// </summary>
		public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS(position, rotation, lossyScale); } }
	}
}
