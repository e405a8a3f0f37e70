/*
 * Creates an ArcDrawable2 that wraps a new ItemProvider built from this instance, and reports its
 * kind byte as 'e', which is 101.
 */
using System;

internal sealed partial class ItemProvider : MeshShape
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override BoundedDrawable2 CreateContext()
	{
		return new ArcDrawable2(new ItemProvider(this));
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override byte GetKind()
	{
		return Convert.ToByte('e');
	}
}
