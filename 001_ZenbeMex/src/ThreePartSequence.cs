/*
 * Holds three encoded parts, of which only the third is required. It can be built from parts,
 * taken over from an existing instance, or parsed from a value list, either plain or tagged.
 * GetDataHandle writes the parts back in fixed order. First and second are numbered 0 and 1 as
 * tagged items, and third is a plain item.
 */
using System;

internal sealed partial class ThreePartSequence : DocumentHandleBase
{
    private readonly Binding first;
    private readonly OperandPair second;
    private readonly CategoryFilter third;

    public ThreePartSequence(Binding first, OperandPair second, CategoryFilter third)
    {
        this.first = first;
        this.second = second;
        // first and second may be null; a null third throws before the object exists.
        this.third = third ?? throw new ArgumentNullException(StringTable.GetString(1245999613));
    }

    public static ThreePartSequence FromObject(object obj)
    {
        // A null input gives null rather than throwing, and an existing instance is returned as
        // is, not copied.
        if (obj == null)
            return null;
        ThreePartSequence sequence = obj as ThreePartSequence;
        if (sequence != null)
            return sequence;
        return new ThreePartSequence(ValueList2.GetInstance(obj));
    }

    /// <summary>
    /// The isExplicit flag is passed straight to the plain value-list reader.
    /// </summary>
    public static ThreePartSequence FromExplicit(ValueSource2 source, bool isExplicit)
    {
        return new ThreePartSequence(ValueList2.GetInstance(source, isExplicit));
    }

    /// <summary>
    /// Unlike FromExplicit, this reads through the tagged value-list reader.
    /// </summary>
    public static ThreePartSequence FromImplicit(ValueSource2 source, bool isExplicit)
    {
        return new ThreePartSequence(ValueList2.GetTaggedInstance(source, isExplicit));
    }

    public OperandPair GetSecond()
    {
        return second;
    }

    public Binding GetFirst()
    {
        return first;
    }

    public CategoryFilter GetThird()
    {
        return third;
    }

    /// <summary>
    /// The list is sized for three entries and always gets all three, in the order first, second,
    /// third, even when first or second is null.
    /// </summary>
    public override Asn1Object GetDataHandle()
    {
        ItemList items = new ItemList(3);
        items.Add(true, 0, first);
        items.Add(true, 1, second);
        items.Add(third);
        return new ItemList2(items);
    }
}
