/*
 * Maps a footnote or endnote to the built-in style identifiers for its reference mark and its
 * text; the Footnote overloads only forward the note's FootnoteType.
 */
using System.Resources;

internal static class FootnoteStyles
{
    /// <summary>
    /// Returns the reference style identifier for the footnote.
    /// </summary>
    internal static ZenbeMex.StyleIdentifier GetReferenceStyle(ZenbeMex.Notes.Footnote footnote)
    {
        return GetReferenceStyle(footnote.FootnoteType);
    }

    /// <summary>
    /// Returns the reference style identifier for the footnote type.
    /// </summary>
    internal static ZenbeMex.StyleIdentifier GetReferenceStyle(ZenbeMex.Notes.FootnoteType noteType)
    {
        // Only the two note types have a style. Any other FootnoteType value, such as one cast
        // from an out-of-range integer, throws ArgumentOutOfRangeException.
        switch (noteType)
        {
            case ZenbeMex.Notes.FootnoteType.Footnote:
                return ZenbeMex.StyleIdentifier.FootnoteReference;
            case ZenbeMex.Notes.FootnoteType.Endnote:
                return ZenbeMex.StyleIdentifier.EndnoteReference;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Returns the text style identifier for the footnote.
    /// </summary>
    internal static ZenbeMex.StyleIdentifier GetTextStyle(ZenbeMex.Notes.Footnote footnote)
    {
        return GetTextStyle(footnote.FootnoteType);
    }

    /// <summary>
    /// Returns the text style identifier for the footnote type.
    /// </summary>
    internal static ZenbeMex.StyleIdentifier GetTextStyle(ZenbeMex.Notes.FootnoteType noteType)
    {
        // This switch mirrors the one in GetReferenceStyle, so a new note type must be added to
        // both, or the method that lacks it will throw.
        switch (noteType)
        {
            case ZenbeMex.Notes.FootnoteType.Footnote:
                return ZenbeMex.StyleIdentifier.FootnoteText;
            case ZenbeMex.Notes.FootnoteType.Endnote:
                return ZenbeMex.StyleIdentifier.EndnoteText;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }
}
