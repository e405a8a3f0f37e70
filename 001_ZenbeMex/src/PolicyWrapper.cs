/*
 * Extends FieldCurve so that every base construction path also records a ResourceKey2, which
 * Source returns and CreateRecord passes to a new PolicyRecord. Create is the checked entry point:
 * a null key throws ArgumentNullException, and a key that PolicyLookup.Find resolves to null
 * throws ArgumentException. Otherwise the GradientFill2 that was found goes to the base.
 */
using System;

internal class PolicyWrapper : FieldCurve
{
    /// <summary>
    /// Only Create rejects a null key; the constructors store whatever they are given.
    /// </summary>
    private readonly ResourceKey2 key;

    public PolicyWrapper(ResourceKey2 key, FieldCurve curve)
        : base(curve)
    {
        this.key = key;
    }

    public PolicyWrapper(ResourceKey2 key, GradientFill2 fill)
        : base(fill)
    {
        this.key = key;
    }

    public PolicyWrapper(ResourceKey2 key, ExpressionContext context, Expression3 expression, BigNumber first)
        : base(context, expression, first)
    {
        this.key = key;
    }

    public PolicyWrapper(ResourceKey2 key, ExpressionContext context, Expression3 expression, BigNumber first, BigNumber second)
        : base(context, expression, first, second)
    {
        this.key = key;
    }

    public PolicyWrapper(ResourceKey2 key, ExpressionContext context, Expression3 expression, BigNumber first, BigNumber second, byte[] data)
        : base(context, expression, first, second, data)
    {
        this.key = key;
    }

    public static PolicyWrapper Create(ResourceKey2 key)
    {
        if (key == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077761007));

        GradientFill2 fill = PolicyLookup.Find(key)
            ?? throw new ArgumentException(StringTable2.Lookup(-2077761010), StringTable2.Lookup(-2077760932));
        return new PolicyWrapper(key, fill);
    }

    public ResourceKey2 Source()
    {
        return key;
    }

    public override PolicyRecord CreateRecord()
    {
        return new PolicyRecord(Source());
    }
}
