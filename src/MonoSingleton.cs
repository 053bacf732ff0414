using UnityEngine;

/// <summary>
/// Base of the components reached through a static instance. The instance is the T found among the
/// loaded objects, or else a new GameObject named after T that holds one and is kept across scene
/// loads. Init runs once, when the instance is first taken.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_Instance;

	public static T instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = (T)FindObjectOfType(typeof(T));
				if (m_Instance == null)
				{
					GameObject holder = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(holder);
					m_Instance = holder.AddComponent<T>();
				}
				MonoSingleton<T> singleton = m_Instance as MonoSingleton<T>;
				if (singleton != null)
				{
					singleton.Init();
				}
			}
			return m_Instance;
		}
	}

	public virtual void Init()
	{
	}
}
