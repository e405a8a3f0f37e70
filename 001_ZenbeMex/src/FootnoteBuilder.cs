using ZenbeMex;
using ZenbeMex.Notes;

sealed class FootnoteBuilder : FieldHandlerBase2
{
    private readonly bool isEndnote;

    private Footnote footnote;

    internal FootnoteBuilder(ParserContext context, bool endnote) : base(context)
    {
        isEndnote = endnote;
    }

#region FieldHandlerBase2 Members
    /// <summary>
    /// For footnote records a Footnote node is built and appended; other records go to the base
    /// handler.
    /// </summary>
    internal override void InsertReference(ByteBuffer3 data)
    {
        if (GetCurrentRecord().GetKind() == NodeKind4.Footnote)
        {
            footnote = new Footnote((DocumentBase)GetDocument(), FootnoteType.Footnote, isEndnote, null, GetReader().GetPosition());
            GetCurrentContainer().AppendNode(footnote);

            // Paragraph properties are saved before the first run is taken out of the paragraph
            // below.
            SaveParaProps();

            // For footnotes, the text and formatting of the run just before the note become the
            // reference mark and the run is removed so the mark is not shown twice; with no run the
            // mark is a paragraph break.
            if (isEndnote == false)
            {
                // Get the run just before the footnote and use its text as the footnote reference mark.
                Run firstRun = footnote.PreviousSibling as Run;
                if (firstRun != null)
                {
                    footnote.ReferenceMark = firstRun.GetText();
                    footnote.SetReferenceRunPr(firstRun.GetRunPr());

                    firstRun.Remove();
                }
                else
                    footnote.ReferenceMark = ControlChar.ParagraphBreak;
            }
        }
        else
            base.InsertReference(data);
    }

    /// <summary>
    /// Removes the footnote made by the last InsertReference, so it must follow a matching insert.
    /// </summary>
    internal override void RemoveReference()
    {
        if (GetCurrentRecord().GetKind() == NodeKind4.Footnote)
            GetCurrentContainer().RemoveNode(footnote);
        else
            base.RemoveReference();
    }

    /// <summary>
    /// Relies on a footnote already built by InsertReference; the name match turns it into an
    /// endnote.
    /// </summary>
    internal override void ChangeNoteType(ByteBuffer3 data)
    {
        if (data.GetName() == StringTable2.Lookup(-2076614265))
        {
            footnote.SetFootnoteType(FootnoteType.Endnote);
        }
        else
            base.ChangeNoteType(data);
    }
#endregion
}
