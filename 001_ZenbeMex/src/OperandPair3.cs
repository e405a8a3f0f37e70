/*
 * Holds a fixed pair of values and converts between that pair and a two-element list. The factory
 * methods turn an object or a source into a ValueList2 and split it into its first and second
 * elements, and GetDataHandle builds a two-item list from them again. Both elements are set once
 * in a constructor and never change after that.
 */
using System;

/// <summary>
/// Pair of a wrapped identifier and a value, encoded as a sequence of two elements.
/// </summary>
internal sealed class OperandPair3 : DocumentHandleBase
{
    private readonly DelegatingWrapper mobjectTypeId;

    private readonly Asn1Factory mobject;

    /// <summary>
    /// Rejects any list whose count is not exactly two, and appends the actual count to the error
    /// message.
    /// </summary>
    private OperandPair3(ValueList2 seq)
    {
        int count = seq.Count;
        if (count != 2)
            throw new System.ArgumentException(StringTable.GetString(1246002690)
                + count.ToString(), StringTable.GetString(1245997588));

        // Element 0 becomes the Left value and element 1 the Right value, and GetDataHandle writes
        // them back in the same order.
        this.mobjectTypeId = DelegatingWrapper.FromObject(seq[0]);
        this.mobject = Asn1Factory.FromObject(seq[1]);
    }

    public OperandPair3(
        DelegatingWrapper	mobjectTypeId,
        Asn1Factory	mobject) 
    {
        if (mobjectTypeId == null)
            throw new System.ArgumentNullException(StringTable.GetString(1245997569));
        if (mobject == null)
            throw new System.ArgumentNullException(StringTable.GetString(1245997566));

        this.mobjectTypeId = mobjectTypeId;
        this.mobject = mobject;
    }

    /// <summary>
    /// Returns null for null and the same instance for an existing OperandPair3. Anything else is
    /// read as a list, so a list of the wrong length throws from the private constructor.
    /// </summary>
    public static OperandPair3 FromObject(
        object  obj)
    {
        if (obj == null)
            return null;
        OperandPair3  existing = obj as OperandPair3;
        if (existing != null)
            return existing;

        return new OperandPair3(ValueList2.FromObject(obj));
    }

    public static OperandPair3 FromSourceRange(
        ValueSource2    source,
        bool                    isExplicit)
    {
        return new OperandPair3(ValueList2.FromSourceRange(source, isExplicit));
    }

    public static OperandPair3 FromSourceChecked(
        ValueSource2    source,
        bool                    isExplicit)
    {
        return new OperandPair3(ValueList2.FromSourceChecked(source, isExplicit));
    }

    public DelegatingWrapper Left()
    {
        return mobjectTypeId;
    }

    public Asn1Factory Right()
    {
        return mobject;
    }

    public override Asn1Object GetDataHandle()
    {
        return new ItemList2(mobjectTypeId, mobject);
    }
}
