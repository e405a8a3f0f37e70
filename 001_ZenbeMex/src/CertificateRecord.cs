/*
 * Holds a fixed HeaderBlock.Default mode, a required key info, optional flags and required
 * algorithm and signature parts, and writes them out as a sequence. ToSequence emits them in
 * order: mode, key info wrapped in a CurveFactory with tag 0, flags as optional item 1, then
 * algorithm and signature. The factories return an existing instance as is or build one from an
 * ArgumentList.
 */
using System;

internal sealed partial class CertificateRecord : NodeBase2
{
    private readonly HeaderBlock mode;
    private readonly AlternativeName2 keyInfo;
    private readonly ByteSource2 flags;
    private readonly CertificateChain algorithm;
    private readonly ArgumentList signature;

    /// <summary>
    /// Initializes a new instance of the <see cref="CertificateRecord"/> class.
    /// </summary>
    public CertificateRecord(AlternativeName2 encryptedKey, ByteSource2 encryptedPrivateKey, CertificateChain derID, ArgumentList keyEncryptionAlgID)
    {
        mode = HeaderBlock.Default;
        // Null for key info, algorithm or signature throws ArgumentNullException; flags alone may
        // be null.
        keyInfo = encryptedKey ?? throw new ArgumentNullException(StringTable2.Lookup(-2077929214));
        flags = encryptedPrivateKey;
        algorithm = derID ?? throw new ArgumentNullException(StringTable2.Lookup(-2077929153));
        signature = keyEncryptionAlgID ?? throw new ArgumentNullException(StringTable2.Lookup(-2077929164));
    }

    /// <summary>
    /// Returns a CertificateRecord from a given object.
    /// </summary>
    public static CertificateRecord FromObject(object obj)
    {
        // Null input returns null rather than throwing.
        if (obj == null)
            return null;

        var recipientInfo = obj as CertificateRecord;
        if (recipientInfo != null)
            return recipientInfo;

        return new CertificateRecord(ArgumentList.GetInstance(obj));
    }

    /// <summary>
    /// Returns a CertificateRecord from a tagged object.
    /// </summary>
    public static CertificateRecord FromCertificate(SourceStream taggedObject, bool isExplicit)
    {
        return new CertificateRecord(ArgumentList.GetInstance(taggedObject, isExplicit));
    }

    public static CertificateRecord FromCertificateWithKey(SourceStream taggedObject, bool isExplicit)
    {
        return new CertificateRecord(ArgumentList.GetTaggedInstance(taggedObject, isExplicit));
    }

    public HeaderBlock GetMode()
    {
        return mode;
    }

    public AlternativeName2 GetKeyInfo()
    {
        return keyInfo;
    }

    public ByteSource2 GetFlags()
    {
        return flags;
    }

    public CertificateChain GetAlgorithm()
    {
        return algorithm;
    }

    public ArgumentList GetSignature()
    {
        return signature;
    }

    /// <summary>
    /// Returns an AsnObject that represents the current CertificateRecord.
    /// </summary>
    public override AsnObject ToSequence()
    {
        ItemList5 v = new ItemList5(5);

        v.Add(mode, new CurveFactory(true, 0, keyInfo));
        // Flags go through AddOptional because the constructor accepts null for them.
        v.AddOptional(true, 1, flags);
        v.Add(algorithm, signature);

        return new ValueCollection2(v);
    }
}
