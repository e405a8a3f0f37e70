/// <summary>
/// Writes footnote and endnote references and bodies in two passes joined by indexed names. In the
/// first pass VisitFootnote writes a bookmark and a linked reference run for each footnote or
/// endnote, queues a NoteEntry per type and skips the note body. Run then marks the second pass
/// and, for each type with queued entries, writes a separator element and then one element per
/// entry, selecting its footnote for output. While a body is written, a matching custom-mark run is
/// detached and later restored, and ApplyPendingFormat or ApplyPendingSpecialFormat writes the
/// pending back-link reference. The document must be visited before Run is called.
/// </summary>
internal sealed class NoteNumberingVisitor2
{
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly ISelectionTarget target;
    private readonly FieldCodeWriter codeWriter;
    private readonly FieldScope fieldScope;
    private readonly FontStyler fontStyler;
    private readonly IListNumbering footnoteNumbering;
    private readonly IListNumbering endnoteNumbering;
    /// <summary>
    /// Per-type counters starting at 1 that suffix every bookmark, link and anchor name; they
    /// advance for every note, auto or not.
    /// </summary>
    private int footnoteIndex;
    private int endnoteIndex;
    /// <summary>
    /// Displayed numbers for auto-numbered notes; they start at each numbering's StartNumber and
    /// advance only for auto notes.
    /// </summary>
    private int footnoteNumber;
    private int endnoteNumber;
    private readonly bool writeNumberingInfo;
    private readonly System.Collections.Generic.List<NoteEntry> footnoteEntries;
    private readonly System.Collections.Generic.List<NoteEntry> endnoteEntries;
    /// <summary>
    /// False while references are written during the document pass, true while Run writes the note
    /// bodies.
    /// </summary>
    private bool isWritingNotes;
    private NoteEntry currentEntry;
    /// <summary>
    /// Set per entry in WriteEntries and cleared once its back-link reference is written, so this
    /// happens at most once per entry.
    /// </summary>
    private bool isFormatPending;
    /// <summary>
    /// Holds at most one detached reference-mark run between DetachReferenceMark and
    /// RestoreReferenceMark.
    /// </summary>
    private ZenbeMex.Run removedReferenceRun;

    internal NoteNumberingVisitor2(ISelectionTarget target, FieldCodeWriter codeWriter, FieldScope fieldScope, FontStyler fontStyler, IListNumbering footnoteNumbering, IListNumbering endnoteNumbering, bool writeNumberingInfo)
    {
        this.target = target;
        this.codeWriter = codeWriter;
        this.fieldScope = fieldScope;
        this.fontStyler = fontStyler;
        this.footnoteNumbering = footnoteNumbering;
        this.endnoteNumbering = endnoteNumbering;
        footnoteIndex = 1;
        endnoteIndex = 1;
        footnoteNumber = footnoteNumbering.StartNumber;
        endnoteNumber = endnoteNumbering.StartNumber;
        this.writeNumberingInfo = writeNumberingInfo;
        footnoteEntries = new System.Collections.Generic.List<NoteEntry>();
        endnoteEntries = new System.Collections.Generic.List<NoteEntry>();
    }

    internal void Run()
    {
        isWritingNotes = true;
        WriteNotes(ZenbeMex.Notes.FootnoteType.Footnote);
        WriteNotes(ZenbeMex.Notes.FootnoteType.Endnote);
        isWritingNotes = false;
    }

    internal ZenbeMex.VisitorAction VisitFootnote(ZenbeMex.Notes.Footnote footnote)
    {
        if (!IsSupported(footnote))
        {
            return ZenbeMex.VisitorAction.SkipThisNode;
        }
        if (isWritingNotes)
        {
            return DetachReferenceMark(footnote);
        }
        // The bookmark is named with the index before WriteReference increments it, so one note's
        // bookmark, link, anchor and back-link share it: all of the third footnote's names end in
        // the formatted 3.
        fieldScope.WriteBookmark(GetReferenceBookmarkName(footnote.FootnoteType), ZenbeMex.NodeType.Footnote);
        return WriteReference(footnote);
    }

    internal ZenbeMex.VisitorAction RestoreReferenceMark(ZenbeMex.Notes.Footnote footnote)
    {
        if (!IsSupported(footnote))
        {
            return ZenbeMex.VisitorAction.SkipThisNode;
        }
        if (isWritingNotes && removedReferenceRun != null)
        {
            // The detached run goes back in front of the paragraph's current first run, restoring
            // the original order.
            footnote.FirstParagraph.InsertBefore<ZenbeMex.Run>(removedReferenceRun, (ZenbeMex.Node)footnote.FirstParagraph.GetFirstRun());
            removedReferenceRun = null;
        }
        return ZenbeMex.VisitorAction.Continue;
    }

