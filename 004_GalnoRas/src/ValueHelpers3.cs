/*
 * Provides generic helpers that return their first argument and ignore the rest. It also has an
 * equality comparer that matches objects by reference and hashes them with
 * RuntimeHelpers.GetHashCode; IdentityCache builds its dictionary with that comparer.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal static class ValueHelpers3
{
	public static T1 KeepFirst<T1, T2>(T1 first, T2 second)
	{
		return first;
	}

	public static T1 KeepFirstOfTwo<T1, T2>(T1 first, T2 second)
	{
		return first;
	}

	public static T1 KeepFirstOfThree<T1, T2, T3>(T1 first, T2 second, T3 third)
	{
		return first;
	}

	public static T1 KeepFirstOfFour<T1, T2, T3, T4>(T1 first, T2 second, T3 third, T4 fourth)
	{
		return first;
	}

	public static T1 KeepFirstOfFive<T1, T2, T3, T4, T5>(T1 first, T2 second, T3 third, T4 fourth, T5 fifth)
	{
		return first;
	}

	/// <summary>
	/// Any Equals override on the keys is bypassed, so two equal but distinct objects stay separate
	/// keys.
	/// </summary>
	public sealed class IdentityComparer : EqualityComparer<object>
	{
		public override bool Equals(object x, object y)
		{
			return x == y;
		}

		public override int GetHashCode(object obj)
		{
			return RuntimeHelpers.GetHashCode(obj);
		}
	}

	public sealed class IdentityCache
	{
		public IdentityCache()
		{
			this.items = new Dictionary<object, object>(new ValueHelpers3.IdentityComparer());
		}

		private readonly Dictionary<object, object> items;
	}
}
