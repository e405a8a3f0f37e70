/*
 * Counts qualifying paragraphs in a document store by walking its layout nodes depth-first.
 * CountLines starts with the main story and, unless top-level-only mode is set, adds the header
 * and footer stories. CountInChildren descends through nested composites and textbox shapes, and
 * IsCountable decides for each paragraph from its story type, visibility and content. A single
 * running count is passed by reference through every walk.
 */
using System;
using System.Drawing.Drawing2D;
using System.Linq;

internal sealed class LineCounter
{
    private readonly bool topLevelOnly;
    private readonly DocumentStore store;
    internal LineCounter(DocumentStore store, bool topLevelOnly)
    {
        this.topLevelOnly = topLevelOnly;
        this.store = store;
    }
    /// <summary>
    /// Returns 0 when nothing qualifies. In top-level-only mode it also skips the header and footer
    /// stories and the content nested inside paragraphs.
    /// </summary>
    internal int CountLines()
    {
        int count = 0;
        this.CountInSiblings((CompositeNode5)GetStore().GetMainStory().FirstItem(), ref count);
        if (!this.IsTopLevelOnly())
        {
            this.CountInStory((DocumentContext2)GetStore().GetHeaderStory(), ref count);
            this.CountInStory((DocumentContext2)GetStore().GetFooterStory(), ref count);
        }
        return count;
    }
    private void CountInStory(DocumentContext2 story, ref int count)
    {
        // A missing story, or a story with no root, adds nothing.
        if (story == null || story.GetRoot() == null)
        {
            return;
        }
        this.CountInSiblings((CompositeNode5)(object)story.GetRoot().First(), ref count);
    }
    private void CountInSiblings(CompositeNode5 first, ref int count)
    {
        for (CompositeNode5 node = first; node != null; node = node.PreviousSibling2())
        {
            this.CountInChildren(node, ref count);
        }
    }
    /// <summary>
    /// Line entities are tested and, unless top-level-only mode is set, searched for nested lines.
    /// Textbox spans are searched through each child shape, floating cells are skipped, and any
    /// other composite is searched. Non-textbox spans and non-composite entities add nothing.
    /// </summary>
    private void CountInChildren(CompositeNode5 parent, ref int count)
    {
        for (LayoutEntity child = parent.FirstChild(); child != null; child = child.NextEntity())
        {
            LayoutEntity shape;
            if (child.Kind() == DocumentPartKinds.Line)
            {
                ParagraphContext paragraph = (ParagraphContext)(object)child;
                if (IsCountable(paragraph))
                {
                    count = count + 1;
                }
                if (!this.IsTopLevelOnly())
                {
                    this.CountInChildren((CompositeNode5)paragraph, ref count);
                }
            }
            else if (child.Kind() == DocumentPartKinds.Span)
            {
                TextboxNode textbox = (object)child as TextboxNode;
                if (textbox != null)
                {
                    BlockRange shapes = textbox.GetChildShapes(false);
                    if (shapes != null)
                    {
                        for (shape = shapes.First(); shape != null; shape = shape.NextEntity())
                        {
                            this.CountInChildren((CompositeNode5)(object)shape, ref count);
                        }
                    }
                }
            }
            else if (child.Kind() != DocumentPartKinds.Cell || !((CellNode)(object)child).IsFloating())
            {
                CompositeNode5 composite = (object)child as CompositeNode5;
                if (composite != null)
                {
                    this.CountInChildren(composite, ref count);
                }
            }
        }
    }
    /// <summary>
    /// Main-text paragraphs outside cells count only when they are visible and have a list, a
    /// frame, content or a special-character mark; paragraphs in cells count when visible.
    /// Footnote, endnote and textbox paragraphs count when visible, and other story types never
    /// count.
    /// </summary>
    private static bool IsCountable(ParagraphContext paragraph)
    {
        bool countable = false;
        switch (paragraph.GetLayoutSource().GetStoryType())
        {
        case ZenbeMex.StoryType.MainText:
            {
                if (paragraph.AsCell() == null)
                {
                    if (paragraph.GetFormat().GetList() != null || paragraph.GetFrame() != null || HasContent(paragraph) || NodeTypes.IsSpecialCharacter(paragraph.GetParagraphMark().StoryTypeCode))
                    {
                        countable = paragraph.GetVisible();
                    }
                }
                else
                {
                    countable = paragraph.GetVisible();
                }
                break;
            }
        case ZenbeMex.StoryType.Footnotes:
        case ZenbeMex.StoryType.Endnotes:
        case ZenbeMex.StoryType.Textbox:
            {
                countable = paragraph.GetVisible();
                break;
            }
        }
        return countable;
    }
    /// <summary>
    /// True when any inline is neither a bookmark element nor a marker, so a paragraph that holds
    /// only bookmarks and markers has no content.
    /// </summary>
    private static bool HasContent(ParagraphContext paragraph)
    {
        for (LayoutNode11 inline = paragraph.GetFirstInline(); inline != null; inline = inline.NextInline())
        {
            if (!((object)inline is BookmarkElement2) && !NodeTypes.IsMarker(inline.StoryTypeCode))
            {
                return true;
            }
        }
        return false;
    }
    private bool IsTopLevelOnly()
    {
        return topLevelOnly;
    }
    private DocumentStore GetStore()
    {
        return store;
    }
}
