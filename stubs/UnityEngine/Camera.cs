// Stand-in for UnityEngine.Camera: Camera.main is the enabled camera tagged MainCamera.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

		public static Camera main
		{
			get
			{
				foreach (var camera in FindObjectsOfType<Camera>())
					if (camera.enabled && camera.CompareTag("MainCamera")) return camera;
				return null;
			}
		}
	}

}
