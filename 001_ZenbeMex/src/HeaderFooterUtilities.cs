/// <summary>
/// Reads tokens from a document context while aaux matches a fixed name. It sends one token kind to
/// ayf.agqf, calls aauy for unrecognised tokens, and reports a major formatting loss warning for
/// two other kinds. Afterwards, every numbering item that names another existing item receives a
/// clone of that item's primary and even headers and footers, but only for types it lacks.
/// </summary>
internal static class HeaderFooterUtilities
{
	internal static void ProcessDocument(DocumentContext3 context)
	{
		TokenReader4 reader = context.GetCurrentToken();
		while (reader.aaux(StringTable.cgza(1247345993)))
		{
			string text = reader.aavj();
			if (text == StringTable.cgza(1247346245))
			{
				ayf.agqf(context);
				continue;
			}
			if (text != StringTable.cgza(1247346022) && text != StringTable.cgza(1247346073))
			{
				reader.aauy();
				continue;
			}
			context.czir(ZenbeMex.WarningType.MajorFormattingLoss, true, StringTable.cgza(1247345993));
		}
		InheritHeadersFooters(context.GetNumbering());
	}

	private static void InheritHeadersFooters(NumberingContext numbering)
	{
		foreach (NodeCursor6 item in numbering)
		{
			if (!StringHelper.dwlf(item.egmq()))
			{
				continue;
			}
			NodeCursor6 source = numbering[item.egmq()];
			if (source != null)
			{
				InheritHeaderFooter(item, source, ZenbeMex.HeaderFooterType.HeaderPrimary);
				InheritHeaderFooter(item, source, ZenbeMex.HeaderFooterType.FooterPrimary);
				InheritHeaderFooter(item, source, ZenbeMex.HeaderFooterType.HeaderEven);
				InheritHeaderFooter(item, source, ZenbeMex.HeaderFooterType.FooterEven);
			}
		}
	}

	private static void InheritHeaderFooter(NodeCursor6 target, NodeCursor6 source, ZenbeMex.HeaderFooterType type)
	{
		ZenbeMex.HeaderFooter headerFooter = source.egmr().HeadersFooters[type];
		if (headerFooter != null && target.egmr().HeadersFooters[type] == null)
		{
			target.egmr().HeadersFooters.Add(headerFooter.Clone(true));
		}
	}
}
