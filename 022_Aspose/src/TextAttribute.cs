/*
 * Attribute for any element type, holding a single string exposed through Value.
 */
using System;

[AttributeUsage(AttributeTargets.All)]
internal sealed class TextAttribute : Attribute
{
	private string text;

	public string Value
	{
		get
		{
			return text;
		}
		set
		{
			text = value;
		}
	}

	public TextAttribute(string value)
	{
		Value = value;
	}
}
