// Stand-in for Unity's Camera and Screen: perspective and orthographic projections between the
// world, the viewport (0..1) and the screen (960x640). Nothing is drawn.
using System;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;

		/// <summary>
		/// The active camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.FindAll<Camera>())
				{
					if (c.tag == "MainCamera" && c.enabled)
					{
						return c;
					}
				}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// Half the view's height at a distance; the orthographic size does not change with it.
		/// </summary>
		float HalfHeight(float distance)
		{
			return orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
		}

		/// <summary>
		/// z is the distance in front of the camera.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 viewport)
		{
			float halfHeight = HalfHeight(viewport.z);
			Vector3 local = new Vector3((viewport.x - 0.5f) * 2f * halfHeight * aspect, (viewport.y - 0.5f) * 2f * halfHeight, viewport.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 world)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float halfHeight = HalfHeight(local.z);
			if (halfHeight == 0f)
			{
				return new Vector3(0.5f, 0.5f, local.z);
			}
			return new Vector3(local.x / (2f * halfHeight * aspect) + 0.5f, local.y / (2f * halfHeight) + 0.5f, local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 v = WorldToViewportPoint(world);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Ray ScreenPointToRay(Vector3 screen)
		{
			Vector3 viewport = new Vector3(screen.x / Screen.width, screen.y / Screen.height, nearClipPlane);
			Vector3 origin = ViewportToWorldPoint(viewport);
			if (orthographic)
			{
				return new Ray(origin, transform.forward);
			}
			return new Ray(transform.position, origin - transform.position);
		}
	}
}
