/// <summary>
/// Converts a dictionary by ignoring its values and returning the attribute collection supplied at
/// construction.
/// </summary>
internal sealed class PageProvider : IDictionaryConverter {
	private readonly AttributeCollection3 attributes;

	public PageProvider(AttributeCollection3 attributes)
	{
		this.attributes = attributes;
	}

	public AttributeCollection3 Convert(System.Collections.IDictionary values)
	{
		return attributes;
	}
}
