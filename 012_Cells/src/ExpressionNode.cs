/*
 * Models a record made of a category header, a primary attribute set, an algorithm identifier, two
 * optional context-tagged sets (tags 0 and 1) and a final set. A node can be built from parts,
 * which derives the category from their contents, or parsed from an element sequence through
 * Create. GetIdentity writes the parts back in the order the parser reads them. The two explicit
 * flags carry, from construction or parsing to re-encoding, which wrapper each tagged set uses.
 */
using System;
using System.Collections;

internal sealed class ExpressionNode : SerializableBase
{
    private readonly Header
    category;
    private readonly AttributeSet2
    primary;
    private readonly AlgorithmIdentifier4
    source;
    private readonly AttributeSet2
    leading;
    private readonly AttributeSet2
    trailing;
    private readonly AttributeSet2
    tail;
    /// <summary>
    /// These flags pick CollectionSerializer rather than AsnContextTag when the tag 0 and tag 1
    /// sets are written back.
    /// </summary>
    private readonly bool leadingExplicit;
    private readonly bool trailingExplicit;
    public ExpressionNode(AttributeSet2 primary, AlgorithmIdentifier4 source, AttributeSet2 leading, AttributeSet2 trailing, AttributeSet2 tail)
    {
        // The category depends only on the content type and the three optional sets, so it is
        // computed once and stored. The primary set plays no part in it.
        category = this.ComputeCategory(source.GetAlgorithm(), leading, trailing, tail);
        this.primary = primary;
        this.source = source;
        this.leading = leading;
        this.trailing = trailing;
        this.tail = tail;
        trailingExplicit = trailing is ItemSequence;
        leadingExplicit = leading is ItemSequence;
    }
    /// <summary>
    /// Reads in fixed order. The first three elements are read without checking MoveNext's result,
    /// so the sequence must hold at least three. Each later element is either a tagged set with tag
    /// 0 or 1 or, if untagged, the tail.
    /// </summary>
    private ExpressionNode(ElementSet elements)
    {
        IEnumerator items = elements.GetEnumerator();
        items.MoveNext();
        category = (Header)items.Current;
        items.MoveNext();
        primary = (AttributeSet2)items.Current;
        items.MoveNext();
        source = AlgorithmIdentifier4.GetInstance(items.Current);
        while (items.MoveNext())
        {
            Asn1Object
            item = (Asn1Object)items.Current;
            if (item is Source)
            {
                Source
                tagged = (Source)item;
                switch (tagged.GetCount())
                {
                    case 0:
                        leadingExplicit = tagged is CollectionSerializer;
                        leading = AttributeSet2.FromTagged(tagged, false);
                        break;
                    case 1:
                        trailingExplicit = tagged is CollectionSerializer;
                        trailing = AttributeSet2.FromTagged(tagged, false);
                        break;
                    default:
                        // Only tags 0 and 1 may follow the algorithm identifier. Any other tag
                        // number, such as 2, throws with that number appended to the message.
                        throw new System.ArgumentException(StringPool.Lookup(-188235411) + tagged.GetCount());
                }
            }
            else
            {
                tail = (AttributeSet2)item;
            }
        }
    }
    private static readonly Header
    CategoryOne = new Header(1);
    private static readonly Header
    CategoryThree = new Header(3);
    private static readonly Header
    CategoryFour = new Header(4);
    private static readonly Header
    CategoryFive = new Header(5);
    /// <summary>
    /// Returns an existing node unchanged and passes null through. Any other value is converted to
    /// an element set and parsed.
    /// </summary>
    public static ExpressionNode Create(object value)
    {
        if (value is ExpressionNode)
        {
            return (ExpressionNode)value;
        }
        if (value == null)
        {
            return null;
        }
        return new ExpressionNode(ElementSet.FromObject(value));
    }
    /// <summary>
    /// Checks in priority order. A tag-3 entry in the leading set, or any tagged entry in the
    /// trailing set, gives 5. Otherwise a tag-2 entry in the leading set gives 4. Otherwise a tag-1
    /// entry, a content type other than StyleKeys.Heading1, or a tail entry with version 3 gives 3.
    /// Only when none holds is it 1. For example, leading tags 1 and 2 with an untagged trailing
    /// set give 4.
    /// </summary>
    private Header ComputeCategory(ObjectIdentifier contentType, AttributeSet2 leadingSet, AttributeSet2 trailingSet, AttributeSet2 tailSet)
    {
        Source
        tagged;
        bool hasTagThree = false;
        bool trailingTagged = false;
        bool hasTagOne = false;
        bool hasTagTwo = false;
        if (leadingSet != null)
        {
            foreach (object item in leadingSet)
            {
                if (item is Source)
                {
                    tagged = (Source)item;
                    if (tagged.GetCount() == 1)
                    {
                        hasTagOne = true;
                    }
                    else if (tagged.GetCount() == 2)
                    {
                        hasTagTwo = true;
                    }
                    else if (tagged.GetCount() == 3)
                    {
                        hasTagThree = true;
                        // A tag-3 entry already fixes the result at 5, so the rest of the leading
                        // set need not be scanned.
                        break;
                    }
                }
            }
        }
        if (hasTagThree)
        {
            return CategoryFive;
        }
        if (trailingSet != null)
        {
            foreach (object entry in trailingSet)
            {
                if (entry is Source)
                {
                    trailingTagged = true;
                    break;
                }
            }
        }
        if (trailingTagged)
        {
            return CategoryFive;
        }
        if (hasTagTwo)
        {
            return CategoryFour;
        }
        // Because || short-circuits, the tail is scanned only when the tag-1 test and the
        // content-type test are both false.
        if (hasTagOne || !StyleKeys.Heading1.Equals(contentType) || this.HasKindThree(tailSet))
        {
            return CategoryThree;
        }
        return CategoryOne;
    }
    private bool HasKindThree(AttributeSet2 entries)
    {
        foreach (object entry in entries)
        {
            if (ItemInspector.GetInstance(entry).GetVersion().GetValue() == 3)
            {
                return true;
            }
        }
        return false;
    }
    public Header GetCategory()
    {
        ExpressionNode node = this;
        return node.category;
    }
    public AttributeSet2 GetPrimary()
    {
        ExpressionNode node = this;
        return node.primary;
    }
    public AlgorithmIdentifier4 GetSource()
    {
        ExpressionNode node = this;
        return node.source;
    }
    public AttributeSet2 GetLeading()
    {
        ExpressionNode node = this;
        return node.leading;
    }
    public AttributeSet2 GetTrailing()
    {
        ExpressionNode node = this;
        return node.trailing;
    }
    public AttributeSet2 GetTail()
    {
        ExpressionNode node = this;
        return node.tail;
    }
    /// <summary>
    /// Rebuilds the order the private constructor reads: category, primary and source, then the
    /// optional sets at tags 0 and 1, then the tail.
    /// </summary>
    public override Asn1Object GetIdentity()
    {
        ElementCollection
        items = new ElementCollection(new SerializableBase[]{category, primary, source});
        if (leading != null)
        {
            // The wrapper follows the stored flag, so a set parsed as a CollectionSerializer is
            // written back as one.
            if (leadingExplicit)
            {
                items.Add(new CollectionSerializer(false, 0, leading));
            }
            else
            {
                items.Add(new AsnContextTag(false, 0, leading));
            }
        }
        if (trailing != null)
        {
            if (trailingExplicit)
            {
                items.Add(new CollectionSerializer(false, 1, trailing));
            }
            else
            {
                items.Add(new AsnContextTag(false, 1, trailing));
            }
        }
        items.Add(tail);
        return new NodeWrapper(items);
    }
}
