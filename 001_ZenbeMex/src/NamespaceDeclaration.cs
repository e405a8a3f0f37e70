/// <summary>
/// Writes a namespace declaration as a dictionary: one fixed entry, then the uri and prefix entries
/// through cnql. WriteTrailer writes nothing.
/// </summary>
internal sealed class NamespaceDeclaration : esv
{
	private readonly string prefix;

	private readonly string uri;

	public NamespaceDeclaration(string prefix, string uri)
	{
		this.prefix = prefix;
		this.uri = uri;
	}

	public override void WriteHeader(IBinaryWriter writer)
	{
		writer.BeginDictionary();
		writer.WriteStringEntry(StringTable2.Lookup(-2076965606), StringTable2.Lookup(-2076954053));
		writer.cnql(StringTable2.Lookup(-2076954095), uri);
		writer.cnql(StringTable2.Lookup(-2076954057), prefix);
		writer.EndDictionary();
	}

	public override void WriteTrailer(IClipboardLoader loader)
	{
	}
}
