/*
 * Builds and signs a certificate revocation list. Issuer, update times, revoked entries and the
 * signature identifier go into a TBS list generator. Extensions collect separately and are merged
 * into that generator only when Generate runs. Generate builds the TBS list, signs it with the
 * chosen algorithm and private key, then wraps the list, the algorithm identifier and the
 * signature bits in a three-element sequence. SetSignatureAlgorithm must run before Generate,
 * because it supplies the OID, name and identifier used for signing and for the outer sequence.
 */
using System;
using System.IO;

internal sealed class CrlGenerator
{
    /// <summary>
    /// Replaced rather than cleared by Reset, so entries and settings given to it before a Reset
    /// are dropped.
    /// </summary>
    private TbsCertListGenerator tbsGenerator;
    private ObjectIdentifier signatureOid;
    private AlgorithmIdentifier signatureAlgorithmId;
    private string signatureAlgorithm;
    private readonly ExtensionsGenerator extensionsGenerator = new ExtensionsGenerator();

    public CrlGenerator()
    {
        tbsGenerator = new TbsCertListGenerator();
    }

    /// <summary>
    /// The signature fields survive a Reset, but the new TBS generator has not been given the
    /// signature identifier. Only SetSignatureAlgorithm passes it on, so call that again before
    /// Generate.
    /// </summary>
    public void Reset()
    {
        tbsGenerator = new TbsCertListGenerator();
        extensionsGenerator.Reset();
    }

    public void SetIssuerDN(X509Name issuer)
    {
        tbsGenerator.SetIssuer(issuer);
    }

    public void SetThisUpdate(DateTime date)
    {
        tbsGenerator.SetThisUpdate(new Time(date));
    }

    public void SetNextUpdate(DateTime date)
    {
        tbsGenerator.SetNextUpdate(new Time(date));
    }

    public void AddCrlEntry(BigInteger serialNumber, DateTime revocationDate, int reason)
    {
        tbsGenerator.AddCrlEntry(new DerInteger(serialNumber), new Time(revocationDate), reason);
    }

    public void AddCrlEntry(BigInteger serialNumber, DateTime revocationDate, int reason, DateTime invalidityDate)
    {
        tbsGenerator.AddCrlEntry(new DerInteger(serialNumber), new Time(revocationDate), reason, new DerGeneralizedTime(invalidityDate));
    }

    public void AddCrlEntry(BigInteger serialNumber, DateTime revocationDate, X509Extensions extensions)
    {
        tbsGenerator.AddCrlEntry(new DerInteger(serialNumber), new Time(revocationDate), extensions);
    }

    /// <summary>
    /// Copies every revoked entry of another CRL by re-encoding it and parsing the bytes back into
    /// an ASN.1 sequence. A CRL with no revoked set adds nothing, and an encoding failure surfaces
    /// as a CrlException wrapping the IOException.
    /// </summary>
    public void AddCrl(X509Crl other)
    {
        if (other == null)
        {
            throw new ArgumentNullException(StringTable.Get(-612650213));
        }
        ISet revokedCertificates = other.GetRevokedCertificates();
        if (revokedCertificates != null)
        {
            foreach (X509CrlEntry entry in revokedCertificates)
            {
                try
                {
                    tbsGenerator.AddCrlEntry(Asn1Sequence.GetInstance(Asn1Object.FromByteArray(entry.GetEncoded())));
                }
                catch (IOException e)
                {
                    throw new CrlException(StringTable.Get(-612650220), e);
                }
            }
        }
    }

    /// <summary>
    /// A failed lookup is rethrown as ArgumentException with the original as its inner exception.
    /// The identifier is then derived from both the OID and the name, and it is also handed to the
    /// TBS generator.
    /// </summary>
    public void SetSignatureAlgorithm(string algorithm)
    {
        signatureAlgorithm = algorithm;
        try
        {
            signatureOid = X509Utilities.GetAlgorithmOid(algorithm);
        }
        catch (Exception e)
        {
            throw new ArgumentException(StringTable.Get(-612684694), e);
        }
        signatureAlgorithmId = X509Utilities.GetSigAlgID(signatureOid, algorithm);
        tbsGenerator.SetSignature(signatureAlgorithmId);
    }

    public void AddExtension(string oid, bool critical, Asn1Encodable extensionValue)
    {
        extensionsGenerator.AddExtension(new ObjectIdentifier(oid), critical, extensionValue);
    }

    public void AddExtension(ObjectIdentifier oid, bool critical, Asn1Encodable extensionValue)
    {
        extensionsGenerator.AddExtension(oid, critical, extensionValue);
    }

    /// <summary>
    /// The raw bytes are wrapped in a DER octet string before being stored as the extension value.
    /// </summary>
    public void AddExtension(string oid, bool critical, byte[] extensionValue)
    {
        extensionsGenerator.AddExtension(new ObjectIdentifier(oid), critical, new DerOctetString(extensionValue));
    }

    public void AddExtension(ObjectIdentifier oid, bool critical, byte[] extensionValue)
    {
        extensionsGenerator.AddExtension(oid, critical, new DerOctetString(extensionValue));
    }

    public X509Crl Generate(AsymmetricKeyParameter privateKey)
    {
        return Generate(privateKey, null);
    }

    /// <summary>
    /// A null random is passed unchanged to the signature calculation, which is what the
    /// one-argument overload relies on.
    /// </summary>
    public X509Crl Generate(AsymmetricKeyParameter privateKey, SecureRandom random)
    {
        TbsCertificateList tbsCertList = GenerateCertList();
        byte[] signature;
        try
        {
            signature = X509Utilities.CalculateSignature(signatureOid, signatureAlgorithm, privateKey, random, tbsCertList);
        }
        catch (IOException e)
        {
            throw new CrlException(StringTable.Get(-612650143), e);
        }
        return CreateCrl(tbsCertList, signature);
    }

    private TbsCertificateList GenerateCertList()
    {
        // When no extensions have been added, SetExtensions is skipped and the TBS generator is
        // left as it was.
        if (!extensionsGenerator.IsEmpty())
        {
            tbsGenerator.SetExtensions(extensionsGenerator.Generate());
        }
        return tbsGenerator.GenerateTbsCertList();
    }

    private X509Crl CreateCrl(TbsCertificateList tbsCertList, byte[] signature)
    {
        // The order matters: the list, then the algorithm identifier, then the signature as a bit
        // string, following the X.509 CertificateList layout that CertificateList.GetInstance
        // parses.
        Asn1Encodable[] elements = new Asn1Encodable[3];
        elements[0] = tbsCertList;
        elements[1] = signatureAlgorithmId;
        elements[2] = new DerBitString(signature);
        return new X509Crl(CertificateList.GetInstance(new DerSequence(elements)));
    }

    public System.Collections.IEnumerable SignatureAlgNames()
    {
        return X509Utilities.GetAlgNames();
    }
}
