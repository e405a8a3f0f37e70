/*
 * Holds a pair of ColorValue2 values that can never be null. The constructor goes through the
 * setters, so the rule holds from construction on, and each setter throws ArgumentNullException on
 * null.
 */
using System;

using ZenbeMex;

internal sealed class DrawCommand
{
	private ColorValue2 first;

	private ColorValue2 second;

	public DrawCommand(ColorValue2 first, ColorValue2 second)
	{
		SetFirst(first);
		SetSecond(second);
	}

	public ColorValue2 First()
	{
		return first;
	}

	public void SetFirst(ColorValue2 value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2076900572));
		}
		first = value;
	}

	public ColorValue2 Second()
	{
		return second;
	}

	public void SetSecond(ColorValue2 value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2076900527));
		}
		second = value;
	}
}
