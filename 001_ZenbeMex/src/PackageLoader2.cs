/// <summary>
/// Loads a signed container whose content type must be time-stamp info and keeps four things from
/// it: its single signer, the parsed time-stamp header, and the identifier of the signing
/// certificate, along with the container itself. The constructor does all parsing and rejects
/// malformed input up front, so the getters only expose fields it has already filled. Verify later
/// checks a candidate certificate against that identifier, the header's generation time and the
/// signer's signature. Library exceptions from both the constructor and Verify surface as
/// SignatureException.
/// </summary>
internal sealed class PackageLoader2
{
    public PackageLoader2(ContentSource2 source)
        : this(new DocumentContainer(source))
    {
    }

    public PackageLoader2(DocumentContainer source)
    {
        container = source;
        // Content of any other type is rejected before signers are read, so every later step can
        // assume time-stamp info content.
        if (!StyleKeys.TstInfoContentType.IsEqual((Asn1Object)container.GetContainerUri()))
        {
            throw new VerificationException(StringTable.GetString(1246206693));
        }
        System.Collections.Generic.IList<Extension> signers = container.GetParts().GetAll();
        // Exactly one signer is required; zero signers or several signers throw ArgumentException
        // with the count in the message.
        if (signers.Count != 1)
        {
            throw new System.ArgumentException(StringTable.GetString(1246206646) + signers.Count.ToString() + StringTable.GetString(1246206612));
        }
        signer = signers[0];
        try
        {
            // The content from the container's provider is parsed into the header, which supplies
            // the generation time that Verify checks against.
            header = new ArchiveHeader(ContextNode.Wrap((object)PackageLoader.Parse(container.GetProvider())));
            // StyleKey113 is tried first; its first value is a sequence, and only the first
            // certificate in it becomes the identifier.
            KeyedValue attribute = signer.GetSignedAttributes()[StyleKeys.StyleKey113];
            if (attribute != null)
            {
                SequenceWrapper certificates = SequenceWrapper.Wrap((object)attribute.GetValues()[0]);
                keyInfo = KeyInfo2.Create(CertificateBundle.FromObject((object)certificates.GetItems()[0]));
                return;
            }
            // Falls back to StyleKey114, whose first value holds a certificate list; with neither
            // attribute present there is no certificate identifier, and construction fails.
            attribute = signer.GetSignedAttributes()[StyleKeys.StyleKey114];
            if (attribute == null)
            {
                throw new VerificationException(StringTable.GetString(1246206544));
            }
            SignatureBlock2 block = SignatureBlock2.FromObject((object)attribute.GetValues()[0]);
            keyInfo = KeyInfo2.Create((object)block.GetCerts()[0]);
        }
        catch (BaseException exception)
        {
            // The SignatureException carries the inner exception of the caught exception, not the
            // caught exception itself.
            throw new SignatureException(exception.Message, exception.InnerException);
        }
    }

    public ArchiveHeader GetHeader()
    {
        return header;
    }

    public Key GetMetadata()
    {
        return signer.GetSignerId();
    }

    public KeyedValueCollection GetDirectory()
    {
        return signer.GetSignedAttributes();
    }

    public KeyedValueCollection GetResources()
    {
        return signer.GetUnsignedAttributes();
    }

    public ItemCollection5<Certificate2> GetPrimaryRecords()
    {
        return container.GetRelationships();
    }

    public ItemCollection5<DigitalSignature2> GetSignatures()
    {
        return container.GetContentTypes();
    }

    public ItemCollection5<DocumentSignature> GetSecondaryRecords()
    {
        return container.GetExtendedProperties();
    }

    /// <summary>
    /// Each check throws VerificationException at the first mismatch, so a later check runs only
    /// when all earlier ones passed.
    /// </summary>
    public void Verify(DigitalSignature2 certificate)
    {
        try
        {
            // Hashes the certificate bytes with the algorithm named in the stored identifier, so
            // the comparison below uses the same algorithm that produced the stored hash.
            byte[] hash = ByteUtils.ComputeDigest(keyInfo.GetHashAlgorithm().GetAlgorithmName(), certificate.GetHashBytes());
            if (!ByteUtil.AreEqual(keyInfo.GetCertHash().GetOctets(), hash))
            {
                throw new VerificationException(StringTable.GetString(1246206486));
            }
            WrappedPair issuerSerial = keyInfo.GetIssuerSerial();
            // Issuer and serial are optional in the identifier; without them, only the hash ties
            // the certificate to the signer.
            if (issuerSerial != null)
            {
                ConfigEnvelope signedData = certificate.GetSignedData();
                if (!issuerSerial.GetTarget().IsEqual((Asn1Object)signedData.GetSerialNumber()))
                {
                    throw new VerificationException(StringTable.GetString(1246206427));
                }
                if (!MatchesIssuer(issuerSerial.GetSource(), signedData.GetIssuer()))
                {
                    throw new VerificationException(StringTable.GetString(1246206366));
                }
            }
            KeyUtils.ValidateSignature(certificate);
            // Validity is judged at the header's generation time, not at the current time.
            if (!certificate.IsValidAt(header.GetGenTime()))
            {
                throw new VerificationException(StringTable.GetString(1246206297));
            }
            if (!signer.Verify(certificate))
            {
                throw new VerificationException(StringTable.GetString(1246206252));
            }
        }
        catch (BaseException exception)
        {
            // When the caught exception has an inner cause, that cause is kept as the inner
            // exception; otherwise the caught exception itself becomes the inner one and its text
            // is appended to the message.
            if (exception.InnerException != null)
            {
                throw new SignatureException(exception.Message, exception.InnerException);
            }
            throw new SignatureException(StringTable.GetString(1246206200) + exception, (System.Exception)exception);
        }
        catch (ConversionException2 exception)
        {
            throw new SignatureException(StringTable.GetString(1246206178) + exception, (System.Exception)exception);
        }
        catch (CipherException2 exception)
        {
            throw new SignatureException(StringTable.GetString(1246206139) + exception.Message, (System.Exception)exception);
        }
    }

    public DocumentContainer GetSource()
    {
        return container;
    }

    public byte[] ReadDefaultBytes()
    {
        return container.GetPartBytes(StringTable.GetString(1246003472));
    }

    public byte[] ReadBytes(string partName)
    {
        return container.GetPartBytes(partName);
    }

    /// <summary>
    /// True when any general name with tag 4, the X.509 directoryName choice, matches the issuer
    /// through MatchesAnyOrder; names with other tags are ignored, and an empty list gives false.
    /// </summary>
    private static bool MatchesIssuer(ChoiceBeta names, ExpressionNode issuer)
    {
        foreach (GeneralName name in names.GetElements())
        {
            if (4 == name.GetTagNo() && ExpressionNode.FromObject(name.GetValue()).MatchesAnyOrder(issuer))
            {
                return true;
            }
        }
        return false;
    }

    private readonly DocumentContainer container;
    private readonly Extension signer;
    private readonly ArchiveHeader header;
    private readonly KeyInfo2 keyInfo;
}
