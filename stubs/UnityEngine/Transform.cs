// Stands in for Unity: Transform and RectTransform (hierarchy, sibling order, positions, rect layout values).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Parent, ordered children and position of a game object. Rotation is not kept.</summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform parentRef;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPositionValue;
		internal Vector3 localScaleValue = Vector3.one;

		internal Transform()
		{
		}

		public Transform parent
		{
			get { return parentRef; }
			set { SetParent(value); }
		}

		/// <summary>Moves under a new parent as its last child, keeping the world position.</summary>
		public void SetParent(Transform newParent)
		{
			Vector3 world = position;
			SetParentKeepLocal(newParent);
			position = world;
		}

		internal void SetParentKeepLocal(Transform newParent)
		{
			if (ReferenceEquals(newParent, parentRef))
				return;
			GameObject go = gameObject;
			bool wasActive = go.activeInHierarchy;
			if (parentRef != null)
				parentRef.children.Remove(this);
			parentRef = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			Engine.ActiveChanged(go, wasActive);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>The direct child of that name (active or not), else null.</summary>
		public Transform Find(string name)
		{
			foreach (Transform t in children)
				if (t.name == name)
					return t;
			return null;
		}

		public void DetachChildren()
		{
			foreach (Transform t in children.ToArray())
				t.SetParent(null);
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(children).GetEnumerator();
		}

		public int GetSiblingIndex()
		{
			return parentRef == null ? 0 : parentRef.children.IndexOf(this);
		}

		public void SetSiblingIndex(int index)
		{
			// A root keeps its place and nothing is reordered, whereas Unity would move it among
			// the scene's root objects; GetSiblingIndex gives 0 for every root.
			if (parentRef == null)
				return;
			List<Transform> list = parentRef.children;
			list.Remove(this);
			if (index < 0)
				index = 0;
			if (index > list.Count)
				index = list.Count;
			list.Insert(index, this);
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(int.MaxValue);
		}

		public virtual Vector3 localPosition
		{
			get { return localPositionValue; }
			set { localPositionValue = value; }
		}

		public Vector3 localScale
		{
			get { return localScaleValue; }
			set { localScaleValue = value; }
		}

		internal Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScaleValue;
				if (parentRef != null)
				{
					Vector3 p = parentRef.lossyScale;
					s = new Vector3(s.x * p.x, s.y * p.y, s.z * p.z);
				}
				return s;
			}
		}

		/// <summary>World position: the parents' positions and scales applied to localPosition.</summary>
		public Vector3 position
		{
			get
			{
				if (parentRef == null)
					return localPosition;
				Vector3 s = parentRef.lossyScale;
				Vector3 l = localPosition;
				return parentRef.position + new Vector3(l.x * s.x, l.y * s.y, l.z * s.z);
			}
			set
			{
				if (parentRef == null)
				{
					localPosition = value;
					return;
				}
				Vector3 s = parentRef.lossyScale;
				Vector3 d = value - parentRef.position;
				localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
			}
		}

		private static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}
	}

	/// <summary>
	/// A transform with a rectangle in its parent's rectangle (every game object of the stand-in has one).
	/// A root's parent rectangle is the screen.
	/// </summary>
	public sealed class RectTransform : Transform
	{
		internal Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
		internal Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
		internal Vector2 pivotValue = new Vector2(0.5f, 0.5f);
		internal Vector2 sizeDeltaValue = new Vector2(100f, 100f);
		internal Vector2 anchoredPositionValue;
		internal float localZ;

		internal RectTransform()
		{
		}

		public Vector2 anchorMin { get { return anchorMinValue; } set { anchorMinValue = value; } }

		public Vector2 anchorMax { get { return anchorMaxValue; } set { anchorMaxValue = value; } }

		public Vector2 pivot { get { return pivotValue; } set { pivotValue = value; } }

		public Vector2 sizeDelta { get { return sizeDeltaValue; } set { sizeDeltaValue = value; } }

		public Vector2 anchoredPosition { get { return anchoredPositionValue; } set { anchoredPositionValue = value; } }

		public Vector2 offsetMin
		{
			get { return anchoredPositionValue - Scale(sizeDeltaValue, pivotValue); }
			set
			{
				Vector2 offset = value - offsetMin;
				sizeDeltaValue = sizeDeltaValue - offset;
				anchoredPositionValue = anchoredPositionValue + Scale(offset, Vector2.one - pivotValue);
			}
		}

		public Vector2 offsetMax
		{
			get { return anchoredPositionValue + Scale(sizeDeltaValue, Vector2.one - pivotValue); }
			set
			{
				Vector2 offset = value - offsetMax;
				sizeDeltaValue = sizeDeltaValue + offset;
				anchoredPositionValue = anchoredPositionValue + Scale(offset, pivotValue);
			}
		}

		private Rect ParentRect()
		{
			RectTransform p = parentRef as RectTransform;
			return p == null ? new Rect(0f, 0f, Screen.width, Screen.height) : p.rect;
		}

		/// <summary>Local rectangle: sizeDelta plus the anchors' share of the parent's size, placed by the pivot.</summary>
		public Rect rect
		{
			get
			{
				Rect pr = ParentRect();
				float w = sizeDeltaValue.x + (anchorMaxValue.x - anchorMinValue.x) * pr.width;
				float h = sizeDeltaValue.y + (anchorMaxValue.y - anchorMinValue.y) * pr.height;
				return new Rect(-pivotValue.x * w, -pivotValue.y * h, w, h);
			}
		}

		private Vector2 AnchorReference()
		{
			Rect pr = ParentRect();
			Vector2 lo = new Vector2(pr.x + anchorMinValue.x * pr.width, pr.y + anchorMinValue.y * pr.height);
			Vector2 hi = new Vector2(pr.x + anchorMaxValue.x * pr.width, pr.y + anchorMaxValue.y * pr.height);
			return new Vector2(lo.x + (hi.x - lo.x) * pivotValue.x, lo.y + (hi.y - lo.y) * pivotValue.y);
		}

		/// <summary>Follows anchoredPosition: the anchor reference point in the parent's rectangle plus it.</summary>
		public override Vector3 localPosition
		{
			get
			{
				if (parentRef == null)
					return new Vector3(anchoredPositionValue.x, anchoredPositionValue.y, localZ);
				Vector2 r = AnchorReference();
				return new Vector3(r.x + anchoredPositionValue.x, r.y + anchoredPositionValue.y, localZ);
			}
			set
			{
				Vector2 r = parentRef == null ? Vector2.zero : AnchorReference();
				anchoredPositionValue = new Vector2(value.x - r.x, value.y - r.y);
				localZ = value.z;
			}
		}

		/// <summary>Fills the four corners in world space, counter-clockwise from bottom left.</summary>
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			Rect r = rect;
			Vector3 s = lossyScale;
			Vector3 p = position;
			float x0 = p.x + r.x * s.x, y0 = p.y + r.y * s.y;
			float x1 = p.x + (r.x + r.width) * s.x, y1 = p.y + (r.y + r.height) * s.y;
			fourCornersArray[0] = new Vector3(x0, y0, p.z);
			fourCornersArray[1] = new Vector3(x0, y1, p.z);
			fourCornersArray[2] = new Vector3(x1, y1, p.z);
			fourCornersArray[3] = new Vector3(x1, y0, p.z);
		}

		private static Vector2 Scale(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x * b.x, a.y * b.y);
		}
	}
}
