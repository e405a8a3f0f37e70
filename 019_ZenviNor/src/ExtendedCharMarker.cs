internal sealed partial class ExtendedCharMarker : MeshShape
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override BoundedDrawable2 CreateContext()
	{
		// The drawable wraps a new ExtendedCharMarker built from this one, not this instance.
		ArcDrawable2 drawable = new ArcDrawable2(new ExtendedCharMarker(this));
		return drawable;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override byte GetKind()
	{
		// The kind byte is the character code of 'E'.
		return System.Convert.ToByte('E');
	}
}
