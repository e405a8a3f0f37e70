/*
 * StringBuilderPool is a process-wide, lock-guarded stack of reusable StringBuilders. Callers rent
 * a builder and fill it. ReturnBuilder then takes the text and puts the builder back for the next
 * renter, which clears it when popping it.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal static class StringBuilderPool
{
	private static readonly Stack<StringBuilder> pool = new Stack<StringBuilder>();

	private static readonly object syncRoot = new object();

	internal static StringBuilder RentBuilder()
	{
		return RentBuilderWithCapacity(1024);
	}

	/// <summary>
	/// The capacity applies only when the pool is empty. A reused builder keeps whatever capacity
	/// it already had.
	/// </summary>
	internal static StringBuilder RentBuilderWithCapacity(int capacity)
	{
		lock (syncRoot)
		{
			if (pool.Count == 0)
			{
				return new StringBuilder(capacity);
			}
			StringBuilder stringBuilder = pool.Pop();
			// Clearing happens on rent, so returned builders sit in the pool with their old
			// contents.
			StringBuilderHelpers.Clear(stringBuilder);
			return stringBuilder;
		}
	}

	internal static string ReturnBuilder(StringBuilder builder)
	{
		if (builder == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678646253));
		}
		// The text is taken before the push, because once the builder is back in the pool another
		// thread may rent and clear it.
		string result = builder.ToString();
		lock (syncRoot)
		{
			pool.Push(builder);
		}
		return result;
	}
}
