/// <summary>
/// Reads a count as header data, plus one extra byte when the encoding label equals one resource
/// string.
/// </summary>
internal sealed class CadPlaceholderHandler : CadDictionaryHandler
{
	protected override void OnReadHeaderData()
	{
		this.ReadCount();
	}

	protected override void OnReadExtraData()
	{
		if (this.GetEncoding().GetLabel() == ResourceStrings2.GetString(-923302588))
		{
			this.ReadByteValue();
		}
	}
}
