/*
 * A named entry with a priority and a weight. Sorting orders entries by priority, highest first,
 * while equality and hashing use only the name, so two entries with different priorities can be
 * equal.
 */
using System;
using System.Diagnostics;

internal sealed class ColorChannel : IComparable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string name;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int priority;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int weight;

	internal ColorChannel(string val, int num)
	{
		name = val;
		priority = num;
	}

	internal string GetName()
	{
		return name;
	}

	internal void SetName(string value)
	{
		name = value;
	}

	internal int GetPriority()
	{
		return priority;
	}

	internal void SetPriority(int value)
	{
		priority = value;
	}

	internal int GetWeight()
	{
		return weight;
	}

	internal void SetWeight(int value)
	{
		weight = value;
	}

	/// <summary>
	/// Sorts in descending priority: if this has priority 5 and the other has 7, the result is 1,
	/// so this entry sorts after the other. Name and weight play no part.
	/// </summary>
	public int CompareTo(object obj)
	{
		ColorChannel other = (ColorChannel)obj;
		if (other.GetPriority() == GetPriority())
		{
			return 0;
		}
		if (other.GetPriority() > GetPriority())
		{
			return 1;
		}
		return -1;
	}

	/// <summary>
	/// Matches on name alone, which keeps it consistent with GetHashCode.
	/// </summary>
	public override bool Equals(object obj)
	{
		ColorChannel other = (ColorChannel)obj;
		return GetName().Equals(other.GetName());
	}

	public override int GetHashCode()
	{
		return name.GetHashCode();
	}
}
