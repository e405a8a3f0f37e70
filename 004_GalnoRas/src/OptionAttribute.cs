/*
 * Attribute that can be applied several times to one class or struct, carrying a label plus
 * required and hidden flags. The private setters store the constructor arguments, so the values
 * are fixed once constructed and can only be read back through the getters.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
internal sealed class OptionAttribute : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string label;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool required;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool hidden;

	public OptionAttribute(string label, bool required = false, bool hidden = false)
	{
		SetLabel(label);
		SetRequired(required);
		SetHidden(hidden);
	}

	public string GetLabel()
	{
		return label;
	}

	private void SetLabel(string value)
	{
		label = value;
	}

	public bool IsRequired()
	{
		return required;
	}

	private void SetRequired(bool value)
	{
		required = value;
	}

	public bool IsHidden()
	{
		return hidden;
	}

	private void SetHidden(bool value)
	{
		hidden = value;
	}
}
