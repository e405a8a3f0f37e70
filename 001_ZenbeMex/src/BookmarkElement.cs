/*
 * Layout element for a bookmark marker that exposes its text, whether it is a start marker, and a
 * cached horizontal position in points. ShouldExportBookmarks decides whether the marker is
 * exported. Start markers outside a primary layout source always qualify. Start markers inside one
 * are checked against the PDF header/footer bookmark mode and, for the remaining mode, against
 * earlier pages.
 */
using System.Drawing;

internal sealed class BookmarkElement : BookmarkInfo
{
    internal BookmarkElement(LayoutEntity layoutPass) : base(layoutPass)
    {
        ;
    }

    internal override void Accept(LayoutVisitor visitor)
    {
        // The cast throws if the node is another type, and a null node skips the visitor.
        BookmarkElement2 context = (BookmarkElement2)GetNode();
        if (context != null)
        {
            visitor.Process(this);
        }
    }

    internal string GetText()
    {
        return ((BookmarkElement2)GetEntity()).GetText();
    }

    internal bool HasLayoutFlag()
    {
        return ((BookmarkElement2)GetNode()).GetMarkerKind() == CommentMarkerKind.Start;
    }

    internal bool ShouldExportBookmarks(LayoutOptions2 options)
    {
        if (!HasLayoutFlag())
        {
            return false;
        }

        if (!GetEntity().GetLayoutSource().IsPrimary())
        {
            return true;
        }

        ZenbeMex.Saving.PdfSaveOptions pdfOptions = options.GetSaveOptions() as ZenbeMex.Saving.PdfSaveOptions;
        if (pdfOptions == null)
            return true;
        if (pdfOptions.HeaderFooterBookmarksExportMode == ZenbeMex.Saving.HeaderFooterBookmarksExportMode.All)
            return true;
        if (pdfOptions.HeaderFooterBookmarksExportMode == ZenbeMex.Saving.HeaderFooterBookmarksExportMode.None)
            return false;

        // Walks backwards page by page from the page holding this story. It returns true if a
        // section passed on the way defines a header/footer of this story type. It returns false
        // if an earlier page's row (the header row when the story is primary, otherwise the footer
        // row) already comes from the same story type. It returns true on reaching firstBox, the
        // first page of the nearest section found to define this type.
        HeaderFooterStory story = (HeaderFooterStory)GetEntity().GetLayoutSource();
        ZenbeMex.StoryType storyType = story.GetStoryType();
        BoxInfo box = story.GetSectionLink();
        SectionLayout section = box.GetSection();
        BoxInfo firstBox = section.GetHeadersFooters().GetByType((DocumentStore)null, storyType, false) == null ? null : section.GetFirstBox();
        if (firstBox == box)
            return true;

        SectionLayout current = section;
        BoxInfo page = box.GetPreviousPage();
        while (true)
        {
            if ((object)page.GetParent() != current)
            {
                while ((object)page.GetParent() != current.GetOwner())
                {
                    current = current.GetPrevious();
                    if (current.GetHeadersFooters().GetByType((DocumentStore)null, storyType, false) != null)
                        return true;
                }

                current = page.GetSection();
                if (firstBox == null && current.GetHeadersFooters().GetByType((DocumentStore)null, storyType, false) != null)
                    firstBox = current.GetFirstBox();
            }

            LayoutRow row = story.IsPrimary() ? page.GetHeaderRow() : page.GetFooterRow();
            if (row != null && row.GetLayoutSource().GetStoryType() == storyType)
                return false;

            if (page == firstBox)
                break;

            page = page.GetPreviousPage();
        }

        return true;
    }

    internal override PointF Location
    {
        get
        {
            // Computed once from the entity's left edge with y set to 0, converted to points and
            // cached in mLocation.
            if (mLocation == null)
                mLocation = UnitConverter4.ToPoints(new Point(GetEntity().GetLeft(), 0));
            return (PointF)mLocation;
        }
    }
}
