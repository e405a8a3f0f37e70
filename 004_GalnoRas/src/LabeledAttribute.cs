/*
 * Attaches a kind, a label and a description to a method, property or parameter; the constructor
 * stores its three arguments through private setters, so the values are fixed once the attribute
 * is built and can only be read back through the three getters.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Parameter)]
internal sealed class LabeledAttribute : Attribute
{
	/// <summary>
	/// The defaultValue argument is what GetLabel later returns.
	/// </summary>
	public LabeledAttribute(TemplateDataFieldType valueType, string defaultValue, string description)
	{
		this.SetKind(valueType);
		this.SetLabel(defaultValue);
		this.SetDescription(description);
	}



	public TemplateDataFieldType GetKind()
	{
		return this.kind;
	}

	private void SetKind(TemplateDataFieldType value)
	{
		this.kind = value;
	}


	public string GetLabel()
	{
		return this.label;
	}

	private void SetLabel(string value)
	{
		this.label = value;
	}


	public string GetDescription()
	{
		return this.description;
	}

	private void SetDescription(string value)
	{
		this.description = value;
	}



	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TemplateDataFieldType kind;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string label;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string description;
}
