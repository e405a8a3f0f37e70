/*
 * Equality holds only against another EqualityKey; in that case it defers to the base comparison.
 */
using System;

internal sealed class EqualityKey : LayoutNode
{
	public override bool Equals(object other)
	{
		if (!(other is EqualityKey))
		{
			return false;
		}
		return base.Equals(other);
	}
}
