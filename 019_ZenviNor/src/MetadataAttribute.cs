/*
 * Holds one object value of any type and can be applied to any target more than once; SetValue can
 * replace the value after construction.
 */
using System;

[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
internal sealed class MetadataAttribute : Attribute
{
	private object value;

	internal MetadataAttribute(object value)
	{
		SetValue(value);
	}

	internal object GetValue()
	{
		return value;
	}

	internal void SetValue(object value)
	{
		this.value = value;
	}
}
