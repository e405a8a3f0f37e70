/*
 * Attribute that can be placed several times on a method or property, each instance holding a flag
 * and a list of string values.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
internal sealed class NamedValueAttribute2 : Attribute
{
	public NamedValueAttribute2(bool exclusive, string value)
	{
		// The single-value form is stored as a one-element array, so GetValues always returns an
		// array.
		this.exclusive = exclusive;
		this.values = new string[]
		{
			value
		};
	}

	public NamedValueAttribute2(bool exclusive, params string[] valueList)
	{
		this.exclusive = exclusive;
		// Keeps the caller's array reference as given.
		this.values = valueList;
	}

	public bool IsExclusive()
	{
		return this.exclusive;
	}

	public string[] GetValues()
	{
		return this.values;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool exclusive;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string[] values;
}
