/*
 * Groups small helper types with generic pass-through methods. ach keeps a set of objects keyed by
 * reference identity and uses acg, so the items' own Equals or GetHashCode overrides never affect
 * membership. Each generic static method returns its value argument as it is and ignores the
 * others. acf stores nothing from its target.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZenbeMex.XAttr;

internal static class bCM
{
	public sealed class acf
	{
		public acf(object target)
		{
		}

		public void d()
		{
		}
	}

	public sealed class acg : EqualityComparer<object>
	{
		public override bool Equals(object x, object y)
		{
			return x == y;
		}

		public override int GetHashCode(object obj)
		{
			// RuntimeHelpers.GetHashCode gives the identity hash, which matches the reference
			// equality in Equals even when the item's type overrides GetHashCode.
			return RuntimeHelpers.GetHashCode(obj);
		}
	}

	public sealed class ach
	{
		/// <summary>
		/// Only the keys matter; every stored value is null.
		/// </summary>
		private readonly Dictionary<object, object> items = new Dictionary<object, object>(new acg());

		public void c(object item)
		{
			if (item == null)
			{
				throw new ArgumentNullException(YFP.O(-746266727));
			}
			// Adding an item that is already present does nothing, instead of the exception
			// Dictionary.Add would throw for a duplicate key.
			if (!this.items.ContainsKey(item))
			{
				this.items.Add(item, null);
			}
		}

		public bool t(object item)
		{
			if (item == null)
			{
				throw new ArgumentNullException(YFP.O(-746266740));
			}
			// Returns false when the item was not in the set.
			return this.items.Remove(item);
		}

		public bool n(object item)
		{
			if (item == null)
			{
				throw new ArgumentNullException(YFP.O(-746266761));
			}
			return this.items.ContainsKey(item);
		}

		public void v()
		{
			this.items.Clear();
		}
	}

	public static T1 d<T1, T2>(T1 value, T2 arg1)
	{
		return value;
	}

	public static T1 v<T1, T2>(T1 value, T2 arg1)
	{
		return value;
	}

	public static T1 c<T1, T2, T3>(T1 value, T2 arg1, T3 arg2)
	{
		return value;
	}

	public static T1 t<T1, T2, T3, T4>(T1 value, T2 arg1, T3 arg2, T4 arg3)
	{
		return value;
	}

	public static T1 n<T1, T2, T3, T4, T5>(T1 value, T2 arg1, T3 arg2, T4 arg3, T5 arg4)
	{
		return value;
	}

	public static T1 B<T1, T2>(object target, T1 value, T2 arg1)
	{
		return value;
	}
}
