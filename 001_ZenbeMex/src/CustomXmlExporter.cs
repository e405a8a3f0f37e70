/// <summary>
/// Writes each custom XML part of the exporter's document into the package. For each part it adds
/// an entry that holds the part's raw bytes and is related to the main document entry. It then
/// creates a second XML entry that is related to that data entry, and writes the part's properties
/// into it. The two counters both advance once per part, so the data entry and the properties entry
/// for a part carry the same number. The writer's compat level decides the flag passed to the
/// properties writer.
/// </summary>
internal static class CustomXmlExporter
{
	internal static void ExportCustomXmlParts(PackageExporter exporter)
	{
		int partIndex = 1;
		int propsIndex = 1;
		System.Collections.Generic.IEnumerator<ZenbeMex.Markup.CustomXmlPart> enumerator = exporter.Document.CustomXmlParts.GetEnumerator();
		while (enumerator.MoveNext())
		{
			ZenbeMex.Markup.CustomXmlPart current = enumerator.Current;
			ArchiveEntry entry = exporter.GetPackage().AddEntry(exporter.GetDocumentEntry(), string.Format(StringTable2.Lookup(-2076399788), partIndex++), StringTable2.Lookup(-2076875341), exporter.GetRelationshipTypes().CustomXmlRelationship());
			entry.SetStream(new System.IO.MemoryStream(current.Data));
			string file;
			XmlWriter writer = exporter.CreateXmlWriter(entry, string.Format(StringTable2.Lookup(-2076399753), propsIndex++), StringTable2.Lookup(-2076399723), exporter.GetRelationshipTypes().CustomXmlPropsRelationship(), out file);
			CustomXmlPropertiesWriter.Write(current, writer, writer.GetLevel() == CompatMode.Element);
		}
	}
}
