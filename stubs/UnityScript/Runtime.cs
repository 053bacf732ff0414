// Stand-in for the runtime libraries the engine ships for scripts compiled from UnityScript and Boo
// (UnityScript.Lang and Boo.Lang.Runtime): the dynamic array and the runtime helpers the compiled
// scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityScript.Lang
{
	/// UnityScript's dynamic array: a list of objects.
	public partial class Array : IEnumerable
	{
		readonly List<object> m_Items;

		public Array()
		{
			m_Items = new List<object>();
		}

		public Array(params object[] items)
		{
			m_Items = new List<object>(items);
		}

		public object this[int index]
		{
			get { return m_Items[index]; }
			set { m_Items[index] = value; }
		}

		public IEnumerator GetEnumerator()
		{
			return m_Items.GetEnumerator();
		}
	}

	public static partial class UnityRuntimeServices
	{
		/// Enumerates what a UnityScript "for (x in y)" loops over.
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj is IEnumerable e)
			{
				return e.GetEnumerator();
			}
			if (obj is IEnumerator it)
			{
				return it;
			}
			throw new ArgumentException("Cannot enumerate " + (obj == null ? "null" : obj.GetType().Name));
		}

		/// Writes back the loop variable of a value-type collection; the enumerators here hold references, so nothing is to do.
		public static void Update(IEnumerator enumerator, object newValue)
		{
		}
	}
}

namespace Boo.Lang.Runtime
{
	public static partial class RuntimeServices
	{
		/// The dynamic "+" of compiled scripts on strings.
		public static string op_Addition(string lhs, string rhs)
		{
			return string.Concat(lhs, rhs);
		}

		/// The dynamic "==": the operator of the left operand's type where it has one (so a destroyed
		/// engine object equals null), else Equals.
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs is UnityEngine.Object lo)
			{
				return lo == rhs as UnityEngine.Object && (rhs == null || rhs is UnityEngine.Object);
			}
			if (rhs is UnityEngine.Object ro)
			{
				return ro == lhs as UnityEngine.Object && (lhs == null || lhs is UnityEngine.Object);
			}
			return Equals(lhs, rhs);
		}
	}
}
