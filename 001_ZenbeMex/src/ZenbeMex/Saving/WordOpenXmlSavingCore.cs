/*
 * Turns a package's mail merge source parts into custom XML parts on the base document. It goes
 * through the main part's relationships, and each one of the mail merge source type leads to
 * ExportDataSource. That method skips the main data source, copies a "mailMergeSource" part's text
 * into a new CustomXmlPart, and fills it from the related data part if one exists. If there is no
 * data part, it raises a data-loss warning instead.
 */
namespace ZenbeMex.Saving
{
	using ZenbeMex.MarkupLanguage.Wordprocessingml;
	using ZenbeMex.Markup;
	using ZenbeMex.MailMerging;
	using ZenbeMex.Notes;

	internal static class WordOpenXmlSavingCore
	{
		/// <summary>
		/// Collects custom XML parts containing mail merge data sources.
		/// </summary>
		/// <param name="doc">The document.</param>
        /// <param name="warningCallback">Warning callback.</param>
		internal static void ExportMailMergeDataSources(DocxPackage doc, IWarningCallback warningCallback)
		{
			PackagePart root = doc.GetMainPart();

			foreach (PackageRelationship element in root.GetRelationships())
			{
				if (element.GetRelationshipType() == doc.GetRelationshipTypes().GetMailMergeSource())
					WordOpenXmlSavingCore.ExportDataSource(doc, root.GetTargetUri(element), warningCallback);
			}
		}

        private static void ExportDataSource(DocxPackage doc, string uri,
            IWarningCallback warningCallback)
		{
			PackagePart p = doc.GetPart(uri);

			// Do not export the main data source.
			if (p.GetName() == "mailMergeMainDataSource")
				return;

			// Parts with any name other than the two checked here are ignored silently. A
			// "mailMergeSource" part is added to CustomXmlParts even when its data part is
			// missing, so its text is kept.
			if (p.GetName() == "mailMergeSource")
			{
				CustomXmlPart part = new CustomXmlPart();
				part.Data = EncodingHelper.GetBytes(p.GetText());

				PackagePart dataPart = doc.GetRelatedPart(p, doc.GetRelationshipTypes().GetMailMergeData());
				if (dataPart != null)
                {
						MailMergeDataSourceExporter.Export(dataPart.GetText(), part, warningCallback);
			    }
				else
                {
                    if (warningCallback != null)
                    {
                        warningCallback.Warning(new WarningInfo(WarningType.DataLoss, WarningSource.Docx,
                           string.Format("Could not read the mail merge data source {0}.", uri)));
                    }
                }

				doc.BaseDocument.CustomXmlParts.Add(part);
			}
		}
	}
}
