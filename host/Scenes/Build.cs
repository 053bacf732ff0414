// Helpers of the host for building scene objects in code, as the editor would have laid them out.
using System;
using UnityEngine;

namespace Host
{
	public static class Build
	{
		/// The five survivors, as the prefab names spell them.
		public static readonly string[] Characters = { "Robert", "Benjamin", "Sonia", "Thomas", "Stephanie" };

		/// Registers the prefab "Characters/<Name><Level><suffix>" of each survivor at each level 0 to 3,
		/// built from its id ("Robert0").
		public static void CharacterPrefabs(string suffix, Func<string, GameObject> build)
		{
			foreach (string name in Characters)
			{
				for (int level = 0; level < 4; level++)
				{
					string id = name + level;
					Resources.Register("Characters/" + id + suffix, () => build(id));
				}
			}
		}

		public static GameObject Object(string name, Transform parent = null, string tag = null)
		{
			var go = new GameObject(name);
			if (parent != null)
			{
				go.transform.SetParent(parent, false);
			}
			if (tag != null)
			{
				Tags.Define(tag);
				go.tag = tag;
			}
			return go;
		}

		public static T Add<T>(this GameObject go, Action<T> setup = null) where T : Component
		{
			T c = go.AddComponent<T>();
			setup?.Invoke(c);
			return c;
		}

		/// A blank placeholder picture of that name.
		public static Texture2D Texture(string name, int width = 64, int height = 64)
		{
			return new Texture2D(width, height) { name = name };
		}

		public static Texture2D[] Textures(string prefix, int count)
		{
			var list = new Texture2D[count];
			for (int i = 0; i < count; i++)
			{
				list[i] = Texture(prefix + i);
			}
			return list;
		}

		/// A skin with that many custom styles, as the game's skins index them by number.
		public static GUISkin Skin(string name, int customStyles)
		{
			var skin = new GUISkin { name = name, customStyles = new GUIStyle[customStyles] };
			for (int i = 0; i < customStyles; i++)
			{
				skin.customStyles[i] = new GUIStyle { name = name + i, fontSize = 10 + i };
			}
			return skin;
		}

		/// An Animation holding the clips, none playing until a script asks.
		public static Animation Animation(GameObject go, params AnimationClip[] clips)
		{
			return go.Add<Animation>(a =>
			{
				a.playAutomatically = false;
				a.clips = clips;
			});
		}

		/// The "SpriteHourglass" the chrono games show: four looping frames, at x (a fraction of the
		/// screen's width) near the top.
		public static void Hourglass(float x)
		{
			Object("SpriteHourglass").Add<Sprite>(s =>
			{
				s.m_Texture = Texture("hourglass", 256, 64);
				s.m_NbFrames = 4;
				s.m_FPS = 4f;
				s.m_Type = Sprite.PLAY_TYPE.LOOP;
				s.m_PlayOnAwake = true;
				s.m_RectDraw = new Rect(x, 0.06f, 0.04f, 0.1f);
			});
		}

		public static AudioSource Sound(GameObject go, string clip, float length = 1f)
		{
			return go.Add<AudioSource>(a =>
			{
				a.playOnAwake = false;
				a.clip = new AudioClip { name = clip, length = length };
			});
		}
	}
}
