/*
 * Copies each custom XML part of the source document into the saved package as a numbered item
 * with a numbered relationship, then serializes it.
 */
using System.IO;
using ZenbeMex.Markup;

internal static class CustomXmlPartExporter
{
	internal static void ExportCustomXmlParts(PackageSaver d)
	{
		// Both counters start at 1 and advance once per part, so each part gets matching numbers
		// in its two names.
		int itemIndex = 1;
		int relationshipIndex = 1;
		foreach (CustomXmlPart customXmlPart in d.SourceDocument.CustomXmlParts)
		{
			DocumentSource3 source = d.fbaa().duvu(d.fazl(), string.Format(StringTable.cgza(1247639904), itemIndex++), StringTable.cgza(1247037267), d.fbac().crdg());
			source.dlmo(new MemoryStream(customXmlPart.Data));
			string uri;
			DocumentWriter writer = d.fazh(source, string.Format(StringTable.cgza(1247639875), relationshipIndex++), StringTable.cgza(1247639841), d.fbac().creb(), out uri);
			vif.enoi(customXmlPart, writer, writer.GetMode() == ExportMode3.Strict);
		}
	}
}
