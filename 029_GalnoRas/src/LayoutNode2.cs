/*
 * Base for nodes in a linked structure. Each node keeps the StringSlice it was created from, which
 * never changes, plus a settable parent, next node and metadata list. The accessors only read and
 * write these fields and do not keep the parent and next links consistent with each other.
 * AreEquivalent compares two nodes by trying node families in a fixed order and comparing their
 * names and texts with ordinal, case-insensitive rules.
 */
using System;

/// <summary>
/// Base of linked layout nodes.
/// </summary>
internal abstract class LayoutNode2
{
    private readonly StringSlice owner;
    private LayoutNode2 parent;
    private LayoutNode2 next;
    private NodeList metadata;

    public abstract override string ToString();

    protected LayoutNode2(StringSlice owner, LayoutNode2 parent)
    {
        this.owner = owner;
        this.parent = parent;
    }

    public LayoutNode2 GetParent()
    {
        return parent;
    }

    public void SetParent(LayoutNode2 value)
    {
        parent = value;
    }

    public LayoutNode2 GetNext()
    {
        return next;
    }

    public void SetNext(LayoutNode2 value)
    {
        next = value;
    }

    public StringSlice GetOwner()
    {
        return owner;
    }

    public NodeList GetMetadata()
    {
        return metadata;
    }

    public void SetMetadata(NodeList value)
    {
        metadata = value;
    }

    /// <summary>
    /// Returns true only for a NamedTextNode whose IsValid returns true; every other node type
    /// reports no label.
    /// </summary>
    public bool HasLabel()
    {
        var textNode = this as NamedTextNode;
        if (textNode == null)
        {
            return false;
        }

        return textNode.IsValid();
    }

    /// <summary>
    /// Compares two nodes by kind and content, ignoring the case of names.
    /// </summary>
    public static bool AreEquivalent(LayoutNode2 first, LayoutNode2 second)
    {
        // This also covers two nulls, which count as equivalent.
        if (ReferenceEquals(first, second))
        {
            return true;
        }

        // At this point exactly one side is null.
        if (first == null || second == null)
        {
            return false;
        }

        const StringComparison comparison = StringComparison.OrdinalIgnoreCase;

        var firstItem = first as NamedItem;
        var secondItem = second as NamedItem;
        // Within the NamedItem family, the optional flag and label must match first. Two
        // ItemSelection nodes also need the same inversion and equal Items, and any other pair is
        // equivalent only when both are NamedItem2.
        if (firstItem != null && secondItem != null)
        {
            if (firstItem.IsOptional() != secondItem.IsOptional() || !string.Equals(firstItem.GetLabel(), secondItem.GetLabel(), comparison))
            {
                return false;
            }

            var firstSelection = firstItem as ItemSelection;
            var secondSelection = secondItem as ItemSelection;
            if (firstSelection != null && secondSelection != null)
            {
                return firstSelection.IsInverted() == secondSelection.IsInverted()
                    && DeclarationList.AreEqual(firstSelection.Items, secondSelection.Items);
            }

            return firstItem is NamedItem2 && secondItem is NamedItem2;
        }

        var firstEntry = first as LabeledEntry;
        var secondEntry = second as LabeledEntry;
        // LabeledEntry nodes need matching label, primary and secondary names and must both be the
        // same one of the four listed subtypes, so an ElementNode never equals a NamedResource
        // with the same names.
        if (firstEntry != null && secondEntry != null)
        {
            if (!string.Equals(firstEntry.GetLabel(), secondEntry.GetLabel(), comparison)
                || !string.Equals(firstEntry.GetPrimaryName(), secondEntry.GetPrimaryName(), comparison)
                || !string.Equals(firstEntry.GetSecondaryName(), secondEntry.GetSecondaryName(), comparison))
            {
                return false;
            }

            return (firstEntry is ElementNode && secondEntry is ElementNode)
                || (firstEntry is NamedResource2 && secondEntry is NamedResource2)
                || (firstEntry is FormatHandler && secondEntry is FormatHandler)
                || (firstEntry is NamedResource && secondEntry is NamedResource);
        }

        var firstStyle = first as NamedStyleBase;
        var secondStyle = second as NamedStyleBase;
        // Style nodes must share a property name. After that, encoded text compares byte order
        // mark, code page and path, export rules defer to ExportRule.Equals, and otherwise only
        // two LabeledSource nodes can still match.
        if (firstStyle != null && secondStyle != null)
        {
            if (!string.Equals(firstStyle.GetPropertyName(), secondStyle.GetPropertyName(), comparison))
            {
                return false;
            }

            var firstText = firstStyle as EncodedTextInfo;
            var secondText = secondStyle as EncodedTextInfo;
            if (firstText != null && secondText != null)
            {
                return firstText.GetByteOrderMark() == secondText.GetByteOrderMark()
                    && firstText.GetEncoding().CodePage == secondText.GetEncoding().CodePage
                    && string.Equals(firstText.GetPath(), secondText.GetPath(), comparison);
            }

            var firstRule = firstStyle as ExportRule;
            var secondRule = secondStyle as ExportRule;
            if (firstRule != null && secondRule != null)
            {
                return firstRule.Equals(secondRule);
            }

            var firstSource = firstStyle as LabeledSource;
            var secondSource = secondStyle as LabeledSource;
            return firstSource != null && secondSource != null
                && string.Equals(firstSource.GetPropertyName(), secondSource.GetPropertyName(), comparison)
                && string.Equals(firstSource.GetLabel(), secondSource.GetLabel(), comparison);
        }

        // Any two WrappedFailure nodes are equivalent regardless of content.
        if (first is WrappedFailure && second is WrappedFailure)
        {
            return true;
        }

        var firstNode = first as NamedTextNode;
        var secondNode = second as NamedTextNode;
        // Pairs from different families, such as a NamedItem and a LabeledEntry, reach this line
        // and are equivalent only if both are NamedTextNode with the same text.
        return firstNode != null && secondNode != null && string.Equals(firstNode.GetText(), secondNode.GetText(), comparison);
    }
}
