/*
 * Holds two unsigned integers, each read and written through a same-named overloaded method pair;
 * the constructor assigns both through the setters.
 */
using System;

internal sealed class UIntPair
{
	private UInt32 first_;
	private UInt32 second_;

	public UIntPair(
		UInt32 a_first,
		UInt32 a_second)
	{
		this.First(a_first);
		this.Second(a_second);
	}

	public UInt32 First()
	{
		return first_;
	}

	public void First(UInt32 a_first)
	{
		first_ = a_first;
	}

	public UInt32 Second()
	{
		return second_;
	}

	public void Second(UInt32 a_second)
	{
		second_ = a_second;
	}
}
