/*
 * Attribute that gives a method or property one or more alias names plus an enabled flag. It can
 * be applied several times to one member and is not inherited.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = false,
	AllowMultiple = true)]
internal sealed class AliasNamesAttribute : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool enabledFlag;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string[] aliasNames;

	public AliasNamesAttribute(bool enabled, string name)
	{
		enabledFlag = enabled;
		aliasNames = new[] { name };
	}

	public AliasNamesAttribute(bool enabled, params string[] names)
	{
		enabledFlag = enabled;
		// The params array is stored as passed, so GetNames returns the caller's own array.
		aliasNames = names;
	}

	public bool IsEnabledFlag()
	{
		return enabledFlag;
	}

	public string[] GetNames()
	{
		return aliasNames;
	}
}
