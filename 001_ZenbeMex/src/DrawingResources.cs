/// <summary>
/// Holds a BoolParser context and three string-keyed dictionaries of span, table and list styles,
/// each created empty in the constructor. No member replaces a dictionary, so callers add and look
/// up styles in the returned instances.
/// </summary>
internal sealed class DrawingResources
{
	private readonly BoolParser context;

	private readonly StringKeyedDictionary<SpanStyle> spanStyles;

	private readonly StringKeyedDictionary<TableStyle2> tableStyles;

	private readonly StringKeyedDictionary<ListStyle> listStyles;

	public DrawingResources(BoolParser context)
	{
		this.context = context;
		spanStyles = new StringKeyedDictionary<SpanStyle>();
		tableStyles = new StringKeyedDictionary<TableStyle2>();
		listStyles = new StringKeyedDictionary<ListStyle>();
	}

	public BoolParser Context()
	{
		return context;
	}

	public StringKeyedDictionary<SpanStyle> SpanStyles()
	{
		return spanStyles;
	}

	public StringKeyedDictionary<TableStyle2> TableStyles()
	{
		return tableStyles;
	}

	public StringKeyedDictionary<ListStyle> ListStyles()
	{
		return listStyles;
	}
}
