/// <summary>
/// Link tagger whose items are new rym instances built from their index.
/// </summary>
internal sealed class RymListProvider : LinkTagger<rym>
{
	internal RymListProvider(ZenbeMex.Saving.HtmlSaveOptions options)
		: base(options)
	{
	}

	protected override rym CreateItem(int index)
	{
		return new rym(index);
	}
}
