// Stand-in for UnityEngine.Resources, TextAsset, Texture and Texture2D (engine API, not the engine):
// text files under the program's Resources folder, prefabs the host registers, blank textures.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public partial class TextAsset : Object
	{
		public readonly string text;

		public TextAsset(string text)
		{
			this.text = text;
		}

		public override string ToString()
		{
			return text;
		}
	}

	public partial class Texture : Object
	{
		public int width = 64;
		public int height = 64;
	}

	/// A texture with real pixels where the host gives them (colour maps the scripts read), blank otherwise.
	public partial class Texture2D : Texture
	{
		Color[] m_Pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			m_Pixels = new Color[width * height];
		}

		public Color GetPixel(int x, int y)
		{
			x = Mathf.Clamp(x, 0, width - 1);
			y = Mathf.Clamp(y, 0, height - 1);
			return m_Pixels[y * width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
			{
				m_Pixels[y * width + x] = color;
			}
		}

		public void Apply()
		{
		}
	}

	public static partial class Resources
	{
		/// The folder of the data files; a setting (UNITY_RESOURCES), else "Resources" beside the program.
		public static string Root = Environment.GetEnvironmentVariable("UNITY_RESOURCES") ?? Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Func<Object>> s_Registered = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
		static readonly string[] s_TextExtensions = { ".xml", ".txt", ".bytes", ".json", ".csv" };

		/// The host registers what a project's Resources folder would hold beside the text files: prefabs, textures.
		public static void Register(string path, Func<Object> build)
		{
			s_Registered[path] = build;
			s_Loaded.Remove(path);
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type type)
		{
			if (s_Loaded.TryGetValue(path, out Object cached) && cached && type.IsInstanceOfType(cached))
			{
				return cached;
			}
			Object result = null;
			if (s_Registered.TryGetValue(path, out Func<Object> build))
			{
				using (PlayerLoop.BeginPrefab())
				{
					result = build();
				}
			}
			else if (typeof(Texture).IsAssignableFrom(type))
			{
				result = new Texture2D(64, 64) { name = Path.GetFileName(path) };
			}
			else
			{
				foreach (string ext in s_TextExtensions)
				{
					string file = Path.Combine(Root, path + ext);
					if (File.Exists(file))
					{
						result = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
						break;
					}
				}
			}
			if (result != null && !type.IsInstanceOfType(result))
			{
				result = null;
			}
			if (result != null)
			{
				s_Loaded[path] = result;
			}
			return result;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { isDone = true };
		}

		internal static void Reset()
		{
			s_Registered.Clear();
			s_Loaded.Clear();
		}
	}
}
