/*
 * Wraps one boolean built from a bool or parsed text. Null or empty text throws
 * ArgumentNullException, and the descriptor is the value's ToString().
 */
using System;

internal sealed class BoolFlag : BooleanValueBase
{
	private bool flag;

	public BoolFlag(bool value)
	{
		SetValue(value);
	}

	public BoolFlag(string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923403250));
		}
		bool value2 = bool.Parse(value);
		SetValue(value2);
	}

	public bool GetValue()
	{
		return flag;
	}

	public void SetValue(bool value)
	{
		flag = value;
	}

	public override string GetDescriptor()
	{
		return GetValue().ToString();
	}
}
