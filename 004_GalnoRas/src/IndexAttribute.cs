/*
 * Attaches a repeatable integer index to methods, properties, fields, parameters and return
 * values; GetValue reads it back.
 */
using System;

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = true)]
internal sealed class IndexAttribute : Attribute
{
	private int value;

	public IndexAttribute()
	{
		// Without an argument the stored index is -1.
		SetValue(-1);
	}

	public IndexAttribute(int index)
	{
		SetValue(index);
	}

	public int GetValue()
	{
		return value;
	}

	private void SetValue(int index)
	{
		value = index;
	}
}
