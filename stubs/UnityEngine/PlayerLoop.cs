// Part of the engine stand-in (its own class, not an engine API): the live objects, the frame loop
// (Awake, OnEnable, Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, OnGUI per GUI
// event, deferred destruction) and the scenes the host registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static partial class PlayerLoop
	{
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<(Object obj, float time)> s_ToDestroy = new List<(Object, float)>();
		static readonly List<Invocation> s_Invokes = new List<Invocation>();
		static readonly List<Routine> s_Routines = new List<Routine>();
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static readonly List<string> s_SceneOrder = new List<string>();
		static readonly List<(string name, bool additive, AsyncOperation op)> s_PendingLoads = new List<(string, bool, AsyncOperation)>();
		static List<Component> s_Building;
		static int s_PrefabDepth;
		static float s_FixedTime;

		/// Called after each frame, with the frame's GUI recorded.
		public static event Action FrameEnded;

		sealed class Invocation
		{
			public MonoBehaviour Target;
			public string Method;
			public float Time;
			public float Repeat;
		}

		sealed class Routine
		{
			public MonoBehaviour Owner;
			public string Name;
			public Stack<IEnumerator> Stack = new Stack<IEnumerator>();
			public object Wait;
			public Coroutine Handle;
		}

		// ---- objects ----

		internal static bool Register(GameObject go)
		{
			if (s_PrefabDepth > 0)
			{
				return false;
			}
			s_Objects.Add(go);
			return true;
		}

		public static IEnumerable<GameObject> LiveObjects()
		{
			return s_Objects.Where(g => !g.m_Destroyed).ToArray();
		}

		/// Objects made inside a build get their Awake once the build is over, as a scene's do.
		public static IDisposable BeginBuild()
		{
			bool outer = s_Building == null;
			if (outer)
			{
				s_Building = new List<Component>();
			}
			return new Scope(() =>
			{
				if (outer)
				{
					List<Component> built = s_Building;
					s_Building = null;
					foreach (Component c in built)
					{
						Wake(c);
					}
				}
			});
		}

		/// Objects made inside a prefab build are templates: not in the scene, never awake.
		public static IDisposable BeginPrefab()
		{
			s_PrefabDepth++;
			return new Scope(() => s_PrefabDepth--);
		}

		sealed class Scope : IDisposable
		{
			readonly Action m_End;

			public Scope(Action end)
			{
				m_End = end;
			}

			public void Dispose()
			{
				m_End();
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (!c.gameObject.m_Live)
			{
				return;
			}
			if (s_Building != null)
			{
				s_Building.Add(c);
			}
			else
			{
				Wake(c);
			}
		}

		static void Wake(Component c)
		{
			if (c is Behaviour b && !b.m_Destroyed && b.gameObject.activeInHierarchy)
			{
				if (!b.m_Awoken)
				{
					b.m_Awoken = true;
					Messages.Run(b, "Awake");
				}
				if (b.enabled && !b.m_OnEnableCalled && b.gameObject.activeInHierarchy)
				{
					b.m_OnEnableCalled = true;
					Messages.Run(b, "OnEnable");
				}
			}
		}

		internal static HashSet<Behaviour> ActiveBehaviours(GameObject root)
		{
			return new HashSet<Behaviour>(root.transform.SelfAndDescendants()
				.SelectMany(t => t.gameObject.m_Components.OfType<Behaviour>()).Where(b => b.isActiveAndEnabled));
		}

		internal static void ActivationChanged(GameObject root, HashSet<Behaviour> before)
		{
			if (!root.m_Live)
			{
				return;
			}
			foreach (Transform t in root.transform.SelfAndDescendants())
			{
				foreach (Behaviour b in t.gameObject.m_Components.OfType<Behaviour>().ToArray())
				{
					bool now = b.isActiveAndEnabled;
					if (before.Contains(b) && !now)
					{
						b.m_OnEnableCalled = false;
						Messages.Run(b, "OnDisable");
						if (b is MonoBehaviour mb && !b.gameObject.activeInHierarchy)
						{
							StopCoroutines(mb, null);
						}
					}
					else if (!before.Contains(b) && t.gameObject.activeInHierarchy)
					{
						if (s_Building != null)
						{
							s_Building.Add(b);
						}
						else
						{
							Wake(b);
						}
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.gameObject.m_Live || !b.gameObject.activeInHierarchy)
			{
				return;
			}
			if (b.enabled)
			{
				Wake(b);
			}
			else if (b.m_OnEnableCalled)
			{
				b.m_OnEnableCalled = false;
				Messages.Run(b, "OnDisable");
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			s_ToDestroy.Add((obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
			{
				return;
			}
			if (obj is GameObject go)
			{
				foreach (Transform t in go.transform.SelfAndDescendants().Reverse().ToArray())
				{
					GameObject g = t.gameObject;
					foreach (Component c in g.m_Components.ToArray())
					{
						DestroyComponent(c);
					}
					g.m_Destroyed = true;
					s_Objects.Remove(g);
				}
				go.transform.Detach();
			}
			else if (obj is Component c)
			{
				// Destroying a Transform here destroys its whole game object, while Unity refuses
				// to destroy a Transform and logs an error instead.
				if (c is Transform)
				{
					DestroyNow(c.gameObject);
					return;
				}
				DestroyComponent(c);
				c.gameObject.m_Components.Remove(c);
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c is Behaviour b && b.m_OnEnableCalled)
			{
				b.m_OnEnableCalled = false;
				Messages.Run(b, "OnDisable");
			}
			if (c is Behaviour awake && awake.m_Awoken)
			{
				Messages.Run(c, "OnDestroy");
			}
			c.m_Destroyed = true;
			s_Invokes.RemoveAll(i => i.Target == c);
			s_Routines.RemoveAll(r => r.Owner == c);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var r = new Routine { Owner = owner, Name = name, Handle = new Coroutine() };
			r.Stack.Push(routine);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				r.Handle.m_Done = true;
				return r.Handle;
			}
			// The routine runs at once up to its first yield.
			if (Step(r))
			{
				s_Routines.Add(r);
			}
			return r.Handle;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Routine r in s_Routines.Where(r => r.Owner == owner && (name == null || r.Name == name)).ToArray())
			{
				r.Handle.m_Done = true;
				s_Routines.Remove(r);
			}
		}

		/// Advances the routine until it waits; false once it has ended.
		static bool Step(Routine r)
		{
			while (r.Stack.Count > 0)
			{
				IEnumerator top = r.Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
					r.Stack.Clear();
					break;
				}
				if (!more)
				{
					r.Stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					r.Stack.Push(nested);
					continue;
				}
				r.Wait = y is WaitForSeconds w ? (object)(Time.time + w.m_Seconds) : y;
				return true;
			}
			r.Handle.m_Done = true;
			return false;
		}

		static bool Ready(object wait)
		{
			switch (wait)
			{
				case float until:
					return Time.time >= until - 1e-5f;
				case Coroutine c:
					return c.m_Done;
				case AsyncOperation op:
					return op.isDone;
				// Any other yielded value, such as null or a WaitForFixedUpdate, counts as ready
				// and so resumes after this frame's Update; Unity resumes a WaitForFixedUpdate
				// after the fixed step's physics instead.
				default:
					return true;
			}
		}

		// ---- scenes ----

		public static void RegisterScene(string name, Action build)
		{
			if (!s_Scenes.ContainsKey(name))
			{
				s_SceneOrder.Add(name);
			}
			s_Scenes[name] = build;
		}

		public static bool HasScene(string name)
		{
			return s_Scenes.ContainsKey(name);
		}

		internal static int SceneIndex(string name)
		{
			return s_SceneOrder.IndexOf(name);
		}

		internal static AsyncOperation RequestLoad(string name, bool additive)
		{
			if (name == null || !s_Scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			var op = new AsyncOperation();
			s_PendingLoads.Add((name, additive, op));
			return op;
		}

		/// Loads a scene at once, as the engine does for the first scene.
		public static void LoadNow(string name, bool additive = false)
		{
			if (!s_Scenes.ContainsKey(name))
			{
				throw new ArgumentException("No scene " + name);
			}
			if (!additive)
			{
				foreach (GameObject go in s_Objects.Where(g => g.transform.parent == null && !g.m_KeepOnLoad).ToArray())
				{
					DestroyNow(go);
				}
				s_Invokes.RemoveAll(i => i.Target.m_Destroyed);
				Application.loadedLevelName = name;
				Application.loadedLevel = SceneIndex(name);
			}
			Debug.Log("[scene] " + (additive ? "additive " : "") + name);
			using (BeginBuild())
			{
				s_Scenes[name]();
			}
			if (!additive)
			{
				foreach (GameObject go in LiveObjects().ToArray())
				{
					foreach (Behaviour b in go.m_Components.OfType<MonoBehaviour>().ToArray())
					{
						if (b.isActiveAndEnabled)
						{
							Messages.Run(b, "OnLevelWasLoaded", Application.loadedLevel);
						}
					}
				}
			}
		}

		// ---- the frame ----

		public static void Frame()
		{
			Time.BeginFrame();
			Input.BeginFrame();
			RunStarts();
			s_FixedTime += Time.deltaTime;
			Time.inFixedStep = true;
			while (s_FixedTime >= Time.fixedDeltaTime - 1e-6f)
			{
				s_FixedTime -= Time.fixedDeltaTime;
				ForEachBehaviour("FixedUpdate");
				Physics.Step();
			}
			Time.inFixedStep = false;
			ForEachBehaviour("Update");
			RunInvokes();
			RunRoutines(false);
			Animation.StepAll();
			ForEachBehaviour("LateUpdate");
			RunGui();
			RunRoutines(true);
			RunDestroys();
			RunLoads();
			FrameEnded?.Invoke();
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return s_Objects.ToArray().SelectMany(g => g.m_Components.OfType<MonoBehaviour>().ToArray());
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.m_Started && b.m_Awoken && b.isActiveAndEnabled)
				{
					b.m_Started = true;
					Messages.Run(b, "Start");
				}
			}
		}

		static void ForEachBehaviour(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.m_Started && b.isActiveAndEnabled)
				{
					Messages.Run(b, message);
				}
			}
		}

		static void RunInvokes()
		{
			foreach (Invocation i in s_Invokes.ToArray())
			{
				if (Time.time + 1e-5f < i.Time || !s_Invokes.Contains(i))
				{
					continue;
				}
				if (i.Repeat >= 0f)
				{
					i.Time += Math.Max(i.Repeat, Time.deltaTime);
				}
				else
				{
					s_Invokes.Remove(i);
				}
				if (!i.Target.m_Destroyed && i.Target.gameObject.activeInHierarchy)
				{
					if (Messages.Has(i.Target.GetType(), i.Method))
					{
						Messages.Run(i.Target, i.Method);
					}
					else
					{
						Debug.LogError("Trying to Invoke method: " + i.Target.GetType().Name + "." + i.Method + " couldn't be called.");
					}
				}
			}
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Routine r in s_Routines.ToArray())
			{
				if (!s_Routines.Contains(r) || (r.Wait is WaitForEndOfFrame) != endOfFrame || !Ready(r.Wait))
				{
					continue;
				}
				if (r.Owner.m_Destroyed || !r.Owner.gameObject.activeInHierarchy || !Step(r))
				{
					s_Routines.Remove(r);
				}
			}
		}

		static void RunGui()
		{
			GUI.BeginFrame();
			var events = new List<Event> { new Event(EventType.Layout) };
			events.AddRange(Input.GuiEvents());
			events.Add(new Event(EventType.Repaint));
			foreach (Event e in events)
			{
				Event.current = e;
				// Input events go to the front-most scripts first, as the last repaint ordered them:
				// among scripts of the same depth, the one that painted last is on top.
				IEnumerable<MonoBehaviour> order = Behaviours().Where(b => b.m_Started && b.isActiveAndEnabled && Messages.Has(b.GetType(), "OnGUI"));
				if (e.type != EventType.Layout && e.type != EventType.Repaint)
				{
					order = order.Reverse().OrderBy(b => GUI.DepthOf(b)).ToArray();
				}
				foreach (MonoBehaviour b in order)
				{
					if (b.m_Destroyed || !b.isActiveAndEnabled)
					{
						continue;
					}
					GUI.BeginScript(b);
					Messages.Run(b, "OnGUI");
					GUI.EndScript(b);
				}
			}
			Event.current = null;
			GUI.EndFrame();
		}

		static void RunDestroys()
		{
			foreach ((Object obj, float time) d in s_ToDestroy.ToArray())
			{
				if (Time.time + 1e-5f >= d.time)
				{
					s_ToDestroy.Remove(d);
					DestroyNow(d.obj);
				}
			}
		}

		static void RunLoads()
		{
			foreach ((string name, bool additive, AsyncOperation op) load in s_PendingLoads.ToArray())
			{
				// An asynchronous load is done one frame after it was asked for.
				if (load.op.m_Async && !load.op.m_Started)
				{
					load.op.m_Started = true;
					continue;
				}
				s_PendingLoads.Remove(load);
				LoadNow(load.name, load.additive);
				load.op.isDone = true;
			}
		}

		/// Ends the game as the engine does at quit: OnApplicationQuit, then the prefs are written.
		public static void Quit()
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				Messages.Run(b, "OnApplicationQuit");
			}
			PlayerPrefs.Save();
		}

		/// Drops every object, scene and timer: a fresh start of the program (tests use it).
		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				DestroyNow(go);
			}
			s_Objects.Clear();
			s_ToDestroy.Clear();
			s_Invokes.Clear();
			s_Routines.Clear();
			s_PendingLoads.Clear();
			s_Scenes.Clear();
			s_SceneOrder.Clear();
			s_FixedTime = 0f;
			Physics.Reset();
			Random.InitState(Random.InitialSeed());
			FrameEnded = null;
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Resources.Reset();
			PlayerPrefs.Reload();
		}
	}
}
