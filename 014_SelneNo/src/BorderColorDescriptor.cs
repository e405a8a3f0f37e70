/// <summary>
/// Describes a border color property that falls back to the text color: a null value or either of
/// two shared catalog values resolves against the context's Color property instead of going to the
/// base resolution.
/// </summary>
internal sealed class BorderColorDescriptor: ColorSpecBase
{
	[System.Runtime.CompilerServices.SpecialName]
	public override string GetLabel()		=> StringDecoder.DecodeString(312701797);

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetBorderColorKey()		=> CssProperty.BorderLeftColor;

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsDefaultStyle()		=> false;
	public override ValueBase GetDefaultValue()
	{
		return ValueCatalog.StandardProperties.bwjz;
	}

	public override ValueBase ResolveColor(IDocumentContainer container, ParseContext context, string name, ItemTable table, ValueBase value, int index)
	{
		// The casts to object make these reference checks, so only those exact catalog instances
		// take the fallback, not equal copies.
		if (value == null || (object)ValueCatalog.StandardProperties.bwjz == (object)value || (object)ValueCatalog.StandardProperties.bvkw == (object)value)
		{
			return context.cshh(container, name, context.cshl(CssProperty.Color));
		}

		return base.ResolveColor(container, context, name, table, value, index);
	}
}
