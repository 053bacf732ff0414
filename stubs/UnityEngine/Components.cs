// Stand-in for the engine's built-in components (engine API, not the engine): audio, camera,
// renderers, materials, particles and lights keep their state only; nothing is drawn or heard.
// The camera does the real screen and world maths.
using System;

namespace UnityEngine
{
	public partial class AudioClip : Object
	{
		public float length = 1f;
	}

	public partial class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		[NonSerialized] bool m_Playing;
		[NonSerialized] float m_StartedAt;

		void Awake()
		{
			if (playOnAwake && clip != null)
			{
				Play();
			}
		}

		public bool isPlaying
		{
			get { return m_Playing && (loop || clip == null || Time.time - m_StartedAt < clip.length); }
		}

		public void Play()
		{
			m_Playing = true;
			m_StartedAt = Time.time;
		}

		public void Stop()
		{
			m_Playing = false;
		}

		/// <summary>
		/// Pause is the same as Stop here, so a later Play restarts from zero, while Unity keeps
		/// the playback position for UnPause.
		/// </summary>
		public void Pause()
		{
			m_Playing = false;
		}
	}

	public partial class Shader : Object
	{
	}

	public partial class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;
		public int renderQueue = 2000;
		[NonSerialized] readonly System.Collections.Generic.Dictionary<string, object> m_Properties = new System.Collections.Generic.Dictionary<string, object>();

		public Material()
		{
		}

		/// <summary>
		/// The named properties set through SetTexture are not copied, unlike Unity, whose copy
		/// carries all the material's properties.
		/// </summary>
		public Material(Material source)
		{
			color = source.color;
			shader = source.shader;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
			renderQueue = source.renderQueue;
			name = source.name;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			m_Properties[propertyName] = texture;
			if (propertyName == "_MainTex")
			{
				mainTexture = texture;
			}
		}
	}

	public partial class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = { new Material() };
		[NonSerialized] bool m_Instanced;

		/// Reading the material gives this renderer its own copy, as the engine does.
		public Material material
		{
			get
			{
				if (!m_Instanced)
				{
					sharedMaterials = Array.ConvertAll(sharedMaterials, m => m == null ? null : new Material(m));
					m_Instanced = true;
				}
				return sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
			}
			set
			{
				sharedMaterials = new[] { value };
				m_Instanced = true;
			}
		}

		public Material[] materials
		{
			get
			{
				// Reading material first makes this renderer's own copies.
				_ = material;
				return sharedMaterials;
			}
			set
			{
				sharedMaterials = value;
				m_Instanced = true;
			}
		}
	}

	public partial class MeshRenderer : Renderer
	{
	}

	public static partial class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	/// A camera: its field of view, clipping and the real projection maths between world, viewport and screen.
	public partial class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled)
					{
						return c;
					}
				}
				return null;
			}
		}

		public static Camera mainCamera
		{
			get { return main; }
		}

		public float aspect
		{
			get { return pixelWidth / pixelHeight; }
		}

		public float pixelWidth
		{
			get { return Screen.width * rect.width; }
		}

		public float pixelHeight
		{
			get { return Screen.height * rect.height; }
		}

		/// World to camera space, with the camera looking down its forward axis (negative z in camera space).
		public Matrix4x4 worldToCameraMatrix
		{
			get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * transform.worldToLocalMatrix; }
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 cam = worldToCameraMatrix.MultiplyPoint3x4(position);
			float depth = -cam.z;
			float halfHeight = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
			if (halfHeight == 0f)
			{
				return new Vector3(0.5f, 0.5f, depth);
			}
			return new Vector3(cam.x / (halfHeight * aspect) * 0.5f + 0.5f, cam.y / halfHeight * 0.5f + 0.5f, depth);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * pixelWidth + rect.x * Screen.width, v.y * pixelHeight + rect.y * Screen.height, v.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float z = position.z;
			Vector3 ndc = new Vector3(position.x * 2f - 1f, position.y * 2f - 1f, 0f);
			Vector3 cam;
			if (orthographic)
			{
				cam = new Vector3(ndc.x * orthographicSize * aspect, ndc.y * orthographicSize, -z);
			}
			else
			{
				float halfHeight = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
				cam = new Vector3(ndc.x * halfHeight * aspect, ndc.y * halfHeight, -z);
			}
			return worldToCameraMatrix.inverse.MultiplyPoint3x4(cam);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3((position.x - rect.x * Screen.width) / pixelWidth, (position.y - rect.y * Screen.height) / pixelHeight, position.z);
		}
	}

	public partial class ParticleEmitter : Component
	{
		public bool emit = true;
		public bool enabled = true;

		/// <summary>
		/// Empty body: nothing is emitted, unlike Unity.
		/// </summary>
		public void Emit()
		{
		}
	}

	public partial class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		public float duration = 1f;
		public float startSize = 1f;
		[NonSerialized] bool m_Playing;
		[NonSerialized] bool m_Woken;

		public bool isPlaying
		{
			get
			{
				if (!m_Woken)
				{
					m_Woken = true;
					m_Playing = playOnAwake;
				}
				return m_Playing;
			}
		}

		public void Play()
		{
			m_Woken = true;
			m_Playing = true;
			foreach (Transform child in transform)
			{
				// Recursion stops at a child that has no ParticleSystem, so systems below it are
				// skipped, while Unity's Play with children reaches every descendant system.
				child.GetComponent<ParticleSystem>()?.Play();
			}
		}

		public void Play(bool withChildren)
		{
			m_Woken = true;
			m_Playing = true;
			if (withChildren)
			{
				Play();
			}
		}

		public void Stop()
		{
			m_Woken = true;
			m_Playing = false;
			foreach (Transform child in transform)
			{
				child.GetComponent<ParticleSystem>()?.Stop();
			}
		}

		public void Pause()
		{
			// Children are not paused, while Unity's Pause() pauses child systems by default.
			m_Woken = true;
			m_Playing = false;
		}
	}
}
