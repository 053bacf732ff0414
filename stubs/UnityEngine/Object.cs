// Stand-in for UnityEngine.Object (engine API, not the engine): names, the destroyed-is-null rule,
// Instantiate as a copy of a GameObject tree, deferred Destroy, DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public partial class SerializeField : Attribute
	{
	}

	public partial class Object
	{
		static int s_NextId = 1;
		readonly int m_InstanceId = s_NextId++;
		internal bool m_Destroyed;
		string m_Name = string.Empty;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public override int GetHashCode()
		{
			return m_InstanceId;
		}

		public override bool Equals(object other)
		{
			return this == (other as Object) && (other is Object || other == null);
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_Destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float delay)
		{
			if (!IsNull(obj))
			{
				PlayerLoop.ScheduleDestroy(obj, delay);
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
			{
				go.transform.root.gameObject.m_KeepOnLoad = true;
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in PlayerLoop.LiveObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go.m_Components)
				{
					if (type.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
			}
			// The engine's array is of the type asked for, so a script may cast it (as MovingObject[]).
			var typed = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(typed);
			return typed;
		}

		public static Object Instantiate(Object original)
		{
			return Instantiate(original, null, null);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (IsNull(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// Assets such as textures and materials are copied as plain objects.
				Object copy = (Object)original.MemberwiseCloneObject();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject clone;
			using (PlayerLoop.BeginBuild())
			{
				clone = CloneTree(source, null, map);
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					if (pair.Key is Component from && !(from is Transform))
					{
						CopyFields(from, (Component)pair.Value, map);
					}
				}
				clone.name = source.name + "(Clone)";
				if (position.HasValue)
				{
					clone.transform.position = position.Value;
				}
				if (rotation.HasValue)
				{
					clone.transform.rotation = rotation.Value;
				}
			}
			return original is Component ? map[original] : clone;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.m_ActiveSelf = source.m_ActiveSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			Transform t = copy.transform;
			if (parent != null)
			{
				t.SetParent(parent, false);
			}
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			foreach (Component c in source.m_Components)
			{
				if (!(c is Transform))
				{
					map[c] = copy.AddComponent(c.GetType());
				}
			}
			foreach (Transform child in source.transform)
			{
				CloneTree(child.gameObject, t, map);
			}
			return copy;
		}

		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type type = from.GetType(); type != null && type != typeof(Object); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// The engine's own components copy their whole state; a script copies what the
					// inspector would show: public fields and those marked SerializeField.
					bool engineField = field.DeclaringType.Namespace == "UnityEngine";
					if (field.IsNotSerialized || field.IsInitOnly
						|| (!engineField && !field.IsPublic && field.GetCustomAttribute<SerializeField>() == null))
					{
						continue;
					}
					// Every field that passes the test is handed over whatever its type, so a
					// public Dictionary, a type Unity does not serialize, reaches the clone from
					// the original here, while in Unity the clone keeps what its own initialisers
					// set.
					field.SetValue(to, Remap(field.GetValue(from), map));
				}
			}
		}

		/// <summary>
		/// A List, an instance of a plain [Serializable] class and an array of a primitive type
		/// such as int[] all reach the last return unchanged, so the original and the clone share
		/// one object; Unity's Instantiate gives the clone its own copies of these.
		/// </summary>
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out Object mapped))
			{
				return mapped;
			}
			if (value is Array array && !array.GetType().GetElementType().IsPrimitive)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is ICloneableAsset asset)
			{
				return asset.CloneAsset();
			}
			return value;
		}

		internal object MemberwiseCloneObject()
		{
			return MemberwiseClone();
		}
	}

	/// Value-like engine classes (styles) that a copied component must not share with its original.
	internal interface ICloneableAsset
	{
		object CloneAsset();
	}
}
