/*
 * Wraps a 64-bit number, built from a value or from decimal text, and describes itself as that
 * number's string form.
 */
using System;

internal sealed class RecordId : BooleanValueBase
{
	private long number;

	public RecordId(long value)
	{
		SetNumber(value);
	}

	public RecordId(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923402525));
		}
		// Malformed or out-of-range text makes long.Parse throw.
		long num = long.Parse(text);
		SetNumber(num);
	}

	public long GetNumber()
	{
		return number;
	}

	public void SetNumber(long value)
	{
		number = value;
	}

	public override string GetDescriptor()
	{
		long num = GetNumber();
		return num.ToString();
	}
}
