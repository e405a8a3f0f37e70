/// <summary>
/// Exposes a font-face entry's CSS descriptors through document-property getters, backed by a
/// property collection owned by this instance. Each getter looks up the key that
/// donl().GetSource().ewfb gives for one CSS property: title is font-family, Source is src, subject
/// is font-style, keywords is font-weight, comments is font-stretch and company is font-variant.
/// GetName fills a resource format string with the collection's default value.
/// </summary>
internal sealed class FontDescriptor2 : ComponentBase, IDocumentProperties, IDrawingTemplate, IStyleInfo
{
	private EntryCollection10 properties;

	public FontDescriptor2(XmlBindingContext context, IStyleInfo parent)
		: base(context, parent, 5)
	{
		properties = new WrappedSourceBlock(this);
	}

	public override string GetName()
	{
		string text = ResourceStrings2.GetString(-923509341);
		return string.Format(text, properties.GetDefault());
	}

	public IStringList GetDefaults()
	{
		return properties;
	}

	public string GetTitle()
	{
		return properties[donl().GetSource().ewfb(CssProperty.FontFamily)];
	}

	public string Source()
	{
		return properties[donl().GetSource().ewfb(CssProperty.Src)];
	}

	public string GetSubject()
	{
		return properties[donl().GetSource().ewfb(CssProperty.FontStyle)];
	}

	public string GetKeywords()
	{
		return properties[donl().GetSource().ewfb(CssProperty.FontWeight)];
	}

	public string GetComments()
	{
		return properties[donl().GetSource().ewfb(CssProperty.FontStretch)];
	}

	public string GetCompany()
	{
		return properties[donl().GetSource().ewfb(CssProperty.FontVariant)];
	}
}
