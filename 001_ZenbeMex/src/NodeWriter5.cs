/// <summary>
/// Writes a qei node as one XML element through the context's writer, and writes nothing when the
/// node is null. Between opening and closing the element it writes four attributes. One of them is
/// the DrawingML main namespace, chosen by whether the context resolves to strict compat mode. It
/// then writes each chart, each ItemList2 inside its own element and the named entries, and finally
/// calls eycw on the writer.
/// </summary>
internal static class NodeWriter5
{
	internal static void WriteNode(qei d, ChartContext3 e)
	{
		if (d == null)
		{
			return;
		}
		XmlWriter tzz = e.clni();
		tzz.efsg(StringTable2.Lookup(-2076319255));
		tzz.cmvb(StringTable2.Lookup(-2076319715), StringTable2.Lookup(-2076319730));
		tzz.cmvb(StringTable2.Lookup(-2076319668), NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLMain, CompatMode.Strict == e.GetResolver()));
		tzz.cmvb(StringTable2.Lookup(-2076322243), d.doao());
		tzz.cmvb(StringTable2.Lookup(-2076903949), d.doap());
		if (d.doam() != null)
		{
			foreach (ColorConverter4 item in d.doam())
			{
				ChartXmlWriter.WriteChart(item, (IDocumentContext2)e);
			}
		}
		if (d.doan() != null)
		{
			foreach (ItemList2 item2 in d.doan())
			{
				WriteItemList(item2, e);
			}
		}
		ChartPartWriter.WriteNamedEntries(StringTable2.Lookup(-2076874028), d.ackg(), (IDocumentContext2)e);
		tzz.efsh(StringTable2.Lookup(-2076319255));
		tzz.eycw();
	}

	private static void WriteItemList(ItemList2 d, ChartContext3 e)
	{
		XmlWriter tzz = e.clni();
		tzz.efsg(StringTable2.Lookup(-2076319618));
		Broadcaster.Broadcast(StringTable2.Lookup(-2076887082), d.GetItems(), e);
		tzz.efsh(StringTable2.Lookup(-2076319618));
	}
}
