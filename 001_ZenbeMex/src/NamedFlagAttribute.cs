/*
 * Attribute for methods and properties that may be repeated on one member and is not inherited. It
 * carries a flag and one or more names.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
internal sealed class NamedFlagAttribute : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool enabled;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string[] names;

	public NamedFlagAttribute(bool enabled, string name)
	{
		this.enabled = enabled;
		names = new string[1] { name };
	}

	public NamedFlagAttribute(bool enabled, params string[] names)
	{
		this.enabled = enabled;
		// The params array is stored as passed, and GetNames returns that same array to callers.
		this.names = names;
	}

	public bool GetEnabled()
	{
		return enabled;
	}

	public string[] GetNames()
	{
		return names;
	}
}
