// Stand-in for the Unity engine: cameras, renderers, meshes, materials and textures, holding their values and drawing nothing.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>
		/// Returns the first active, enabled camera whatever its tag, while Unity's Camera.main
		/// looks only at cameras tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Camera camera in EngineLoop.FindActive(typeof(Camera)))
				{
					if (camera.enabled)
					{
						return camera;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// One world unit is one screen pixel, as under the 2D Toolkit camera, with the camera at the screen's centre.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformPoint(position);
			return new Vector3(local.x + Screen.width * 0.5f, local.y + Screen.height * 0.5f, local.z);
		}

		/// <summary>
		/// This does nothing here, while Unity renders the camera's view.
		/// </summary>
		public void Render()
		{
		}
	}

	public class Renderer : Component
	{
		/// <summary>
		/// Returns the stored material as it is, while Unity's getter gives the renderer its own
		/// copy of a shared material.
		/// </summary>
		public Material material { get; set; }

		public int sortingLayerID { get; set; }

		public int sortingOrder { get; set; }
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];

		public Vector3[] normals { get; private set; } = new Vector3[0];

		public Vector2[] uv { get; set; } = new Vector2[0];

		public Color[] colors { get; set; } = new Color[0];

		public int[] triangles { get; set; } = new int[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			normals = new Vector3[0];
			uv = new Vector2[0];
			colors = new Color[0];
			triangles = new int[0];
		}

		public void RecalculateNormals()
		{
			Vector3[] sums = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				Vector3 a = vertices[triangles[i]];
				Vector3 face = Vector3.Cross(vertices[triangles[i + 1]] - a, vertices[triangles[i + 2]] - a);
				sums[triangles[i]] += face;
				sums[triangles[i + 1]] += face;
				sums[triangles[i + 2]] += face;
			}
			for (int i = 0; i < sums.Length; i++)
			{
				sums[i] = sums[i].normalized;
			}
			normals = sums;
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Always returns a new shader with that name, while Unity returns null when no shader has
		/// it.
		/// </summary>
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		public Material(Shader shader)
		{
			this.shader = shader;
		}

		/// <summary>
		/// Copies only the name and shader, while Unity's copy constructor also copies the
		/// material's properties.
		/// </summary>
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
		}

		public Shader shader { get; set; }
	}

	public class Texture : Object
	{
		public int width { get; set; }

		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}

	#region Curves and gradients

	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];

		public float Evaluate(float time)
		{
			if (keys.Length == 0)
			{
				return 0f;
			}
			if (time <= keys[0].time)
			{
				return keys[0].value;
			}
			for (int i = 1; i < keys.Length; i++)
			{
				Keyframe start = keys[i - 1];
				Keyframe end = keys[i];
				if (time <= end.time)
				{
					float span = end.time - start.time;
					float t = span > 0f ? (time - start.time) / span : 1f;
					float t2 = t * t;
					float t3 = t2 * t;
					return (2f * t3 - 3f * t2 + 1f) * start.value + (t3 - 2f * t2 + t) * span * start.outTangent + (-2f * t3 + 3f * t2) * end.value + (t3 - t2) * span * end.inTangent;
				}
			}
			return keys[keys.Length - 1].value;
		}
	}

	[Serializable]
	public struct GradientColorKey
	{
		public Color color;
		public float time;

		public GradientColorKey(Color color, float time)
		{
			this.color = color;
			this.time = time;
		}
	}

	[Serializable]
	public struct GradientAlphaKey
	{
		public float alpha;
		public float time;

		public GradientAlphaKey(float alpha, float time)
		{
			this.alpha = alpha;
			this.time = time;
		}
	}

	[Serializable]
	public class Gradient
	{
		public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

		public Color Evaluate(float time)
		{
			Color color = Blend(colorKeys, key => key.time, key => key.color, time, Color.Lerp);
			color.a = Blend(alphaKeys, key => key.time, key => key.alpha, time, Mathf.Lerp);
			return color;
		}

		private static TValue Blend<TKey, TValue>(TKey[] keys, Func<TKey, float> timeOf, Func<TKey, TValue> valueOf, float time, Func<TValue, TValue, float, TValue> lerp)
		{
			TKey previous = keys[0];
			foreach (TKey key in keys)
			{
				if (time <= timeOf(key))
				{
					float span = timeOf(key) - timeOf(previous);
					return span > 0f ? lerp(valueOf(previous), valueOf(key), (time - timeOf(previous)) / span) : valueOf(key);
				}
				previous = key;
			}
			return valueOf(previous);
		}
	}

	#endregion
}
