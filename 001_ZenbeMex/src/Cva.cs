/*
 * Maps a note's FootnoteType to a style identifier, either for its reference mark or for its text,
 * covering footnotes and endnotes.
 */
using ZenbeMex.Notes;
using System;
using StyleIdentifier = ZenbeMex.StyleIdentifier;

internal static class Cva
{
    /// <summary>
    /// Reference-mark style for the note's own type; c holds the mapping, so a footnote yields
    /// FootnoteReference.
    /// </summary>
    internal static StyleIdentifier a(Footnote footnote)
    {
        return Cva.c(footnote.FootnoteType);
    }

    internal static StyleIdentifier c(FootnoteType footnoteType)
    {
        switch (footnoteType)
        {
            case FootnoteType.Footnote:
                return StyleIdentifier.FootnoteReference;
            case FootnoteType.Endnote:
                return StyleIdentifier.EndnoteReference;
            default:
                // Any other FootnoteType value throws ArgumentOutOfRangeException rather than
                // falling back to a default style.
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Text-body counterpart of a, mapped through d; for example an endnote yields EndnoteText.
    /// </summary>
    internal static StyleIdentifier b(Footnote footnote)
    {
        return Cva.d(footnote.FootnoteType);
    }

    internal static StyleIdentifier d(FootnoteType footnoteType)
    {
        switch (footnoteType)
        {
            case FootnoteType.Footnote:
                return StyleIdentifier.FootnoteText;
            case FootnoteType.Endnote:
                return StyleIdentifier.EndnoteText;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
