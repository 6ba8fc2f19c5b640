// Stand-in for Unity's engine (UnityEngine): Camera with one orthographic projection for all cameras. Not the real engine.
namespace UnityEngine
{
	// The view is orthographicSize world units from the centre to the top edge, Screen.width x
	// Screen.height pixels; screen z is the distance along the camera's forward axis.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main {
			get {
				foreach (var cam in Engine.Components<Camera>())
					if (cam.enabledField && cam.go.tag == "MainCamera" && cam.go.activeInHierarchy) return cam;
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var t = transform;
			var d = position - t.position;
			float x = Vector3.Dot(d, t.right), y = Vector3.Dot(d, t.up), z = Vector3.Dot(d, t.forward);
			return new Vector3((x / HalfWidth + 1) * 0.5f * Screen.width, (y / orthographicSize + 1) * 0.5f * Screen.height, z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			var t = transform;
			float x = (position.x / Screen.width * 2 - 1) * HalfWidth, y = (position.y / Screen.height * 2 - 1) * orthographicSize;
			return t.position + t.right * x + t.up * y + t.forward * position.z;
		}

		// From the point on the camera plane, along the camera's forward axis.
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), transform.forward);
		}
	}
}
