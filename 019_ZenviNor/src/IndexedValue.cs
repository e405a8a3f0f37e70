/*
 * Pairs a value of any type with an int index in one mutable struct.
 */
using System;

internal struct IndexedValue<T>
{
	internal T Value;
	internal int Index;
	public IndexedValue(T value, int index)
	{
		this.Value = value;
		this.Index = index;
	}
}
