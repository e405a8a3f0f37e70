/*
 * Returns the context's container element, trimmed when the context's bgzg() string matches one of
 * two string-table entries. Each trim clones the element and walks down its children, checking the
 * child count and the kind of the chosen child at each level. If any check fails, the trim returns
 * the untouched original element. If an exception is thrown, it is passed to bgzc().anxq and the
 * element is returned untrimmed.
 */
using System;
using System.Collections.Generic;

using ZenbeMex.XAttr;

internal sealed class ProfileUnwrapper
{
    [LinkAttribute]
    private readonly ContextSource context;
    public ProfileUnwrapper(ContextSource source)
    {
        this.context = source;
    }

    public ContainerElement Unwrap()
    {
        try
        {
            string text = this.context.bgzg();
            if (text == StringTable2.Lookup(-2076755260))
            {
                // eelt() is called again on the fallback paths, so each caller receives whatever
                // it returns at that time.
                return ProfileUnwrapper.TrimFirstProfile(this.context.bgyu().eelt());
            }
            if (text == StringTable2.Lookup(-2076754425))
            {
                return ProfileUnwrapper.TrimSecondProfile(this.context.bgyu().eelt());
            }
            return this.context.bgyu().eelt();
        }
        catch (Exception ex)
        {
            this.context.bgzc().anxq(ex);
            return this.context.bgyu().eelt();
        }
    }

    private static ContainerElement TrimFirstProfile(ContainerElement element)
    {
        // The removals work on the clone, so a failed shape check can still hand back the element
        // it was given.
        ContainerElement copy = (ContainerElement)element.Clone();
        ElementList2 list = (ElementList2)ProfileUnwrapper.FindChild(copy.GetChildren(), 7, 4, (ItemKind2)2);
        if (list == null)
        {
            return element;
        }
        if (list.elzz().Count != 20)
        {
            return element;
        }
        // Items are removed from the highest index down, so earlier indices stay valid: the
        // original items 14, 13, 7 and 6 go, and 16 of the 20 remain.
        list.elzz().RemoveAt(14);
        list.elzz().RemoveAt(13);
        list.elzz().RemoveAt(7);
        list.elzz().RemoveAt(6);
        return copy;
    }

    private static ContainerElement TrimSecondProfile(ContainerElement element)
    {
        ContainerElement copy = (ContainerElement)element.Clone();
        // The expected shape is a bookmark at index 6 of 7 children, then a container at index 0
        // of its 2 items, then a container at index 5 of 7 children, then a field at index 5 of 6
        // children.
        BookmarkElement bookmark = (BookmarkElement)ProfileUnwrapper.FindChild(copy.GetChildren(), 7, 6, (ItemKind2)5);
        if (bookmark == null)
        {
            return element;
        }
        ContainerElement inner = (ContainerElement)ProfileUnwrapper.FindChild(bookmark.cguz(), 2, 0, (ItemKind2)3);
        if (inner == null)
        {
            return element;
        }
        ContainerElement inner2 = (ContainerElement)ProfileUnwrapper.FindChild(inner.GetChildren(), 7, 5, (ItemKind2)3);
        if (inner2 == null)
        {
            return element;
        }
        FieldElement9 field = (FieldElement9)ProfileUnwrapper.FindChild(inner2.GetChildren(), 6, 5, (ItemKind2)7);
        if (field == null)
        {
            return element;
        }
        if (field.fbpo().Count != 6)
        {
            return element;
        }
        // Of the six items, the first five are removed, so only the last one remains.
        field.fbpo().RemoveRange(0, 5);
        return copy;
    }

    private static BaseNode FindChild(List<BaseNode> children, int expectedCount, int index, ItemKind2 kind)
    {
        // The count is checked before indexing, and every caller passes an index smaller than its
        // expected count, so children[index] stays within range.
        if (children.Count != expectedCount)
        {
            return null;
        }
        BaseNode node = children[index];
        if (node.NodeKind() != kind)
        {
            return null;
        }
        return node;
    }
}
