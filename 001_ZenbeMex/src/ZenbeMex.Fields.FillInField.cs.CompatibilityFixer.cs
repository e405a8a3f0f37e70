/*
 * Reads one level of child elements from the document reader, then fills in missing headers and
 * footers between sections. Children with one name are handed to FieldCleaner.Remove. Children
 * with either of two other names add a MajorFormattingLoss warning and are skipped. All others are
 * skipped silently. The sections are processed only after the reader loop ends.
 */
using ZenbeMex;

internal static class CompatibilityFixer
{
    internal static void execute(DocumentContext9 context)
    {
        PathDataStream reader = context.GetReader();
        while (reader.ReadChild(StringTable2.Lookup(-2076583589)))
        {
            string text = reader.GetLocalName();
            if (text == StringTable2.Lookup(-2076301737))
            {
                FieldCleaner.Remove(context);
                continue;
            }

            if (text == StringTable2.Lookup(-2076583632)
                || text == StringTable2.Lookup(-2076301589))
            {
                context.AddWarning(WarningType.MajorFormattingLoss, true, StringTable2.Lookup(-2076583589));
                reader.SkipToEnd();
                continue;
            }

            reader.SkipToEnd();
        }

        execute(context.GetSections());
    }

    private static void execute(NamedSectionList fields)
    {
        foreach (SectionInfo field in fields)
        {
            if (StringHelper.IsValid(field.GetFooterText()))
            {
                // The footer text is used as a key into the same section list. When no section has
                // that key, this section is left unchanged.
                SectionInfo fieldWithSameIdentifier = fields[field.GetFooterText()];
                if (fieldWithSameIdentifier != null)
                {
                    execute(field, fieldWithSameIdentifier, HeaderFooterType.HeaderPrimary);
                    execute(field, fieldWithSameIdentifier, HeaderFooterType.FooterPrimary);
                    execute(field, fieldWithSameIdentifier, HeaderFooterType.HeaderEven);
                    execute(field, fieldWithSameIdentifier, HeaderFooterType.FooterEven);
                }
            }
        }
    }

    private static void execute(SectionInfo field, SectionInfo fieldWithSameIdentifier, HeaderFooterType type)
    {
        HeaderFooter hf = fieldWithSameIdentifier.GetSection().HeadersFooters[type];
        // This only fills empty slots: a header or footer this section already has is never
        // replaced. The added node comes from Clone(true), not the other section's own node.
        if (hf != null && field.GetSection().HeadersFooters[type] == null)
        {
            field.GetSection().HeadersFooters.Add(hf.Clone(true));
        }
    }
}
