/*
 * Abstract component value that keeps the SubstringView range it was built from and leaves
 * TypeName to subclasses.
 */
using System.Diagnostics.CodeAnalysis;

internal abstract class PathItem : ComponentValueBase
{
	private readonly SubstringView range;

	public PathItem(SubstringView range)
	{
		this.range = range;
	}

	public SubstringView Range()
	{
		return this.range;
	}

	public abstract string TypeName();
}
