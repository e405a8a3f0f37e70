using System;
using System.Diagnostics;

/// <summary>
/// AllowMultiple lets one member carry several value sets.
/// </summary>
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
internal sealed class NamedValueAttribute2 : Attribute
{
	/// <summary>
	/// Single-value form stores the value as a one-element array.
	/// </summary>
	public NamedValueAttribute2(bool d, string e)
	{
		this.exclusive = d;
		this.values = new string[]
		{
			e
		};
	}

	public NamedValueAttribute2(bool d, params string[] e)
	{
		this.exclusive = d;
		this.values = e;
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
