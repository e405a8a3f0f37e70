/*
 * Resolves layout entities of kind Row or Line to the body of the parent story and throws
 * InvalidOperationException for any other kind.
 */
using System;

internal sealed class RowOrLineHandler : ListInfo
{
	public RowOrLineHandler() : base()
	{
	}

	override internal CompositeNode5 ResolveRange(LayoutEntity d)
	{
		DocumentPartKinds era = d.Kind();
		if (era == DocumentPartKinds.Row || era == DocumentPartKinds.Line)
		{
			return this.GetStory().GetBody();
		}
		throw new InvalidOperationException(StringTable.Get(1246952410));
	}

	private Story3 GetStory()
	{
		return (Story3)this.GetParent();
	}
}
