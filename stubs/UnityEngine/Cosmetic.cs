// Stands in for Unity: cameras, canvases, particles, meshes, colliders and renderers. Cosmetic: they hold values and draw nothing.
namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public enum ParticleSystemShapeType { Box, Circle, CircleEdge, Mesh }

	public enum ParticleSystemMeshShapeType { Edge }

	public enum ParticleSystemScalingMode { Shape }

	/// <summary>World and screen points are the same here.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public float aspect { get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; } }

		public RenderTexture targetTexture { get; set; }

		/// <summary>
		/// Returns the point unchanged, unlike Unity, which maps it through the camera's
		/// projection.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return position;
		}
	}

	public class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }

		public float planeDistance { get; set; } = 100f;

		public bool isRootCanvas
		{
			get
			{
				for (Transform t = transform.parent; t != null; t = t.parent)
					if (t.GetComponent<Canvas>() != null)
						return false;
				return true;
			}
		}
	}

	public class CanvasGroup : Component
	{
		public float alpha { get; set; } = 1f;
	}

	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			return worldPoint;
		}
	}

	public class ParticleSystem : Component
	{
		/// <summary>
		/// Its setters here ignore the value and its getters give fixed values, while Unity's read
		/// and write the particle system's shape.
		/// </summary>
		public struct ShapeModule
		{
			public bool enabled { get { return false; } set { } }

			public ParticleSystemShapeType shapeType { get { return ParticleSystemShapeType.Box; } set { } }

			public ParticleSystemMeshShapeType meshShapeType { get { return ParticleSystemMeshShapeType.Edge; } set { } }

			public Mesh mesh { get { return null; } set { } }

			public float radius { get { return 1f; } set { } }

			public Vector3 scale { get { return Vector3.one; } set { } }
		}

		public bool loop { get; set; }

		public ParticleSystemScalingMode scalingMode { get; set; }

		public ShapeModule shape { get { return new ShapeModule(); } }

		public void Emit(int count)
		{
		}

		public void Play()
		{
		}

		public void Stop()
		{
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	public class Collider : Component
	{
		public Bounds bounds { get; set; }
	}

	public class Renderer : Component
	{
		public Bounds bounds { get; set; }
	}
}
