// Part of the engine stand-in: calls the scripts' message methods (Awake, Update, SendMessage's
// targets...) by name through reflection, whatever their visibility, as the engine does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();

		/// The methods of that name on the type or its bases, most derived first, with no more than one parameter.
		internal static MethodInfo[] Find(Type type, string name)
		{
			if (!s_Cache.TryGetValue((type, name), out MethodInfo[] found))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					list.AddRange(t.GetMethods(Flags | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition
							&& !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
				}
				found = list.ToArray();
				s_Cache[(type, name)] = found;
			}
			return found;
		}

		internal static bool Has(Type type, string name)
		{
			return Find(type, name).Length > 0;
		}

		static MethodInfo Pick(MethodInfo[] methods, object value, out object[] args)
		{
			args = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 1 && value != null && p[0].ParameterType.IsInstanceOfType(value))
				{
					args = new[] { value };
					return m;
				}
			}
			foreach (MethodInfo m in methods)
			{
				if (m.GetParameters().Length == 0)
				{
					args = new object[0];
					return m;
				}
			}
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 1 && value == null && !p[0].ParameterType.IsValueType)
				{
					args = new object[] { null };
					return m;
				}
			}
			return methods.FirstOrDefault();
		}

		static object Invoke(Component target, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		/// SendMessage and BroadcastMessage: every script of each object, active objects only.
		internal static void Send(GameObject[] targets, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in targets)
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				// Scripts only: the engine's own components (AudioSource.Pause...) take no messages.
				foreach (MonoBehaviour c in go.m_Components.OfType<MonoBehaviour>().ToArray())
				{
					if (c.m_Destroyed)
					{
						continue;
					}
					MethodInfo[] methods = Find(c.GetType(), name);
					if (methods.Length == 0)
					{
						continue;
					}
					received = true;
					MethodInfo method = Pick(methods, value, out object[] args);
					if (args == null)
					{
						Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name
							+ "\nCalling function " + name + " with " + (value == null ? "no parameters" : "1 parameter of type " + value.GetType().Name)
							+ " but the function requires " + method.GetParameters().Length + " of type "
							+ string.Join(", ", method.GetParameters().Select(p => p.ParameterType.Name)) + ".");
						continue;
					}
					Invoke(c, method, args);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}

		/// The engine's own calls (Awake, Start, Update...): no error where the script has none.
		internal static void Run(Component target, string name)
		{
			MethodInfo[] methods = Find(target.GetType(), name);
			MethodInfo method = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
			if (method == null)
			{
				return;
			}
			object result = Invoke(target, method, new object[0]);
			if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb)
			{
				// Start and the collision messages may be coroutines.
				PlayerLoop.StartCoroutine(mb, routine, null);
			}
		}

		internal static void Run(Component target, string name, object value)
		{
			MethodInfo method = Find(target.GetType(), name).FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
				?? Find(target.GetType(), name).FirstOrDefault(m => m.GetParameters().Length == 0);
			if (method != null)
			{
				object result = Invoke(target, method, method.GetParameters().Length == 0 ? new object[0] : new[] { value });
				if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb)
				{
					PlayerLoop.StartCoroutine(mb, routine, null);
				}
			}
		}
	}
}
