/*
 * Group item whose equality compares its shape lists through EqualityHelper.bvaz; range
 * enumeration throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class ShapeGroup2 : EqualityHelper
{
	private readonly List<GroupKey> shapes;

	[SpecialName]
	public override ItemKind4 GetKind()
	{
		return ItemKind4.Group;
	}

	public List<GroupKey> GetShapes()
	{
		return shapes;
	}

	public override IEnumerable<IndexRange2> __n57decdeb53b2ad117126ad6c()
	{
		throw new NotSupportedException();
	}

	public override bool Equals(EqualityHelper clip)
	{
		// The same instance is equal at once, and any object that is not a ShapeGroup2 is unequal.
		if (this == clip)
		{
			return true;
		}
		ShapeGroup2 other = clip as ShapeGroup2;
		if (other == null)
		{
			return false;
		}
		return EqualityHelper.bvaz(GetShapes(), other.GetShapes());
	}
}
