/// <summary>
/// TIFF attribute set whose name and string form both come from the same resource string; it is
/// never special.
/// </summary>
internal sealed class NamedToken : TiffAttributeSet
{
	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922801570);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsSpecial()
	{
		return false;
	}

	public override string ToString()
	{
		return ToAttributeString(ResourceStrings2.GetString(-922801570));
	}
}
