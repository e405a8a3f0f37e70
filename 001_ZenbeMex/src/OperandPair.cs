/*
 * Holds a two-element ASN.1 structure: a GeneralName followed by an IntegerValue. Instances come
 * from the public constructor, which rejects nulls, or from the static factories, which convert a
 * value list and require exactly two elements. GetDataHandle turns the pair back into a two-item
 * list.
 */
using System;

internal sealed class OperandPair : DocumentHandleBase
{
    private readonly GeneralName primary;
    private readonly IntegerValue secondary;

    private OperandPair(ValueList2 values)
    {
        int count = values.Count;
        if (count != 2)
        {
            // Any other element count is rejected, and the count is put in the message.
            throw new ArgumentException(StringTable.GetString(1246002690) + count.ToString(), StringTable.GetString(1245998881));
        }
        primary = GeneralName.GetInstance(values[0]);
        secondary = IntegerValue.GetInstance(values[1]);
    }

    public OperandPair(GeneralName primary, IntegerValue secondary)
    {
        this.primary = primary ?? throw new ArgumentNullException(StringTable.GetString(1245998878));
        this.secondary = secondary ?? throw new ArgumentNullException(StringTable.GetString(1245998859));
    }

    /// <summary>
    /// Null gives null and an existing pair is returned as is; anything else goes through
    /// ValueList2.GetInstance and the two-element check.
    /// </summary>
    public static OperandPair FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }
        OperandPair pair = value as OperandPair;
        if (pair != null)
        {
            return pair;
        }
        return new OperandPair(ValueList2.GetInstance(value));
    }

    public static OperandPair FromResource(ValueSource2 source, bool isExplicit)
    {
        return new OperandPair(ValueList2.GetInstance(source, isExplicit));
    }

    public static OperandPair FromBuffer(ValueSource2 source, bool isExplicit)
    {
        return new OperandPair(ValueList2.GetParsedInstance(source, isExplicit));
    }

    public GeneralName GetPrimary()
    {
        return primary;
    }

    public IntegerValue GetSecondary()
    {
        return secondary;
    }

    public override Asn1Object GetDataHandle()
    {
        // A new list is built on every call, in the same order the private constructor reads:
        // primary, then secondary.
        return new ItemList2(primary, secondary);
    }
}
