/*
 * Gives a view over part of a shared array without copying it. The base class holds the start and
 * length, and Skip and Take return new windows over the same array.
 */
using System;

internal sealed class ArrayWindow<T> : ArraySegmentBase<T>
{
	private readonly T[] sourceArray;

	public ArrayWindow(T[] source, long sourceIndex, long length) : base(sourceIndex, length)
	{
		sourceArray = source;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override T[] GetBackingArray()
	{
		return sourceArray;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override Object GetSyncRoot()
	{
		return sourceArray.SyncRoot;
	}

	/// <summary>
	/// Passes xem + count as the start and xen - count as the length. With xem 4 and xen 10,
	/// Skip(3) gives start 7 and length 7.
	/// </summary>
	public override ArraySegmentBase<T> Skip(long count)
	{
		return new ArrayWindow<T>(sourceArray, xem + count, xen - count);
	}

	public override ArraySegmentBase<T> Take(long newLength)
	{
		return new ArrayWindow<T>(sourceArray, xem, newLength);
	}
}
