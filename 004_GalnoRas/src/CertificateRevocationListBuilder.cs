/*
 * Assembles and signs a certificate revocation list. Callers put the issuer, update times and
 * revoked entries into a TbsCertListBuilder, pick an algorithm with SetSignatureAlgorithm and
 * queue extensions with AddAttribute. Generate then adds the queued extensions to the to-be-signed
 * list, signs it through SignatureAlgorithmRegistry and wraps the list, the algorithm identifier
 * and the signature into one DER sequence. SetSignatureAlgorithm has to run before Generate,
 * because Generate reads the OID, name and identifier that it stores.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class CertificateRevocationListBuilder
{
    private TbsCertListBuilder tbsBuilder;
    private ObjectIdentifier signatureOid;
    private CssValueTerm signatureAlgorithm;
    private string signatureAlgorithmName;
    private readonly ExtensionRegistry extensions = new ExtensionRegistry();

    public CertificateRevocationListBuilder()
    {
        tbsBuilder = new TbsCertListBuilder();
    }

    /// <summary>
    /// Clears only the entries, the fields and the queued extensions. The signature fields keep
    /// their values, but the new TBS builder has no algorithm identifier until
    /// SetSignatureAlgorithm runs again.
    /// </summary>
    public void Reset()
    {
        tbsBuilder = new TbsCertListBuilder();
        extensions.Reset();
    }

    public void Add(IssuerName issuer)
    {
        tbsBuilder.SetIssuer(issuer);
    }

    public void AddDate(DateTime date)
    {
        tbsBuilder.SetThisUpdateTime(new Asn1Time(date));
    }

    public void AddNextUpdate(DateTime date)
    {
        tbsBuilder.SetNextUpdateTime(new Asn1Time(date));
    }

    public void AddRevoked(BigNumber serialNumber, DateTime revocationDate, int reason)
    {
        tbsBuilder.AddRevokedCertificateWithTime(new OctetStringWrapper(serialNumber), new Asn1Time(revocationDate), reason);
    }

    public void AddRevokedWithExtension(BigNumber serialNumber, DateTime revocationDate, int reason, DateTime invalidityDate)
    {
        tbsBuilder.AddRevokedCertificateWithReason(new OctetStringWrapper(serialNumber), new Asn1Time(revocationDate), reason, new Asn1GeneralizedTime(invalidityDate));
    }

    public void AddRevokedWithReason(BigNumber serialNumber, DateTime revocationDate, Asn1Extension entryExtensions)
    {
        tbsBuilder.AddRevokedCertificateWithExtensions(new OctetStringWrapper(serialNumber), new Asn1Time(revocationDate), entryExtensions);
    }

    /// <summary>
    /// Copies another list's entries one at a time: each entry's encoded bytes are parsed back into
    /// a sequence for the builder. A null list throws, and a list without revoked certificates adds
    /// nothing. An IOException while re-encoding becomes a CrlException, and entries copied before
    /// the failure stay in the builder.
    /// </summary>
    public void AddEntries(RevocationList other)
    {
        if (other == null)
        {
            throw new ArgumentNullException("other");
        }

        IItemCollection2 revokedCertificates = other.GetRevokedCertificates();
        if (revokedCertificates != null)
        {
            foreach (RevokedCertificateEntry entry in revokedCertificates)
            {
                try
                {
                    tbsBuilder.AddRevokedCertificate(EncodableSequence.FromObject(PdfObject.ReadFromBytes(entry.GetEncoded())));
                }
                catch (IOException exception)
                {
                    throw new CrlException("exception processing encoding of CRL", exception);
                }
            }
        }
    }

    public void SetSignatureAlgorithm(string algorithmName)
    {
        // The name is stored before the lookup, so an unknown name still replaces the previous
        // name, even though the call then throws.
        signatureAlgorithmName = algorithmName;

        try
        {
            this.signatureOid = SignatureAlgorithmRegistry.GetAlgorithmOid(algorithmName);
        }
        catch (Exception exception)
        {
            // Any failure in the lookup, not only an unknown name, is reported as an
            // ArgumentException that carries the cause.
            throw new ArgumentException("Unknown signature type requested", exception);
        }

        signatureAlgorithm = SignatureAlgorithmRegistry.GetAlgorithmIdentifier(this.signatureOid, algorithmName);
        tbsBuilder.SetSignature(signatureAlgorithm);
    }

    /// <summary>
    /// Extensions are only queued here and reach the list when Generate builds it, so they can be
    /// added before or after the entries. Raw byte values are wrapped in a BinaryPartWriter first.
    /// </summary>
    public void AddAttribute(string oid, bool critical, AsnEncodable value) => extensions.AddEncodedValue(new ObjectIdentifier(oid), critical, value);
    public void AddAttribute(ObjectIdentifier oid, bool critical, AsnEncodable value) => extensions.AddEncodedValue(oid, critical, value);
    public void AddAttribute(string oid, bool critical, byte[] value) => extensions.AddEncodedValue(new ObjectIdentifier(oid), critical, (AsnEncodable)new BinaryPartWriter(value));
    public void AddAttribute(ObjectIdentifier oid, bool critical, byte[] value) => extensions.AddEncodedValue(oid, critical, (AsnEncodable)new BinaryPartWriter(value));

    public RevocationList Generate(FlagHolder key)
    {
        return Generate(key, null);
    }

    public RevocationList Generate(FlagHolder key, RandomSource2 random)
    {
        byte[] signature;
        // The same TBS object is signed and then embedded, so the signed structure is the one
        // placed in the result.
        SequenceObject tbsCertList = BuildTbsCertList();
        try
        {
            signature = SignatureAlgorithmRegistry.GenerateSignature(signatureOid, signatureAlgorithmName, key, random, tbsCertList);
        }
        catch (IOException exception)
        {
            throw new CrlException("cannot generate CRL encoding", exception);
        }

        return CreateRevocationList(tbsCertList, signature);
    }

    private SequenceObject BuildTbsCertList()
    {
        if (!extensions.IsEmpty())
        {
            tbsBuilder.SetExtensions(extensions.CreateSnapshot());
        }
        return tbsBuilder.Build();
    }

    private RevocationList CreateRevocationList(SequenceObject tbsCertList, byte[] signature)
    {
        // The order is fixed: to-be-signed list, then signature algorithm identifier, then
        // signature as a bit string. The identifier is the same object that SetSignatureAlgorithm
        // put inside the TBS list.
        return new RevocationList(CertificateList2.GetInstance(new DerSequence(new AsnEncodable[] { tbsCertList, signatureAlgorithm, new DerBitString(signature) })));
    }

    public IEnumerable GetSignatures()
    {
        return SignatureAlgorithmRegistry.GetAlgorithmNames();
    }
}
