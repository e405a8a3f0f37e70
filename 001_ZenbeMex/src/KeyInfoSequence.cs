internal sealed partial class KeyInfoSequence : NodeBase2
{
    private readonly GeneralName mAlgorithm;
    private readonly StyleReference4 mPublicKey;
    private readonly ArgumentList mAttributes;

    /// <summary>
    /// The mfh[] array is passed as NodeBase2[] through array covariance and wrapped into an
    /// ArgumentList.
    /// </summary>
    public KeyInfoSequence(GeneralName algorithm, StyleReference4 publicKey, mfh[] attributes)
    {
        mAlgorithm = algorithm;
        mPublicKey = publicKey;
        NodeBase2[] _attributes = attributes;
        mAttributes = ValueCollection2.FromDescriptors(_attributes);
    }

    /// <summary>
    /// Null yields null and an existing instance is returned as is; anything else is parsed with
    /// ArgumentList.amml.
    /// </summary>
    public static KeyInfoSequence FromObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }

        if (obj is KeyInfoSequence result)
        {
            return result;
        }

        return new KeyInfoSequence(ArgumentList.amml(obj));
    }

    /// <summary>
    /// The two tagged readers differ only in parsing through amml or ammm.
    /// </summary>
    public static KeyInfoSequence GetOptional(SourceStream taggedObject, bool isExplicit)
    {
        return new KeyInfoSequence(ArgumentList.amml(taggedObject, isExplicit));
    }

    public static KeyInfoSequence GetTagged(SourceStream taggedObject, bool isExplicit)
    {
        return new KeyInfoSequence(ArgumentList.ammm(taggedObject, isExplicit));
    }

    public GeneralName GetAlgorithm()
    {
        return mAlgorithm;
    }

    public StyleReference4 GetPublicKey()
    {
        return mPublicKey;
    }

    /// <summary>
    /// Emits the algorithm under tag 0 and the public key under tag 1, then the attributes, in this
    /// order.
    /// </summary>
    public override AsnObject zip()
    {
        var v = new ItemList5(3);
        v.eivr(true, 0, mAlgorithm);
        v.eivr(true, 1, mPublicKey);
        v.eivr(mAttributes);
        return new ValueCollection2(v);
    }
}
