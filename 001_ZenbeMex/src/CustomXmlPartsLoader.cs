/*
 * Walks every relationship of the package's main part whose type is the custom XML type. For each
 * one it reads the target part's bytes into a CustomXmlPart and fills its properties from the
 * related properties part. If that part is absent, it assigns a fresh GUID id and raises a
 * data-loss warning. Each part is then appended to the document's CustomXmlParts.
 */
using ZenbeMex;
using ZenbeMex.Markup;

internal static class CustomXmlPartsLoader
{
	internal static void LoadCustomXmlParts(PackageContext context, IWarningCallback warningCallback)
	{
		ArchiveEntry canonicalPartsRep = context.GetMainPart();
		foreach (PackageRelationship relationship in canonicalPartsRep.GetRelationships())
		{
			if (relationship.GetRelationshipType() == context.GetRelationshipTypes().GetCustomXmlType())
			{
				CustomXmlPartsLoader.LoadCustomXmlPart(context, canonicalPartsRep.GetTargetPath(relationship), warningCallback);
			}
		}
	}

	private static void LoadCustomXmlPart(PackageContext context, string partName, IWarningCallback warningCallback)
	{
		// A part is skipped unless its content type equals the second looked-up string. The first
		// comparison returns early for one other specific type.
		ArchiveEntry entry = context.GetEntry(partName);
		if (entry.GetContentType() == StringTable2.Lookup(-2076759064))
		{
			return;
		}
		if (!(entry.GetContentType() == StringTable2.Lookup(-2076875341)))
		{
			return;
		}
		CustomXmlPart customXmlPart = new CustomXmlPart();
		customXmlPart.Data = StreamUtil.ReadAllBytes(entry.GetStream());
		ArchiveEntry propertiesEntry = context.GetRelatedEntry(entry, context.GetRelationshipTypes().GetCustomXmlPropertiesType());
		if (propertiesEntry == null)
		{
			if (warningCallback != null)
			{
				warningCallback.Warning(new WarningInfo(WarningType.DataLoss, WarningSource.Docx, string.Format(StringTable2.Lookup(-2076356940), partName)));
			}
			// Without a properties part the id comes from a new GUID, so loading the same package
			// twice gives different ids. The warning is only raised when a callback is set.
			customXmlPart.Id = GuidFactory.NewGuid(new object[0]).ToString();
		}
		else
		{
			CustomXmlWriter.ReadProperties(propertiesEntry.GetStream(), customXmlPart, warningCallback);
		}
		context.Document.CustomXmlParts.Add(customXmlPart);
	}
}
