/*
 * Describes a window over a shared array as a start offset plus an element count. Moving the
 * window builds a new ArrayWindow over the same array reference and never touches the elements.
 */
using ZenviNor.System;
using ZenviNor.System.Collections.Generic;
using ZenviNor.System.IO;
using ZenviNor.System.Reflection;
using ZenviNor.System.Drawing;
using ZenviNor.Extensions;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class ArrayWindow<T> : BufferSlice<T>
{
	private readonly T[] array;

	public ArrayWindow(T[] items, long start, long count) : base(start, count)
	{
		array = items;
	}

	/// <summary>
	/// Returns the whole backing array, not just the windowed range, so a caller that wants the
	/// window applies StartOffset and ElementCount itself.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public override T[] ToArray()
	{
		ArrayWindow<T> window;
		window = this;
		return window.array;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override object GetBacking()
	{
		ArrayWindow<T> window;
		window = this;
		return window.array.SyncRoot;
	}

	/// <summary>
	/// Moves the start forward and shrinks the count by the same amount. For example, start 2,
	/// count 10 and offset 3 give start 5, count 7.
	/// </summary>
	public override BufferSlice<T> Advance(long offset)
	{
		ArrayWindow<T> window;
		T[] items;
		long start;
		long count;
		window = this;
		items = window.array;
		start = window.StartOffset + offset;
		count = window.ElementCount - offset;
		ArrayWindow<T> result = new ArrayWindow<T>(items, start, count);
		return result;
	}

	/// <summary>
	/// Keeps the current start and replaces the count with length, so the result always begins
	/// where this window begins.
	/// </summary>
	public override BufferSlice<T> Retreat(long length)
	{
		ArrayWindow<T> window;
		T[] items;
		long start;
		long count;
		window = this;
		items = window.array;
		start = window.StartOffset;
		count = length;
		ArrayWindow<T> result = new ArrayWindow<T>(items, start, count);
		return result;
	}
}
