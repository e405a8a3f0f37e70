/*
 * A value provider whose evaluation returns EntryKind.Default every time, with no state or inputs.
 */
using System.Runtime.CompilerServices;

internal sealed class DefaultKind : ValueProvider
{
	public DefaultKind()
	{
	}

	[SpecialName]
	internal override EntryKind Evaluate()
	{
		return EntryKind.Default;
	}
}
