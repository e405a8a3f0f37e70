/*
 * Holds alias names for a property or method; it can be applied more than once and is not
 * inherited. The params array is stored as passed, and GetAliases returns that same array.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method, Inherited = false, AllowMultiple = true)]
internal sealed class NameAliasAttribute : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string[] aliases;

	public NameAliasAttribute(string alias)
	{
		aliases = new string[1] { alias };
	}

	public NameAliasAttribute(params string[] aliasList)
	{
		aliases = aliasList;
	}

	public string[] GetAliases()
	{
		return aliases;
	}
}
