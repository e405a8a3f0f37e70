/// <summary>
/// Reads outline properties from a computed style: color and width are wrapped from the raw
/// property values, and the offset comes from GetFont with the OutlineOffset property.
/// </summary>
internal sealed class OutlineStyle : StyleResolverBase
{
	private OutlineStyle(ComputedStyle style)
		: base(style)
	{
	}

	internal static OutlineStyle Create(ComputedStyle style)
	{
		return new OutlineStyle(style);
	}

	public ColoredNode GetOutlineColor()
	{
		return ColoredNode.Create(GetPropertyValue(CssProperty2.OutlineColor));
	}

	public LengthValue GetOutlineWidth()
	{
		return LengthValue.Create(GetPropertyValue(CssProperty2.OutlineWidth));
	}

	public CssLength GetOutlineOffset()
	{
		return GetFont(CssProperty2.OutlineOffset);
	}
}
