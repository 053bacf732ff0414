// Stand-in for UnityEngine.GameObject (engine API, not the engine): components, tags, activation,
// lookup by name and tag, SendMessage and BroadcastMessage by reflection.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1,
	}

	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_KeepOnLoad;
		internal bool m_Live;
		readonly Transform m_Transform;

		/// <summary>
		/// Assigning a tag that is not defined just stores the string in this stub, with no check,
		/// unlike Unity, whose tag setter throws a UnityException for an undefined tag.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is stored here, unlike Unity, which rejects a layer outside 0 to 31 with a
		/// logged error.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			Attach(m_Transform);
			m_Live = PlayerLoop.Register(this);
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.parent)
				{
					if (!t.gameObject.m_ActiveSelf)
					{
						return false;
					}
				}
				return m_Live;
			}
		}

		/// The old engine's flag: reading gives the state in the hierarchy, writing sets this object only.
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
			{
				return;
			}
			var before = PlayerLoop.ActiveBehaviours(this);
			m_ActiveSelf = value;
			PlayerLoop.ActivationChanged(this, before);
		}

		public void SetActiveRecursively(bool value)
		{
			var before = PlayerLoop.ActiveBehaviours(this);
			foreach (Transform t in m_Transform.SelfAndDescendants())
			{
				t.gameObject.m_ActiveSelf = value;
			}
			PlayerLoop.ActivationChanged(this, before);
		}

		internal void Attach(Component component)
		{
			component.m_GameObject = this;
			component.name = name;
			m_Components.Add(component);
		}

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type, true);
			Attach(component);
			PlayerLoop.ComponentAdded(component);
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return m_Components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_Destroyed);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(string type)
		{
			return m_Components.FirstOrDefault(c => c.GetType().Name == type && !c.m_Destroyed);
		}

		public Component[] GetComponents(Type type)
		{
			return m_Components.Where(c => type.IsInstanceOfType(c) && !c.m_Destroyed).ToArray();
		}

		public T[] GetComponents<T>() where T : Component
		{
			return GetComponents(typeof(T)).Cast<T>().ToArray();
		}

		public Component GetComponentInChildren(Type type)
		{
			foreach (Transform t in m_Transform.SelfAndDescendants())
			{
				if (t.gameObject.activeInHierarchy || t == m_Transform)
				{
					Component c = t.gameObject.GetComponent(type);
					if (c != null)
					{
						return c;
					}
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return (T)GetComponentInChildren(typeof(T));
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return m_Transform.SelfAndDescendants()
				.Where(t => includeInactive || t.gameObject.activeInHierarchy)
				.SelectMany(t => t.gameObject.GetComponents(type)).ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		}

		// The old shortcut properties.
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Messages.Send(new[] { this }, methodName, value, options);
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			Messages.Send(m_Transform.SelfAndDescendants().Select(t => t.gameObject).ToArray(), methodName, parameter, options);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] path = name.Trim('/').Split('/');
				foreach (GameObject root in PlayerLoop.LiveObjects().Where(g => g.transform.parent == null && g.name == path[0] && g.activeInHierarchy))
				{
					Transform found = root.transform.Find(string.Join("/", path.Skip(1)));
					if (path.Length == 1)
					{
						return root;
					}
					if (found != null && found.gameObject.activeInHierarchy)
					{
						return found.gameObject;
					}
				}
				return null;
			}
			return PlayerLoop.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			if (!Tags.IsDefined(tag))
			{
				throw new UnityException("Tag: " + tag + " is not defined!");
			}
			return PlayerLoop.LiveObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	/// The project's tag list (the engine's tag manager); the host adds the tags its scenes use.
	public static partial class Tags
	{
		static readonly HashSet<string> s_Tags = new HashSet<string> { "Untagged", "Respawn", "Finish", "EditorOnly", "MainCamera", "Player", "GameController" };

		public static void Define(params string[] tags)
		{
			s_Tags.UnionWith(tags);
		}

		public static bool IsDefined(string tag)
		{
			return s_Tags.Contains(tag);
		}
	}

	public partial class UnityException : Exception
	{
		public UnityException(string message) : base(message)
		{
		}
	}
}
