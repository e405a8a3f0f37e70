/*
 * Caches, for each separator story type, the paragraph formatter linked to it, using a shared
 * Unresolved sentinel to mark slots not yet looked up. GetStoryLink searches the body only for
 * sentinel slots and stores the answer, including null. SetStoryLink overwrites a slot directly.
 */
using System;
using ZenbeMex;

internal sealed class StoryLinkCache
{
    private readonly LayoutNode11 owner;
    /// <summary>
    /// Three slots indexed by story type minus 2. The static Unresolved is initialized before any
    /// instance exists, so these entries hold the sentinel rather than null.
    /// </summary>
    private readonly ParagraphFormatter[] links = new ParagraphFormatter[] { Unresolved, Unresolved, Unresolved };
    private static readonly ParagraphFormatter Unresolved = new ParagraphFormatter(21514, null);

    internal StoryLinkCache(LayoutNode11 document)
    {
        owner = document;
        // Without an owner every slot is cleared to null, so lookups return null and never reach
        // FindStoryLink, which uses owner.
        if (owner != null) return;

        for (int i = 0; i < links.Length; ++i) links[i] = null;
    }

    internal ParagraphFormatter GetStoryLink(StoryType storyType, NoteLayoutBase section)
    {
        int index = GetIndex(storyType);
        ParagraphFormatter link = links[index];
        if (ReferenceEquals(link, Unresolved))
        {
            link = FindStoryLink(storyType, section);
            links[index] = link;
        }

        return link;
    }

    internal void SetStoryLink(StoryType storyType, ParagraphFormatter link)
    {
        int index = GetIndex(storyType);
        links[index] = link;
    }

    private ParagraphFormatter FindStoryLink(StoryType storyType, NoteLayoutBase section)
    {
        LayoutNode11 start = section;
        // For a section with no previous sibling, the story must exist and have children. If the
        // owner has this story type, its own content is the answer; otherwise the search starts
        // from the owner.
        if (section.GetPrevious() == null)
        {
            DocumentContext2 story = owner.GetDocument().GetStory(storyType, false);
            if (story == null || story.GetChildren().IsEmpty())
                return null;

            if (owner.GetStoryType() == storyType)
                return (ParagraphFormatter)owner.GetContent();

            start = owner;
        }

        NodeCursor2 cursor = owner.GetDocument().GetBody().GetChildren().GetCursor();
        cursor.MoveTo((IVersionedValue)start);
        while (cursor.MoveNext())
        {
            LayoutNode11 node = (LayoutNode11)cursor.GetCurrent();
            if (node.GetStoryType() == storyType)
            {
                BreakNode breakNode = node as BreakNode;
                if (breakNode == null)
                {
                    node = node.GetContent();
                }
                else
                {
                    // A break node that belongs to the requested section is skipped, so the link
                    // comes from a later section's content.
                    if (ReferenceEquals(breakNode.GetOwnerSection(), section))
                        continue;

                    node = breakNode.GetOwnerSection().GetContent();
                }

                return (ParagraphFormatter)node;
            }
        }

        return null;
    }

    /// <summary>
    /// Non-separator story types throw ArgumentOutOfRangeException; every other type maps to
    /// storyType minus 2, e.g. a story value of 4 uses slot 2.
    /// </summary>
    private static int GetIndex(StoryType storyType)
    {
        if (!SeparatorConverter.IsSeparatorStory(storyType))
            throw new ArgumentOutOfRangeException(StringTable.Get(1246947315));
        return (int)storyType - 2;
    }
}
