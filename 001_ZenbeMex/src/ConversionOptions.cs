/*
 * Mutable options holding a limit, an enabled switch and a flag. Two shared instances are built
 * once. Default keeps the initial values (limit -1, enabled, flag off), and Strict sets the limit
 * to 1 and the flag on.
 */
using System;

internal sealed class ConversionOptions
{
	private int limit = -1;

	private bool enabled = true;

	private bool flag;

	internal static readonly ConversionOptions Default;

	internal static readonly ConversionOptions Strict;

	public ConversionOptions()
	{
	}

	static ConversionOptions()
	{
		Default = new ConversionOptions();
		ConversionOptions strictOptions = new ConversionOptions();
		strictOptions.SetLimit(1);
		strictOptions.SetFlag(true);
		Strict = strictOptions;
	}

	public bool GetFlag()
	{
		return flag;
	}

	public void SetFlag(bool value)
	{
		flag = value;
	}

	public int GetLimit()
	{
		return limit;
	}

	public void SetLimit(int value)
	{
		// Accepts -1 or any value of 1 or more; 0 and any other negative value throw.
		if (value < 1 && value != -1)
		{
			throw new ArgumentOutOfRangeException(StringTable.cgza(1246173830));
		}
		limit = value;
	}

	public bool GetEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}
}
