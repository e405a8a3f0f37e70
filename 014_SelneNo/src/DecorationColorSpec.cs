/// <summary>
/// Describes the text-decoration color property, which is never hidden. An unset value, or the same
/// bwjz instance that serves as its default, resolves to the current Color property through the
/// parse context; any other value goes through the base resolution.
/// </summary>
internal sealed class DecorationColorSpec : ColorSpecBase
{
	public override string GetName()
	{
		return StringDecoder.DecodeString(312675874);
	}

	public override CssProperty GetColor()
	{
		return CssProperty.TextDecorationColor;
	}

	public override bool IsHidden()
	{
		return false;
	}

	public override ValueBase GetDefaultColor()
	{
		return ValueCatalog.StandardProperties.bwjz;
	}

	public override ValueBase ResolveColor(IDocumentContainer textEntity, ParseContext tagKeeper, string name, ItemTable styleMapper, ValueBase value, int codeOffset)
	{
		if (value == null || ReferenceEquals(value, ValueCatalog.StandardProperties.bwjz))
		{
			return tagKeeper.cshh(textEntity, name, tagKeeper.cshl(CssProperty.Color));
		}
		return base.ResolveColor(textEntity, tagKeeper, name, styleMapper, value, codeOffset);
	}
}
