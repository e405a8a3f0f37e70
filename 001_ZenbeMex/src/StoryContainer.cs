/*
 * Block container for one story of a document, tagged with its StoryType and optionally tied to a
 * PageNode section. Its primary and secondary stories are read from the first and last child, so
 * the setters ignore their argument and removal throws. The static helpers reconcile a page's
 * start and end border layouts with the stories BorderSet3 finds for it, re-copying the page's
 * ranges when a layout has to be reset.
 */
using System;
using ZenbeMex;

internal sealed class StoryContainer : BlockParent
{
    private readonly StoryType storyType;
    private PageNode section;

    internal StoryContainer(Document4 document, StoryType storyType) : base(document)
    {
        this.storyType = storyType;
    }

    internal override StoryType StoryKind()
    {
        return storyType;
    }

    internal override LayoutEntity2 PrimaryStory()
    {
        // Computed from the first child on each call; there is no stored value to set.
        return GetFirst().PrimaryStory();
    }

    internal override void SetPrimaryStory(LayoutEntity2 entity)
    {
    }

    internal override LayoutEntity2 SecondaryStory()
    {
        return GetLast().SecondaryStory();
    }

    internal override void SetSecondaryStory(LayoutEntity2 entity)
    {
    }

    internal override CellItem RemoveStory(LayoutEntity2 entity)
    {
        // Removing a story entity through this container is not supported.
        throw new InvalidOperationException();
    }

    internal override bool IsTopLevel()
    {
        return true;
    }

    internal bool IsHeaderFooterStory()
    {
        StoryType type = StoryKind();
        // Only these three header story types return true.
        if (type == StoryType.EvenPagesHeader || type == StoryType.PrimaryHeader || type == StoryType.FirstPageHeader)
        {
            return true;
        }
        return false;
    }

    internal BoundsInfo GetLayoutInfo()
    {
        if (GetSection() != null)
        {
            return GetSection().GetMarker();
        }
        // Null when no section has been set.
        return null;
    }

    internal PageNode GetSection()
    {
        return section;
    }

    internal void SetSection(PageNode page)
    {
        section = page;
    }

    internal override TokenHandlerBase GetOrCreateStoryNode()
    {
        // Created on first request: when base has no node, a proxy owned by this container is
        // resolved into it, then base is read again so the stored node is returned.
        if (base.GetOrCreateStoryNode() == null)
        {
            base.Resolve(new StoryRangeProxy(this));
        }

        return base.GetOrCreateStoryNode();
    }

    /// <summary>
    /// Returns at once unless the start or end layout needed a reset. Otherwise the page's ranges
    /// are taken before ClearRanges and copied back per layout, first then last; the last is asked
    /// to relocate to the page start position, and the first is invalidated again after the last so
    /// both stories are left marked for layout before ApplyLayoutChanges.
    /// </summary>
    internal static void LinkSectionStories(PageNode page)
    {
        TableRowLayout last;
        TableRowLayout first = GetStoryNode(page, true);
        last = GetStoryNode(page, false);
        ElementCollection horizontal, vertical;
        int start = page.StartPosition();
        int end = page.EndPosition();
        bool firstReset = ResetIfInvalid(first);
        bool lastReset = ResetIfInvalid(last);
        if (!(firstReset || lastReset))
        {
            return;
        }
        horizontal = page.HorizontalRanges();
        vertical = page.VerticalRanges();
        page.ClearRanges();
        page.HorizontalRanges().CopyRange(horizontal, first);
        page.VerticalRanges().CopyRange(vertical, first);
        InvalidateStory(first);
        if (last != null)
        {
            page.HorizontalRanges().CopyRange(horizontal, last);
            page.VerticalRanges().CopyRange(vertical, last);
            last.TryRelocate(start);
            InvalidateStory(last);
        }
        InvalidateStory(first);
        page.ApplyLayoutChanges(start, end, horizontal, vertical);
    }

    private static bool ResetIfInvalid(TableRowLayout layout)
    {
        // A null layout counts as not reset.
        bool reset = layout != null && !layout.IsLayoutValid();
        if (reset)
        {
            layout.ResetState();
        }
        return reset;
    }

    /// <summary>
    /// A cached border whose story type differs from the one BorderSet3 expects is dropped and the
    /// page marked invalid; then the story is looked up, its primary entity stored back as the
    /// border even when null, and only a found start border triggers LayoutHelper.Refresh.
    /// </summary>
    internal static TableRowLayout GetStoryNode(PageNode page, bool fromStart)
    {
        TableRowLayout result = fromStart ? page.StartBorder() : page.EndBorder();
        if (result != null)
        {
            StoryType expectedStoryType = BorderSet3.GetStoryType(page, fromStart);
            StoryType resultStoryType = result.GetStory().StoryKind();
            if (expectedStoryType != resultStoryType)
            {
                page.SetLayoutValid(false);
                result = null;
            }
        }

        if (result == null)
        {
            StoryContainer story = BorderSet3.FindStory(page, fromStart);
            if (story != null)
            {
                result = (TableRowLayout)(object)story.PrimaryStory();
            }

            if (fromStart)
            {
                page.SetStartBorder(result);
            }
            else
            {
                page.SetEndBorder(result);
            }

            if (result != null)
            {
                if (fromStart)
                {
                    LayoutHelper.Refresh(page);
                }
            }
        }

        return result;
    }

    private static void InvalidateStory(TableRowLayout layout)
    {
        // Acts only on a non-null layout that is still invalid, marking its story invalid and
        // detaching the story's layout entity.
        if (layout == null || layout.IsLayoutValid())
        {
            return;
        }
        layout.GetStory().SetLayoutValid(false);
        layout.GetStory().SetLayoutEntity((LayoutEntity2)null);
    }

    private sealed class StoryRangeProxy : TokenHandlerBase
    {
        internal StoryRangeProxy(StoryContainer owner) : base(owner)
        {
        }
    }
}