    internal void ApplyPendingFormat()
    {
        if (!isWritingNotes)
        {
            return;
        }
        // A custom-mark note gets its back-link in the footnote's own font here; an auto note
        // waits for ApplyPendingSpecialFormat and uses the special character's font.
        if (isFormatPending && !currentEntry.GetFootnote().IsAuto)
        {
            WritePendingReference(currentEntry.GetFootnote().Font);
            isFormatPending = false;
        }
    }

    internal void ApplyPendingSpecialFormat(ZenbeMex.SpecialChar specialChar)
    {
        if (!isWritingNotes)
        {
            return;
        }
        if (isFormatPending && currentEntry.GetFootnote().IsAuto)
        {
            WritePendingReference(specialChar.Font);
            isFormatPending = false;
        }
    }

    private void WriteNotes(ZenbeMex.Notes.FootnoteType type)
    {
        // No separator or entries are written for a type with nothing queued.
        if (GetEntries(type).Count > 0)
        {
            WriteSeparator(type);
            WriteEntries(type);
        }
    }

    private static bool IsSupported(ZenbeMex.Notes.Footnote footnote)
    {
        return footnote.FootnoteType == ZenbeMex.Notes.FootnoteType.Footnote || footnote.FootnoteType == ZenbeMex.Notes.FootnoteType.Endnote;
    }

    private void WriteEntries(ZenbeMex.Notes.FootnoteType type)
    {
        foreach (NoteEntry entry in GetEntries(type))
        {
            currentEntry = entry;
            // The flag is raised before the footnote is selected, so the format hooks can write
            // the back-link while this entry is current.
            isFormatPending = true;
            target.Select().StartElement(StringTable2.Lookup(-2076874210));
            target.Select().WriteAttribute(StringTable2.Lookup(-2076903949), entry.GetAnchorName());
            if (writeNumberingInfo)
            {
                AttributeBuilder attributes = new AttributeBuilder();
                // IsAuto is written as 1 or 0.
                attributes.Set(StringTable2.Lookup(-2076234465), (double)System.Convert.ToInt32(entry.GetFootnote().IsAuto));
                target.GetStyle().AddAttributes(attributes);
            }
            target.Select((ZenbeMex.Node)entry.GetFootnote());
            target.Select().EndElement(StringTable2.Lookup(-2076874210));
            currentEntry = null;
        }
        // Clearing the list means a later Run writes nothing for this type.
        GetEntries(type).Clear();
    }

    private void WriteSeparator(ZenbeMex.Notes.FootnoteType type)
    {
        target.Select().StartElement(StringTable2.Lookup(-2076906007), NodeKind2.Block);
        AttributeBuilder attributes = new AttributeBuilder();
        attributes.SetPercent(StringTable2.Lookup(-2076904362), 33d);
        attributes.Set(StringTable2.Lookup(-2076904322), 1d, LengthUnit.Point);
        attributes.Set(StringTable2.Lookup(-2076430212), StringTable2.Lookup(-2076939395));
        if (writeNumberingInfo)
        {
            // With numbering info enabled, the separator also carries the note type, number style
            // and start number as numbers.
            attributes.Set(StringTable2.Lookup(-2076237278), (double)(int)type);
            attributes.Set(StringTable2.Lookup(-2076237238), (double)(int)GetNumberStyle(type));
            attributes.Set(StringTable2.Lookup(-2076237205), (double)GetStartNumber(type));
        }
        target.GetStyle().AddAttributes(attributes);
        target.Select().EndElement(StringTable2.Lookup(-2076906007));
    }

    private int GetStartNumber(ZenbeMex.Notes.FootnoteType type)
    {
        // Any type other than Footnote uses endnote numbering; GetNumberStyle and GetCurrentNumber
        // send any type other than Endnote to footnote numbering, which agrees for the two
        // supported types.
        if (type != ZenbeMex.Notes.FootnoteType.Footnote)
        {
            return endnoteNumbering.StartNumber;
        }
        return footnoteNumbering.StartNumber;
    }

    private ZenbeMex.VisitorAction DetachReferenceMark(ZenbeMex.Notes.Footnote footnote)
    {
        // Only a custom-mark note whose first run's text equals its ReferenceMark loses that run,
        // since the pending back-link already writes the mark; the run is kept for
        // RestoreReferenceMark.
        if (!footnote.IsAuto)
        {
            ZenbeMex.Paragraph paragraph = footnote.FirstParagraph;
            if (paragraph.GetFirstRun() != null && paragraph.GetFirstRun().Text == footnote.ReferenceMark)
            {
                removedReferenceRun = paragraph.GetFirstRun();
                paragraph.GetFirstRun().Remove();
            }
        }
        return ZenbeMex.VisitorAction.Continue;
    }

