/// <summary>
/// Before base loading, ensures the glyph table contains the default entry. It then asks the font
/// to collect the references of every glyph and gathers, without duplicates, those not yet in the
/// table. The collected glyphs are appended only after the scan, so the table is not changed while
/// it is being enumerated. References of newly added glyphs are not expanded in turn.
/// </summary>
internal sealed class ReferenceExpander : FontTableWriter2
{
    public override void LoadContent()
    {
        OffsetTable2 table = (OffsetTable2)(object)image;
        if (!table.Glyphs().ContainsEntry(PackedColor.GetDefault()))
        {
            table.Glyphs().AddEntry(PackedColor.GetDefault());
        }

        NotifyingEntryList references = new NotifyingEntryList();
        NotifyingEntryList missing = new NotifyingEntryList();
        foreach (GlyphBase glyph in table.Glyphs())
        {
            references.ClearEntries();
            ((FontFile5)(object)table.GetFont()).CollectReferences(glyph, references);
            if (references.Count > 0)
            {
                foreach (GlyphBase reference in references)
                {
                    if (!table.Glyphs().ContainsEntry(reference) && !missing.ContainsEntry(reference))
                    {
                        missing.AddEntry(reference);
                    }
                }
            }
        }

        foreach (GlyphBase glyph in missing)
        {
            if (!table.Glyphs().ContainsEntry(glyph))
            {
                table.Glyphs().AddEntry(glyph);
            }
        }

        base.LoadContent();
    }
}
