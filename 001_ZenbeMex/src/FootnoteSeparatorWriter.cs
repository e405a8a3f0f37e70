/*
 * Writes footnote or endnote separator notes as w:footnotes/w:footnote or w:endnotes/w:endnote
 * elements through the xmf writer. The constructor creates noteElement only when the base reports
 * ektc(). VisitSeparator then calls StartSeparator to write the type and id, lets the separator
 * write itself, and calls AdvanceNote to close the note and bump the id. ektb() decides whether a
 * note is a "separator" or a "continuationSeparator".
 */
using System;

internal sealed class FootnoteSeparatorWriter : ufn
{
    /// <summary>
    /// The base flag uses bwty().bxby for endnotes and bwty().bxbx for footnotes, each OR'd with
    /// !FootnoteSeparators.fhjn().
    /// </summary>
    internal FootnoteSeparatorWriter(ZenbeMex.Notes.FootnoteType d, xmf e) : base(d, d == ZenbeMex.Notes.FootnoteType.Endnote ?
        e.bwty().bxby || !e.blue().FootnoteSeparators.fhjn() : e.bwty().bxbx || !e.blue().FootnoteSeparators.fhjn(), e)
    {
        writer = e;

        if (ektc())
        {
            string s1;
            string s2;
            string s3;
            string s4;
            switch (d)
            {
                case ZenbeMex.Notes.FootnoteType.Footnote:
                    s1 = "w:footnotes";
                    s2 = "w:footnote";
                    s3 = writer.fbac().crdd();
                    s4 = "separator";
                    break;
                case ZenbeMex.Notes.FootnoteType.Endnote:
                    s1 = "w:endnotes";
                    s2 = "w:endnote";
                    s3 = writer.fbac().crde();
                    s4 = "separator";
                    break;
                default:
                    // Any note type other than footnote or endnote throws.
                    throw new System.InvalidOperationException("Unknown note type.");
            }
            noteElement = writer.fazh(s1, s2, s3);
            noteElement.akok(s4);
        }
    }

    internal void CloseSeparator()
    {
        if (noteElement != null)
            noteElement.brdm();
    }

    /// <summary>
    /// This method, AdvanceNote and StartSeparator all need noteElement, which exists only when
    /// ektc() was true during construction.
    /// </summary>
    internal void FinishSeparator()
    {
        noteElement.brdo(ektb() ? "separator" : "continuationSeparator");
        noteElement.eyco("w:id", nextId);
        writer.fazh(noteElement);
    }

    internal int AdvanceNote()
    {
        noteElement.brdo();
        writer.fazj();
        // Returns the id just written and then increments it, so ids start at 0 and rise by one
        // for each note.
        return nextId++;
    }

    protected override void VisitSeparator(ZenbeMex.Notes.FootnoteSeparator d)
    {
        if (d == null)
            return;

        StartSeparator(d.SeparatorType);
        d.Accept(writer);

        int cnt = AdvanceNote();
        writer.fazh(ektb() ? "separator" : "continuationSeparator", cnt);
    }

    protected override string VisitNumberStyle(ZenbeMex.NumberStyle d)
    {
        return pic.djaj(d);
    }

    private void StartSeparator(ZenbeMex.Notes.FootnoteSeparatorType d)
    {
        noteElement.brdo(ektb() ? "separator" : "continuationSeparator");
        noteElement.eycm("w:type", pic.djaj(d, ektb()), "normal");
        noteElement.eyco("w:id", nextId);
        writer.fazh(noteElement);
    }

    [ZenbeMex.XAttr.xzi]
    private readonly xmf writer;
    private readonly boq noteElement;
    private int nextId;
}
