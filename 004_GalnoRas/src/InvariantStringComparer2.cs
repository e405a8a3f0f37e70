/*
 * Orders strings by invariant-culture comparison, so sorting gives the same order whatever the
 * current thread culture is; one shared instance is exposed.
 */
using System;
using System.Collections;

/// <summary>
/// Compare two strings.
/// </summary>
internal sealed class InvariantStringComparer2 : global::System.Collections.Generic.IComparer<string>
{
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly InvariantStringComparer2 Instance = new InvariantStringComparer2();

	public int Compare(string x, string y)
	{
		string x2 = x;
		string y2 = y;
		return string.Compare(x2, y2, global::System.StringComparison.InvariantCulture);
	}
}
