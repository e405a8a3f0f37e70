/// <summary>
/// Describes the border radius style property, whose value may not be empty.
/// </summary>
internal sealed class BorderRadiusDescriptor : PropertyBinderBase
{
	public override string GetName()
	{
		return StringDecoder.DecodeString(312674327);
	}

	public override CssProperty GetKind()
	{
		return CssProperty.BorderRadius;
	}

	public override bool IsEmptyAllowed()
	{
		return false;
	}
}
