/*
 * Exposes a Filter's backing storage as an array segment, manager or string, and builds an IStream
 * over an array. GetStorage returns the storage with an origin and a count whose high bits act as
 * flags; most helpers mask them off with int.MaxValue before use.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal static class SegmentHelpers
{
	public static bool TryGetSegment<T>(Filter<T> filter, out ArraySegment<T> segment)
	{
		int origin;
		int count;
		object storage = filter.GetStorage(out origin, out count);
		T[] array;
		// A negative origin marks manager-backed storage; the start is the manager's own offset
		// plus the masked origin.
		if (origin < 0)
		{
			ArraySegment<T> managed;
			if (((SegmentManager<T>)storage).TryGetSegment(out managed))
			{
				segment = new ArraySegment<T>(managed.Array, managed.Offset + (origin & int.MaxValue), count);
				return true;
			}
		}
		else if ((array = storage as T[]) != null)
		{
			segment = new ArraySegment<T>(array, origin, count & int.MaxValue);
			return true;
		}
		// When neither path matched but the masked count is zero, an empty segment still counts as
		// success.
		if ((count & int.MaxValue) == 0)
		{
			segment = new ArraySegment<T>(BitScan.TypeCache<T>.EmptyArray);
			return true;
		}
		segment = default(ArraySegment<T>);
		return false;
	}

	public static bool TryGetManager<T, TManager>(Filter<T> filter, out TManager manager) where TManager : class, SegmentManager<T>
	{
		int origin;
		int count;
		manager = filter.GetStorage(out origin, out count) as TManager;
		return manager != null;
	}

	public static bool TryGetManagerRange<T, TManager>(Filter<T> filter, out TManager manager, out int offset, out int count) where TManager : class, SegmentManager<T>
	{
		manager = filter.GetStorage(out offset, out count) as TManager;
		offset &= int.MaxValue;
		if (manager == null)
		{
			offset = 0;
			count = 0;
			return false;
		}
		return true;
	}

	public static IEnumerable<T> EnumerateSegment<T>(Filter<T> filter)
	{
		// The count is read again on every step, so the loop follows a filter whose length
		// changes.
		for (int index = 0; index < filter.GetCount(); index++)
		{
			yield return filter.GetList()[index];
		}
	}

	public static bool TryGetString(Filter<char> filter, out string str, out int offset, out int count)
	{
		int origin;
		int length;
		string text;
		// Unlike the other helpers, origin and length are returned here without masking.
		if ((text = filter.GetStorage(out origin, out length) as string) != null)
		{
			str = text;
			offset = origin;
			count = length;
			return true;
		}
		str = null;
		offset = 0;
		count = 0;
		return false;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static IStream<T> AsSegment<T>(T[] array, int offset, int count)
	{
		if (array == null)
		{
			if (offset != 0 || count != 0)
			{
				ThrowHelper2.ThrowArgumentOutOfRange();
			}
			return default(IStream<T>);
		}
		// For reference element types the array must be exactly T[]; a covariant array of a
		// derived type throws here.
		if ((object)default(T) == null && array.GetType() != typeof(T[]))
		{
			ThrowHelper2.ThrowArrayTypeMismatch();
		}
		// Unsigned compares also reject negatives: an offset of -1 becomes a huge uint and fails
		// the first test.
		if ((uint)offset > (uint)array.Length || (uint)count > (uint)(array.Length - offset))
		{
			ThrowHelper2.ThrowArgumentOutOfRange();
		}
		// The count is stored with its high bit set, as a flag alongside the value.
		return new IStream<T>((object)array, offset, count | int.MinValue);
	}
}
