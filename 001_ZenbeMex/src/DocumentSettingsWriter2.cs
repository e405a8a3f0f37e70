/// <summary>
/// Writes a document's settings and content through the context's ElementWriter: fixed keywords,
/// default font indices, optional proofing states, then the body. The body and lists are rendered
/// first into a memory buffer. Paragraph, color and table output is then written to the real
/// target, and the buffered body is appended after it. Headers, note settings, an optional
/// signature and an optional generator group follow. WriteBodyToBuffer swaps the writer's target
/// for the buffer and restores the original before returning, so callers keep writing where they
/// were.
/// </summary>
internal sealed class DocumentSettingsWriter2
{
    public DocumentSettingsWriter2() { }

    internal static void WriteDocument(ExportContext d)
    {
        ElementWriter e = d.GetWriter();
        e.WriteKeyword(StringTable.GetString(1247400377));
        e.WriteKeyword(StringTable.GetString(1247298997));
        e.WriteKeyword(StringTable.GetString(1247400373));
        e.WriteKeyword(StringTable.GetString(1247400346));
        ZenbeMex.StyleCollection x = d.GetDocument().Styles;
        PropertyBag4 y = x.GetDefaultFontProperties();
        // Only the default font is resolved through GetFontIndex with a fallback name; the
        // following entries resolve theme font references through GetThemeFontIndex.
        e.WriteKeyword(StringTable.GetString(1247298825), d.GetFontIndex(y.DefaultFont(), StringTable.GetString(1247023566)));
        e.WriteKeyword(StringTable.GetString(1247298842), d.GetThemeFontIndex(y.AsciiFont()));
        e.WriteKeyword(StringTable.GetString(1247298808), d.GetThemeFontIndex(y.EastAsianFont()));
        e.WriteKeyword(StringTable.GetString(1247298911), d.GetThemeFontIndex(y.BidiFont()));
        e.WriteKeyword(StringTable.GetString(1247298977), d.GetThemeFontIndex((ThemeFontReference)x.GetDefaultFontProperties().GetProperty(230)));
        e.WriteKeyword(StringTable.GetString(1247400343));
        if (d.IsProofingExported()) { WriteProofingSettings(d); }

        // Font infos from the settings are merged into the document before the body and tables are
        // rendered, so those writers see the merged set.
        UpdateFontInfos(d.GetDocument());
        // The body is rendered here, but its bytes are emitted only after the paragraph, color and
        // table output below.
        System.IO.MemoryStream @as = WriteBodyToBuffer(d);
        ParagraphWriter.Write(d);
        PaletteWriter.WriteColorTable(d);
        TableWriter2.Write(d);
        // Pending output is flushed first so the buffered body lands after everything already
        // written, not interleaved with it.
        e.FlushPending();
        e.GetTarget().WriteStream(@as);
        HeaderWriter2.Write(d);
        NoteWriter.WriteFootnoteSettings(d);
        NoteWriter.WriteEndnoteSettings(d);
        if (d.GetState().HasSignature) { SignatureWriter4.Write(d); }

        // The generator group is written only when the save options ask for it.
        if (d.GetSaveOptions().ExportGeneratorName)
        {
            e.WriteLineBreak();
            e.WriteGroup(StringTable.GetString(1247400321), StringTable.GetString(1247641068));
            e.WriteLineBreak();
        }
    }

    private static void WriteProofingSettings(ExportContext d)
    {
        ProofingSettings e = d.GetDocument().GetSettings().Proofing;
        WriteProofingState(d, e.SpellingState, StringTable.GetString(1247298799));
        WriteProofingState(d, e.GrammarState, StringTable.GetString(1247298782));
        WriteProofingState(d, e.HyphenationState, StringTable.GetString(1247298755));
    }

    /// <summary>
    /// A NoProof state writes nothing; any other state is written as its integer enum value under
    /// the given keyword.
    /// </summary>
    private static void WriteProofingState(ExportContext d, ColorValue3 e, string x) { if (e != ColorValue3.NoProof) { d.GetWriter().WriteKeyword(x, (int)e); } }

    private static void UpdateFontInfos(ZenbeMex.DocumentBase d) { d.FontInfos.Merge(d.GetSettings().FontSettings.GetFontInfos()); }

    private static System.IO.MemoryStream WriteBodyToBuffer(ExportContext d)
    {
        ElementWriter y = d.GetWriter();
        // Flushing before the swap sends pending output to the original target rather than into
        // the buffer.
        y.FlushPending();
        IOutputTarget e = y.GetTarget();
        System.IO.MemoryStream x = new System.IO.MemoryStream();
        y.SetTarget(new StreamTextWriter(x));
        ContentWriter4 by = new ContentWriter4();
        by.Write(d);
        ListWriter2 @as = new ListWriter2();
        @as.Write(d);
        // Flush into the buffer, then restore the saved target; the returned stream is written out
        // by the caller.
        y.FlushPending();
        y.SetTarget(e);
        return x;
    }
}
