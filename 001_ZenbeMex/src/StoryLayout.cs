/*
 * Lays out a footnote or endnote separator story as a layout item of kind NoteSeparator that is
 * never continued. Its offset depends on the story type: separators store 0, continuation notices
 * store a value read through aqhs, and other types throw. Position, margin, length and depth
 * setters do nothing, so length is stored only through StoreLength. ShouldShowSeparator decides
 * visibility from the node returned by aqhs.
 */
using System;
using ZenbeMex;

internal sealed class StoryLayout : LayoutItem4
{
    public StoryLayout()
    {
    }

    internal override DocumentPartKinds Kind()
    {
        return DocumentPartKinds.NoteSeparator;
    }

    internal override bool IsContinued()
    {
        return false;
    }

    internal override int ContentCount()
    {
        // When the base count is not yet positive, the height is set from bycv before the count is
        // read again.
        if (base.ContentCount() <= 0)
        {
            base.SetHeight(bycv());
        }
        return base.ContentCount();
    }

    internal override int ContentLength()
    {
        return ContentCount();
    }

    internal override void Position(int value)
    {

    }

    internal override int Spacing()
    {
        return 0;
    }

    internal override void Margin(int value)
    {

    }

    internal override int ResolveOffset()
    {
        switch (azwk().ydm())
        {
            case StoryType.FootnoteSeparator:
            case StoryType.FootnoteContinuationSeparator:
            case StoryType.EndnoteSeparator:
            case StoryType.EndnoteContinuationSeparator:
                return StoreLength(0);
            case StoryType.FootnoteContinuationNotice:
            case StoryType.EndnoteContinuationNotice:
                return StoreLength(this.aqhs().bydc().didc());
            default:
                // Only the four separator kinds and the two continuation-notice kinds are handled;
                // any other story type throws.
                throw new InvalidOperationException();
        }
    }

    internal override void SetLength(int value)
    {

    }

    /// <summary>
    /// Writes through to the base setter, since this class's own SetLength override ignores its
    /// argument.
    /// </summary>
    private int StoreLength(int value)
    {
        base.SetLength(value);
        return value;
    }

    internal override int Index()
    {
        return this.aqhs().Index();
    }

    internal override void SetDepth(int value)
    {

    }

    internal bool ShouldShowSeparator()
    {
        LayoutNodeBase node = (LayoutNodeBase) this.aqhs();
        // No separator when bydd is set or dicl returns nothing.
        if (node.bydd() || node.dicl() == null)
            return false;
        if (node.bjut().dleb() && !node.didf().eiwi())
            return false;
        // For an endnote story whose section puts endnotes at the end of the section, the
        // separator is hidden unless this column and the column reached through dicl share the
        // same blbf; other endnote stories always show it.
        if (node is EndnoteStory)
        {
            ColumnNode column = (ColumnNode)node.aqhs();
            if (column.blbf().dxra().exhp() == ZenbeMex.Notes.EndnotePosition.EndOfSection &&
                (object) column.blbf() != (object) ((ColumnNode) node.dicl().aqhs()).blbf())
                return false;
            return true;
        }
        return (object) node.bydc().bjur().azxa()
               == (object) node.byde().byda().bjur().azxa();
    }
}
