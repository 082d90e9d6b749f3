// Stand-in for Unity's cameras and renderers, written for running SuperGrav outside Unity; not Unity's code.
// Nothing is drawn; cameras do the orthographic arithmetic.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		float fixedAspect = -1f;

		// The first active and enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (Camera c in Host.cameras)
					if (!c.destroyed && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
		}

		public int pixelWidth { get { return (int)Math.Round(pixelRect.width); } }
		public int pixelHeight { get { return (int)Math.Round(pixelRect.height); } }

		public float aspect
		{
			get { return fixedAspect > 0f ? fixedAspect : pixelHeight > 0 ? pixelRect.width / pixelRect.height : 1f; }
			set { fixedAspect = value; }
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 v = ScreenToViewportPoint(position);
			Vector3 local = new Vector3((v.x * 2f - 1f) * orthographicSize * aspect, (v.y * 2f - 1f) * orthographicSize, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Rect p = pixelRect;
			float vx = local.x / (orthographicSize * aspect) * 0.5f + 0.5f;
			float vy = local.y / orthographicSize * 0.5f + 0.5f;
			return new Vector3(p.x + vx * p.width, p.y + vy * p.height, local.z);
		}
	}

	public class Renderer : Component
	{
		Material mat;

		public bool enabled = true;

		public Material material
		{
			get { if (mat == null) mat = new Material(); return mat; }
			set { mat = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		public Vector2 mainTextureScale = new Vector2(1f, 1f);
		public Vector2 mainTextureOffset;

		public Material() { }

		public Material(Material source)
		{
			objectName = source.objectName;
			mainTextureScale = source.mainTextureScale;
			mainTextureOffset = source.mainTextureOffset;
		}
	}

	public static class LayerMask
	{
		internal static readonly string[] names = new string[32];

		static LayerMask()
		{
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
		}

		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}
}