    private ZenbeMex.VisitorAction WriteReference(ZenbeMex.Notes.Footnote footnote)
    {
        // The text is built before the counters move, so it uses this note's number.
        string referenceText = GetReferenceText(footnote);
        NoteEntry entry = new NoteEntry(referenceText, GetAnchorName(footnote.FootnoteType), GetBackLinkName(footnote.FootnoteType), footnote);
        GetEntries(footnote.FootnoteType).Add(entry);
        codeWriter.Begin(GetReferenceLinkName(footnote.FootnoteType), true, false);
        fontStyler.WriteRun(footnote.Font, referenceText);
        codeWriter.End();
        // Example with start 1 and footnotes auto, custom, auto: the indexes are 1, 2 and 3, while
        // the auto notes show numbers 1 and 2.
        IncrementIndex(footnote.FootnoteType);
        if (footnote.IsAuto)
        {
            this.IncrementNumber(footnote.FootnoteType);
        }
        // Skipping the node keeps the note body out of the main text; Run writes it later.
        return ZenbeMex.VisitorAction.SkipThisNode;
    }

    private System.Collections.Generic.List<NoteEntry> GetEntries(ZenbeMex.Notes.FootnoteType type)
    {
        if (type != ZenbeMex.Notes.FootnoteType.Footnote)
        {
            return endnoteEntries;
        }
        return footnoteEntries;
    }

    private void IncrementIndex(ZenbeMex.Notes.FootnoteType type)
    {
        if (type == ZenbeMex.Notes.FootnoteType.Footnote)
        {
            footnoteIndex++;
            return;
        }
        endnoteIndex++;
    }

    private void IncrementNumber(ZenbeMex.Notes.FootnoteType type)
    {
        if (type == ZenbeMex.Notes.FootnoteType.Footnote)
        {
            footnoteNumber++;
            return;
        }
        endnoteNumber++;
    }

    private void WritePendingReference(ZenbeMex.Font font)
    {
        codeWriter.Begin(currentEntry.GetBackLinkName(), true, false);
        fontStyler.WriteRun(font, currentEntry.GetReferenceText());
        codeWriter.End();
    }

    private string GetReferenceText(ZenbeMex.Notes.Footnote footnote)
    {
        // Both branches pass their value through the same format string: an auto note's current
        // number in the type's number style, or else the custom mark.
        if (footnote.IsAuto)
        {
            string number = NumberFormatter.FormatInt(GetCurrentNumber(footnote.FootnoteType), GetNumberStyle(footnote.FootnoteType), true);
            return string.Format(StringTable2.Lookup(-2076259413), (object)number);
        }
        return string.Format(StringTable2.Lookup(-2076259413), (object)footnote.ReferenceMark);
    }

    private ZenbeMex.NumberStyle GetNumberStyle(ZenbeMex.Notes.FootnoteType type)
    {
        if (type != ZenbeMex.Notes.FootnoteType.Endnote)
        {
            return footnoteNumbering.NumberStyle;
        }
        return endnoteNumbering.NumberStyle;
    }

    private int GetCurrentNumber(ZenbeMex.Notes.FootnoteType type)
    {
        if (type != ZenbeMex.Notes.FootnoteType.Endnote)
        {
            return footnoteNumber;
        }
        return endnoteNumber;
    }

    private string GetReferenceBookmarkName(ZenbeMex.Notes.FootnoteType type)
    {
        string prefix = type == ZenbeMex.Notes.FootnoteType.Footnote ? StringTable2.Lookup(-2076234749) : StringTable2.Lookup(-2076234662);
        return AppendIndex(prefix, type);
    }

    private string GetReferenceLinkName(ZenbeMex.Notes.FootnoteType type)
    {
        string prefix = type == ZenbeMex.Notes.FootnoteType.Footnote ? StringTable2.Lookup(-2076234691) : StringTable2.Lookup(-2076234668);
        return AppendIndex(prefix, type);
    }

    private string GetAnchorName(ZenbeMex.Notes.FootnoteType type)
    {
        string prefix = type == ZenbeMex.Notes.FootnoteType.Footnote ? StringTable2.Lookup(-2076235273) : StringTable2.Lookup(-2076235284);
        return AppendIndex(prefix, type);
    }

    private string GetBackLinkName(ZenbeMex.Notes.FootnoteType type)
    {
        string prefix = type == ZenbeMex.Notes.FootnoteType.Footnote ? StringTable2.Lookup(-2076234711) : StringTable2.Lookup(-2076234688);
        return AppendIndex(prefix, type);
    }

    private string AppendIndex(string prefix, ZenbeMex.Notes.FootnoteType type)
    {
        int index = type == ZenbeMex.Notes.FootnoteType.Footnote ? footnoteIndex : endnoteIndex;
        // The type's current index is formatted by NumberFormatter3 and appended to the
        // type-specific prefix.
        return prefix + NumberFormatter3.FormatNumber(index);
    }
}
