/*
 * Holds two FontSource2 values in which the second is required and the first optional. Its data
 * handle is an ItemList2 of both values, or of the second alone when the first is null.
 */
using System;

internal sealed partial class ExpressionPair2 : DocumentHandleBase
{
    private readonly FontSource2 first;
    private readonly FontSource2 second;

    // Methods
    public ExpressionPair2(FontSource2 first, FontSource2 second)
    {
        this.first = first;
        // Only the second value is checked, so a pair may have a null first value but never a null
        // second one.
        this.second = second ?? throw new ArgumentNullException(StringTable.GetString(1246090431));
    }

    public static ExpressionPair2 FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }
        // An existing pair is returned as the same instance rather than converted again.
        ExpressionPair2 pair = value as ExpressionPair2;
        if (pair != null)
        {
            return pair;
        }
        // Any other non-null value is converted with ValueList2.Convert and then wrapped by the
        // one-argument constructor.
        return new ExpressionPair2(ValueList2.Convert(value));
    }

    public static ExpressionPair2 FromSource(ValueSource2 source, bool flag)
    {
        return new ExpressionPair2(ValueList2.Convert(source, flag));
    }

    public FontSource2 GetFirst()
    {
        return this.first;
    }

    public FontSource2 GetSecond()
    {
        return this.second;
    }

    public override Asn1Object GetDataHandle()
    {
        if (this.first != null)
        {
            return new ItemList2(this.first, this.second);
        }
        return new ItemList2(this.second);
    }
}
