/*
 * Attribute for methods and properties that can be applied more than once, is not inherited, and
 * stores a list of names; the single-name constructor wraps its argument in a one-element array.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
internal sealed class LookupNamesAttribute : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string[] names;

	public LookupNamesAttribute(string facetString)
	{
		names = new string[1] { facetString };
	}

	public LookupNamesAttribute(params string[] facetStrings)
	{
		names = facetStrings;
	}

	public string[] GetNames()
	{
		return names;
	}
}
