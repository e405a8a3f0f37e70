/*
 * Holds a required key and name plus an optional chain and data block, and packs them into a
 * four-slot item list. The constructor throws if the key or name is null.
 */
using System;

internal sealed partial class ValuePair6 : NodeBase2
{
    private readonly KeyMaterial _key;
    private readonly GeneralName _name;
    private readonly CertificateChain2 _chain;
    private readonly DataBlock2 _block;

    public ValuePair6(KeyMaterial key, GeneralName name) : this(key, name, null, null)
    {
    }

    public ValuePair6(KeyMaterial key, GeneralName name, CertificateChain2 chain, DataBlock2 block)
    {
        _key = key ?? throw new ArgumentNullException(StringTable2.Lookup(-2077907869));
        _name = name ?? throw new ArgumentNullException(StringTable2.Lookup(-2077907816));
        _chain = chain;
        _block = block;
    }

    /// <summary>
    /// Returns null for null input and the same instance when the argument already has this type.
    /// Anything else is converted through `ArgumentList.GetInstance` first.
    /// </summary>
    public static ValuePair6 From(object obj)
    {
        if (obj == null)
            return null;
        ValuePair6 pair = obj as ValuePair6;
        if (pair != null)
            return pair;
        return new ValuePair6(ArgumentList.GetInstance(obj));
    }

    public static ValuePair6 FromSource(SourceStream source, bool isExplicit)
    {
        return new ValuePair6(ArgumentList.GetInstance(source, isExplicit));
    }

    public static ValuePair6 FromFlags(SourceStream source, bool isExplicit)
    {
        return new ValuePair6(ArgumentList.GetTaggedInstance(source, isExplicit));
    }

    public KeyMaterial GetFirst()
    {
        return _key;
    }

    public GeneralName GetSecond()
    {
        return _name;
    }

    public CertificateChain2 GetThird()
    {
        return _chain;
    }

    public DataBlock2 GetFourth()
    {
        return _block;
    }

    public override AsnObject Pack()
    {
        ItemList5 items = new ItemList5(4);
        // Key and name are added in that order. The chain goes under tag 0 and the block under tag
        // 1 through `AddOptionalTagged`, with true passed for the chain and false for the block.
        items.Add(_key, _name);
        items.AddOptionalTagged(true, 0, _chain);
        items.AddOptionalTagged(false, 1, _block);
        return new ValueCollection2(items);
    }
}
