/// <summary>
/// Supplies fixed URI strings for an XPS package, one per override, with no state. The first is the
/// package core-properties relationship type, and the other eight are XPS schema namespaces.
/// Callers choose a URI by the override they call.
/// </summary>
internal sealed class XpsNamespaces2 : StringTable
{
	public override string __n3a454d7964ade22debc82b51()
	{
		return "http://schemas.openxmlformats.org/package/2006/relationships/metadata/core-properties";
	}

	public override string GetSubtitleText()
	{
		return "http://schemas.microsoft.com/xps/2005/06/signature-definitions";
	}

	public override string GetBodyText()
	{
		return "http://schemas.microsoft.com/xps/2005/06/discard-control";
	}

	public override string GetLabelText()
	{
		return "http://schemas.microsoft.com/xps/2005/06/documentstructure";
	}

	public override string __n8ca9c537bdbe5553d4818a6d()
	{
		return "http://schemas.microsoft.com/xps/2005/06/printticket";
	}

	public override string GetSuffixText()
	{
		return "http://schemas.microsoft.com/xps/2005/06/required-resource";
	}

	public override string GetHintText()
	{
		return "http://schemas.microsoft.com/xps/2005/06/restricted-font";
	}

	public override string GetErrorText()
	{
		return "http://schemas.microsoft.com/xps/2005/06/fixedrepresentation";
	}

	public override string GetNoticeText()
	{
		return "http://schemas.microsoft.com/xps/2005/06/storyfragments";
	}
}
