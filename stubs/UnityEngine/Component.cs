// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (engine API, not the engine):
// the shortcut properties, messages, Invoke and coroutines run by PlayerLoop.
using System;
using System.Collections;

namespace UnityEngine
{
	public partial class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject.transform; }
		}

		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		public override string name
		{
			// With no GameObject this falls back to the object's own name, a case Unity does not
			// have, since a component there always belongs to a GameObject.
			get { return m_GameObject == null ? base.name : m_GameObject.name; }
			set
			{
				if (m_GameObject == null)
				{
					base.name = value;
				}
				else
				{
					m_GameObject.name = value;
				}
			}
		}

		public Rigidbody rigidbody { get { return m_GameObject.rigidbody; } }
		public Renderer renderer { get { return m_GameObject.renderer; } }
		public Animation animation { get { return m_GameObject.animation; } }
		public AudioSource audio { get { return m_GameObject.audio; } }
		public Camera camera { get { return m_GameObject.camera; } }
		public ParticleEmitter particleEmitter { get { return m_GameObject.particleEmitter; } }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_GameObject.GetComponentsInChildren(type, includeInactive); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, parameter, options); }
	}

	public partial class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		[NonSerialized] internal bool m_Awoken;
		[NonSerialized] internal bool m_Started;
		[NonSerialized] internal bool m_OnEnableCalled;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled != value)
				{
					m_Enabled = value;
					PlayerLoop.EnabledChanged(this);
				}
			}
		}

		internal bool isActiveAndEnabled
		{
			// Internal here, while Unity exposes isActiveAndEnabled publicly.
			get { return m_Enabled && !m_Destroyed && gameObject != null && gameObject.activeInHierarchy; }
		}
	}

	public partial class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
