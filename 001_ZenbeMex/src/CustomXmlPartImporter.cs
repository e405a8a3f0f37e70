/*
 * Imports into the document's CustomXmlParts each part that the main part links through the custom
 * XML relationship type. For each such part it checks the content type, reads the part's bytes,
 * and takes the id and other properties from a related properties part when one exists.
 */
using System;

internal static class CustomXmlPartImporter {
	internal static void ImportCustomXmlParts(DocumentContext context, ZenbeMex.IWarningCallback warningCallback) {
		DocumentSource3 mainPart = context.GetMainPart();
		foreach (CustomXmlPartRef relationship in mainPart.GetRelationships()) {
			if (relationship.GetRelationshipType() == context.GetRelationshipTypes().GetCustomXmlType()) {
				ImportCustomXmlPart(context, mainPart.ResolveTarget(relationship), warningCallback);
			}
		}
	}
	private static void ImportCustomXmlPart(DocumentContext context, string partName, ZenbeMex.IWarningCallback warningCallback) {
		DocumentSource3 part = context.GetPart(partName);
		// Only a part whose content type equals the second string below goes on to be imported;
		// any other part is skipped silently, with no warning.
		if (part.GetContentType() == StringTable.GetString(1247153567)) {
			return;
		}
		if (part.GetContentType() != StringTable.GetString(1247037267)) {
			return;
		}
		ZenbeMex.Markup.CustomXmlPart customXmlPart = new ZenbeMex.Markup.CustomXmlPart();
		customXmlPart.Data = StreamHelper2.ReadAllBytes(part.GetStream());
		DocumentSource3 propertiesPart = context.GetRelatedPart(part, context.GetRelationshipTypes().GetCustomXmlPropertiesType());
		if (propertiesPart == null) {
			if (warningCallback != null) {
				warningCallback.Warning(new ZenbeMex.WarningInfo(ZenbeMex.WarningType.DataLoss, ZenbeMex.WarningSource.Docx, string.Format(StringTable.GetString(1247567872), partName)));
			}
			// Without a properties part the part is still imported, under a newly generated GUID
			// id; the warning is raised only when a callback was supplied.
			customXmlPart.Id = GuidFactory.NewGuid(System.Array.Empty<object>()).ToString();
		} else {
			CustomXmlMerger.ReadProperties(propertiesPart.GetStream(), customXmlPart, warningCallback);
		}
		context.Document.CustomXmlParts.Add(customXmlPart);
	}
}
