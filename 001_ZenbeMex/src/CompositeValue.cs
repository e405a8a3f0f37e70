/*
 * Holds a version number, an optional key id, a signature algorithm and signature bytes, and emits
 * them as an ItemList2 sequence through GetDataHandle. Instances come either from the public
 * constructor or from GetInstance and GetTaggedInstance. Those two pass ValueList2.brye or
 * ValueList2.bryf results to another constructor of the class.
 */
using System;

internal sealed partial class CompositeValue : DocumentHandleBase
{
    public CompositeValue(int version, string keyId, Binding signatureAlgorithm, byte[] signature)
    {
        this.version = new wfo(version);
        // Only version 2 keeps the key id; for every other version keyId stays null and is left
        // out of the encoded sequence.
        if (version == 2)
        {
            this.keyId = new ItemKey2(keyId);
        }
        this.signatureAlgorithm = (signatureAlgorithm ?? throw new ArgumentNullException("signatureAlgorithm"));
        this.signature = new CategoryFilter(signature);
    }

    /// <summary>
    /// Null yields null, and an existing CompositeValue is returned as is; any other value is first
    /// passed through ValueList2.brye.
    /// </summary>
    public static CompositeValue GetInstance(object value)
    {
        if (value == null)
        {
            return null;
        }
        CompositeValue compositeValue = value as CompositeValue;
        if (compositeValue != null)
        {
            return compositeValue;
        }
        return new CompositeValue(ValueList2.brye(value));
    }

    public static CompositeValue GetInstance(ValueSource2 source, bool isExplicit)
    {
        return new CompositeValue(ValueList2.brye(source, isExplicit));
    }

    public static CompositeValue GetTaggedInstance(ValueSource2 source, bool isExplicit)
    {
        return new CompositeValue(ValueList2.bryf(source, isExplicit));
    }

    public wfo GetVersion()
    {
        return this.version;
    }

    public ItemKey2 GetKeyId()
    {
        return this.keyId;
    }

    public Binding GetSignatureAlgorithm()
    {
        return this.signatureAlgorithm;
    }

    public CategoryFilter GetSignature()
    {
        return this.signature;
    }

    /// <summary>
    /// Element order is version, key id when present, algorithm, signature; a null keyId gives
    /// three elements instead of four.
    /// </summary>
    public override Asn1Object GetDataHandle()
    {
        if (this.keyId != null)
        {
            return new ItemList2(new DocumentHandleBase[]
            {
                this.version,
                this.keyId,
                this.signatureAlgorithm,
                this.signature
            });
        }
        return new ItemList2(new DocumentHandleBase[]
        {
            this.version,
            this.signatureAlgorithm,
            this.signature
        });
    }

    private readonly wfo version;

    private readonly ItemKey2 keyId;

    private readonly Binding signatureAlgorithm;

    private readonly CategoryFilter signature;
}
