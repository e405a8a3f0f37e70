/*
 * Keeps a text-position table and a reference-position table for one note type. The reading
 * constructor loads both tables from the compat.ctbu ranges for that type. Write stores both
 * tables and puts their new ranges back in the same slots: bcpq and bcpr for footnotes, bcri and
 * bcrj for endnotes. GetReference joins the entries that share an index across the two tables.
 */
using System;
using System.IO;
using ZenbeMex.Notes;

/// <summary>
/// Holds the position tables of the footnotes or endnotes of a document
/// and reads/writes these tables from/to a file.
/// </summary>
internal sealed class NoteStore
{
    internal NoteStore(FootnoteType noteType)
    {
        this.noteType = noteType;
        textPositions = new sne();
        referencePositions = new ehq();
    }

    internal NoteStore(FootnoteType noteType, CompatHelper compat, BinaryReader reader) : this(noteType)
    {
        bool isFootnote = noteType == FootnoteType.Footnote;
        textPositions.crzz(reader, isFootnote ? compat.ctbu.bcpq : compat.ctbu.bcri);
        referencePositions.crzz(reader, isFootnote ? compat.ctbu.bcpr : compat.ctbu.bcrj);
    }

    internal void Write(CompatHelper compat, BinaryWriter writer)
    {
        // Each range pairs the stream position before a table with the size that argu returns. The
        // text table goes first, so the reference table starts where the stream stands after it.
        int textStart = (int)writer.BaseStream.Position;
        int size = textPositions.argu(writer);
        FramesetRange textRange = new FramesetRange(textStart, size);

        int referenceStart = (int)writer.BaseStream.Position;
        size = referencePositions.argu(writer);
        FramesetRange referenceRange = new FramesetRange(referenceStart, size);

        switch (noteType)
        {
            case FootnoteType.Footnote:
                compat.ctbu.bcpq = textRange;
                compat.ctbu.bcpr = referenceRange;
                return;

            case FootnoteType.Endnote:
                compat.ctbu.bcri = textRange;
                compat.ctbu.bcrj = referenceRange;
                return;

            // Only footnotes and endnotes have slots. Any other type throws, and by then both
            // tables have already been written to the stream.
            default:
                throw new InvalidOperationException();
        }
    }

    internal auv GetReference(int position)
    {
        // A negative index from emtn means there is no entry for this position, so the method
        // returns null. Otherwise auv gets the reference entries at index and index + 1, and the
        // bvrm flag that SetHidden sets on the text entry.
        int index = textPositions.emtn(position);
        if (index < 0)
            return null;

        return new auv(referencePositions.emtr(index), referencePositions.emtr(index + 1), textPositions[index].bvrm);
    }

    internal void SetHidden(int position, bool hidden)
    {
        hvl reference = new hvl();
        reference.bvrm = hidden;
        textPositions.emtl(position, reference);
    }

    internal void ClearEndnoteText(int index)
    {
        referencePositions.emtl(index, null);
    }

    internal void RemoveEndnoteAt(int index)
    {
        referencePositions.emtj(index);
    }

    internal static StoryType2 GetNoteKind(FootnoteType noteType)
    {
        // Endnote maps to StoryType2.Endnote. Every other value, Footnote included, maps to
        // Footnote.
        switch (noteType)
        {
            case FootnoteType.Endnote:
                return StoryType2.Endnote;
            default:
                return StoryType2.Footnote;
        }
    }

    internal FootnoteType GetNoteType()
    {
        return noteType;
    }

    internal sne GetTextPositions()
    {
        return textPositions;
    }

    internal ehq GetReferencePositions()
    {
        return referencePositions;
    }

    private readonly FootnoteType noteType;

    private readonly sne textPositions;
    private readonly ehq referencePositions;

}
