/*
 * Pairs an ExpressionNode with an IntegerValue and encodes them as a two-item list, primary first.
 * Besides the public constructors, instances come from FromObject, or from FromSource and
 * FromSourceStrict, which read a plain or tagged list from a ValueSource2. FromObject returns null
 * for null and an existing PairedItems as is, and otherwise reads a list. GetDataHandle writes the
 * two values in the same order the list constructor reads them.
 */
using System;

internal sealed class PairedItems : DocumentHandleBase
{
    private readonly ExpressionNode primary;
    private readonly IntegerValue secondary;

    private PairedItems(ValueList2 seq)
    {
        int count = seq.Count;
        // Exactly two items are required; the message includes the count found.
        if (count != 2)
            throw new ArgumentException(StringTable.GetString(1246002690) + count.ToString(),
                StringTable.GetString(1245982333));

        this.primary = ExpressionNode.GetInstance(seq[0]);
        this.secondary = IntegerValue.GetInstance(seq[1]);
    }

    public PairedItems(ExpressionNode primary, BigNumber2 value)
    {
        this.primary = primary ?? throw new ArgumentNullException(StringTable.GetString(1245982314));
        this.secondary = new IntegerValue(value);
    }

    public PairedItems(ExpressionNode primary, IntegerValue secondary)
    {
        this.primary = primary ?? throw new ArgumentNullException(StringTable.GetString(1245982311));
        this.secondary = secondary ?? throw new ArgumentNullException(StringTable.GetString(1245982300));
    }

    /// <summary>
    /// Unlike the other public constructors, this one makes no null check on the envelope's parts.
    /// </summary>
    public PairedItems(ConfigEnvelope envelope)
    {
        this.primary = envelope.GetPrimaryPart();
        this.secondary = envelope.GetSecondaryPart();
    }

    public static PairedItems FromObject(object obj)
    {
        if (obj == null)
            return null;

        PairedItems items = obj as PairedItems;
        if (items != null)
            return items;

        return new PairedItems(ValueList2.GetInstance(obj));
    }

    public static PairedItems FromSource(ValueSource2 source, bool explicitly)
    {
        return new PairedItems(ValueList2.GetInstance(source, explicitly));
    }

    public static PairedItems FromSourceStrict(ValueSource2 source, bool explicitly)
    {
        return new PairedItems(ValueList2.GetTaggedInstance(source, explicitly));
    }

    public ExpressionNode GetPrimary()
    {
        return this.primary;
    }

    /// <summary>
    /// Returns the same field as GetPrimary; GetSecondaryAlias likewise mirrors GetSecondary.
    /// </summary>
    public ExpressionNode GetPrimaryAlias()
    {
        return this.primary;
    }

    public IntegerValue GetSecondary()
    {
        return this.secondary;
    }

    public IntegerValue GetSecondaryAlias()
    {
        return this.secondary;
    }

    public override Asn1Object GetDataHandle()
    {
        return new ItemList2(this.primary, this.secondary);
    }
}
