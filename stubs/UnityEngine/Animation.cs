// Stand-in for the engine's legacy animation (engine API, not the engine): clips registered by the
// host with a length and their events; states advance with time, playing ends with the clip, and an
// event calls its function on the object. No curves are sampled.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8,
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4,
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2,
	}

	public enum AnimationBlendMode
	{
		Blend = 0,
		Additive = 1,
	}

	public sealed partial class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public Object objectReferenceParameter;
	}

	public sealed partial class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		public readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public AnimationClip()
		{
		}

		/// A clip of that name and length, with its events as (time, function) pairs.
		public AnimationClip(string name, float length, params (float time, string function)[] events)
		{
			this.name = name;
			this.length = length;
			foreach ((float time, string function) e in events)
			{
				this.events.Add(new AnimationEvent { time = e.time, functionName = e.function });
			}
		}
	}

	public sealed partial class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float time;
		public float speed = 1f;
		public float weight;
		public bool enabled;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		/// The weight lost each second while a cross-fade fades this state out.
		internal float m_FadeOut;

		public float length
		{
			get { return clip.length; }
		}
	}

	public sealed partial class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public AnimationClip[] clips = new AnimationClip[0];
		[NonSerialized] Dictionary<string, AnimationState> m_States;
		[NonSerialized] readonly List<string> m_Queue = new List<string>();

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (m_States == null)
				{
					m_States = new Dictionary<string, AnimationState>();
					foreach (AnimationClip c in clips.Concat(clip == null ? new AnimationClip[0] : new[] { clip }))
					{
						AddClip(c, c.name);
					}
				}
				return m_States;
			}
		}

		void Start()
		{
			if (playAutomatically && clip != null)
			{
				Play(clip.name);
			}
		}

		public void AddClip(AnimationClip c, string newName)
		{
			if (m_States != null || newName != null)
			{
				var states = m_States ?? (m_States = new Dictionary<string, AnimationState>());
				states[newName] = new AnimationState { clip = c, name = newName, wrapMode = c.wrapMode };
			}
		}

		public AnimationState this[string name]
		{
			get { return States.TryGetValue(name, out AnimationState s) ? s : null; }
		}

		public IEnumerator GetEnumerator()
		{
			return States.Values.ToList().GetEnumerator();
		}

		public bool isPlaying
		{
			get { return States.Values.Any(s => s.enabled); }
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			AnimationState queued = this[name + QueuedClone];
			return (s != null && s.enabled) || (queued != null && queued.enabled);
		}

		public bool Play(string name)
		{
			return Play(name, PlayMode.StopSameLayer);
		}

		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = this[name];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState other in States.Values)
			{
				if (other != s && (mode == PlayMode.StopAll || other.layer == s.layer))
				{
					other.enabled = false;
					other.weight = 0f;
				}
			}
			if (!s.enabled)
			{
				s.time = s.speed < 0f ? s.length : 0f;
			}
			s.enabled = true;
			s.weight = 1f;
			s.m_FadeOut = 0f;
			return true;
		}

		public void CrossFade(string name)
		{
			CrossFade(name, 0.3f);
		}

		public void CrossFade(string name, float fadeLength)
		{
			CrossFade(name, fadeLength, PlayMode.StopSameLayer);
		}

		/// The others of the layer (or all) keep playing while their weight fades to 0 over the fade
		/// length; they stop when it ends.
		public void CrossFade(string name, float fadeLength, PlayMode mode)
		{
			var fading = States.Values.Where(o => o.enabled && o.weight > 0f).Select(o => (state: o, weight: o.weight)).ToArray();
			if (Play(name, mode) && fadeLength > 0f)
			{
				foreach ((AnimationState o, float weight) in fading.Where(f => !f.state.enabled))
				{
					o.enabled = true;
					o.weight = weight;
					o.m_FadeOut = weight / fadeLength;
				}
			}
		}

		public AnimationState PlayQueued(string name)
		{
			return PlayQueued(name, QueueMode.CompleteOthers);
		}

		/// The engine plays a queued clip as a copy of its state named "<clip> - Queued Clone".
		const string QueuedClone = " - Queued Clone";

		public AnimationState PlayQueued(string name, QueueMode queue)
		{
			AnimationState s = this[name];
			if (s == null)
			{
				return null;
			}
			string cloneName = name + QueuedClone;
			if (this[cloneName] == null)
			{
				States[cloneName] = new AnimationState { clip = s.clip, name = cloneName, wrapMode = s.wrapMode, layer = s.layer, speed = s.speed, blendMode = s.blendMode };
			}
			if (queue == QueueMode.PlayNow || !isPlaying)
			{
				Play(cloneName);
			}
			else
			{
				m_Queue.Add(cloneName);
			}
			return this[cloneName];
		}

		public void Stop()
		{
			m_Queue.Clear();
			foreach (AnimationState s in States.Values)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		internal static void StepAll()
		{
			foreach (GameObject go in PlayerLoop.LiveObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Animation a in go.m_Components.OfType<Animation>().ToArray())
				{
					if (a.enabled && !a.m_Destroyed)
					{
						a.Step(Time.deltaTime);
					}
				}
			}
		}

		void Step(float dt)
		{
			foreach (AnimationState s in States.Values.Where(s => s.enabled).ToArray())
			{
				float before = s.time;
				s.time += dt * s.speed;
				WrapMode mode = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
				float lo = Math.Min(before, s.time), hi = Math.Max(before, s.time);
				foreach (AnimationEvent e in s.clip.events.ToArray())
				{
					bool crossed = s.speed >= 0f ? (e.time > lo || (before == 0f && e.time == 0f)) && e.time <= hi : e.time >= lo && e.time < hi;
					if (crossed)
					{
						Fire(e);
					}
				}
				// PingPong states wrap back to the start here just as Loop does, unlike Unity,
				// where a PingPong clip turns at each end and plays backward.
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong)
				{
					if (s.length > 0f && (s.time > s.length || s.time < 0f))
					{
						s.time = ((s.time % s.length) + s.length) % s.length;
					}
				}
				else if (s.time >= s.length || s.time < 0f)
				{
					s.time = Mathf.Clamp(s.time, 0f, s.length);
					if (mode != WrapMode.ClampForever)
					{
						s.enabled = false;
					}
				}
				if (s.m_FadeOut > 0f)
				{
					s.weight = Math.Max(0f, s.weight - s.m_FadeOut * dt);
					s.enabled &= s.weight > 0f;
				}
			}
			if (m_Queue.Count > 0 && !isPlaying)
			{
				string next = m_Queue[0];
				m_Queue.RemoveAt(0);
				Play(next);
			}
		}

		void Fire(AnimationEvent e)
		{
			object arg = e.objectReferenceParameter ?? (e.stringParameter != null ? (object)e.stringParameter : null);
			gameObject.SendMessage(e.functionName, arg, SendMessageOptions.RequireReceiver);
		}
	}
}
