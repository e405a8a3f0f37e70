/*
 * Story for one header or footer of a section. It reads its properties from the primary and
 * secondary sources and ignores any sets. The static helpers keep a box's primary and secondary
 * header/footer rows in step with the stories the box should show. ResolveStory picks or replaces
 * each row. SyncStories resets hidden rows and rebuilds the box's block lists around them,
 * relayouts from the box's start index, and then restores the saved blocks.
 */
using System;
using ZenbeMex;

internal sealed class HeaderFooterStory : DocumentContext2
{
    internal HeaderFooterStory(DocumentStore store, StoryType storyType) : base(store)
    {
        mStoryType = storyType;
    }

    internal override StoryType GetStoryType() { return mStoryType; }
    internal override LayoutEntity GetProperties() { return GetPrimarySource().GetProperties(); }
    /// <summary>
    /// Setters do nothing, because the properties always come from the linked sources.
    /// </summary>
    internal override void SetProperties(LayoutEntity properties) { }
    internal override LayoutEntity GetSecondaryProperties() { return GetSecondarySource().GetSecondaryProperties(); }
    internal override void SetSecondaryProperties(LayoutEntity properties) { }

    /// <summary>
    /// Enumerating this story is not supported and always throws.
    /// </summary>
    internal override CompositeNode5 CreateEnumerator(LayoutEntity properties) { throw new InvalidOperationException(); }

    internal override bool IsPrimary() { return true; }

    internal bool IsHeaderStory()
    {
        var storyType = GetStoryType();
        // Only the three header story types count; every other story type returns false.
        return storyType == StoryType.EvenPagesHeader
               || storyType == StoryType.PrimaryHeader
               || storyType == StoryType.FirstPageHeader;
    }

    internal SectionLayout GetSectionBlock()
    {
        return GetSectionLink()?.GetSectionLayout();
    }

    internal BoxInfo GetSectionLink() { return mSectionLink; }
    internal void SetSectionLink(BoxInfo value) { mSectionLink = value; }

    internal override LayoutPassBase GetLinkedNode()
    {
        // The linked node is created on first request and reused after that.
        if (base.GetLinkedNode() == null)
        {
            base.SetLinkedNode(new LinkedNode(this));
        }

        return base.GetLinkedNode();
    }

    internal static void SyncStories(BoxInfo box)
    {
        LayoutRow primary = ResolveStory(box, true);
        LayoutRow secondary = ResolveStory(box, false);
        int start = box.GetStartIndex();
        int end = box.GetEndIndex();
        bool primaryReset = PrepareRow(primary);
        bool secondaryReset = PrepareRow(secondary);
        // When neither row was hidden and reset, the box blocks are left untouched.
        if (!primaryReset && !secondaryReset)
            return;

        // The current block lists are saved before ResetBlocks, so that RestoreBlocks can put them
        // back over the start..end range once header/footers are added.
        BlockCollection primaryBlocks = box.GetPrimaryBlocks();
        BlockCollection secondaryBlocks = box.GetSecondaryBlocks();
        box.ResetBlocks();
        box.GetPrimaryBlocks().AddHeaderFootersFor(primaryBlocks, primary);
        box.GetSecondaryBlocks().AddHeaderFootersFor(secondaryBlocks, primary);
        primary?.TryRelayout(start);
        // The secondary row is relaid out and released before the primary row is released.
        if (secondary != null)
        {
            box.GetPrimaryBlocks().AddHeaderFootersFor(primaryBlocks, secondary);
            box.GetSecondaryBlocks().AddHeaderFootersFor(secondaryBlocks, secondary);
            secondary.TryRelayout(start);
            ReleaseRow(secondary);
        }
        ReleaseRow(primary);
        box.RestoreBlocks(start, end, primaryBlocks, secondaryBlocks);
    }

    private static bool PrepareRow(LayoutRow row)
    {
        // Only a non-null, non-visible row is reset, and the return value tells the caller whether
        // that happened.
        bool reset = row != null && !row.GetVisible();
        if (reset)
            row.ResetLayout();
        return reset;
    }

    internal static LayoutRow ResolveStory(BoxInfo box, bool isPrimary)
    {
        LayoutRow row = isPrimary ? box.GetPrimaryRow() : box.GetSecondaryRow();
        if (row != null)
        {
            StoryType expectedType = TabStopList2.GetStoryType(box, isPrimary);
            StoryType actualType = row.GetLayoutSource().GetStoryType();
            // A cached row whose story type differs from what the box expects is dropped, and the
            // box is hidden, so a fresh lookup follows.
            if (expectedType != actualType)
            {
                box.SetVisible(false);
                row = null;
            }
        }

        if (row == null)
        {
            HeaderFooterStory story = TabStopList2.FindStory(box, isPrimary);
            if (story != null)
                row = (LayoutRow)story.GetProperties();

            // The looked-up row, which may be null, is stored back on the box.
            if (isPrimary)
                box.SetPrimaryRow(row);
            else
                box.SetSecondaryRow(row);

            // Section links are cleared only when a primary row is found.
            if (row != null && isPrimary)
                HeaderFooterLinker.ClearSectionLinks(box);
        }

        return row;
    }

    private static void ReleaseRow(LayoutRow row)
    {
        // Only rows that are still hidden after layout have their source hidden and its active
        // entity cleared.
        if (row == null || row.GetVisible())
            return;

        row.GetLayoutSource().SetVisible(false);
        row.GetLayoutSource().SetActiveEntity(null);
    }

    private readonly StoryType mStoryType;
    private BoxInfo mSectionLink;

    private sealed class LinkedNode : LayoutPassBase
    {
        internal LinkedNode(HeaderFooterStory story) : base(story)
        {
        }
    }
}
