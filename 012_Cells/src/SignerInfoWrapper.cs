/// <summary>
/// Exposes the fields of a parsed hxl signer record: version, serial identifier, signature bytes,
/// content type, signer identifier and attached certificates. Validate checks these fields against
/// caller-supplied allow lists. GetStore hands the certificate store to ResourceAccessorBase.
/// </summary>
internal sealed class SignerInfoWrapper : ResourceAccessorBase
{
    private hxl signerInfo;

    private AlertData certificates;

    public SignerInfoWrapper(hxl signerInfo)
    {
        this.signerInfo = signerInfo;
        this.certificates = signerInfo.bpdm();
    }

    /// <summary>
    /// InvalidCastException and ArgumentException from parsing are rethrown as IOException with the
    /// original exception text appended. This constructor leaves the certificates field null, so
    /// HasCertificates, FindCertificate and GetCertificateList see no store, while GetCertificates
    /// reads the store from the record again.
    /// </summary>
    private SignerInfoWrapper(BinaryRecordReader reader)
    {
        try
        {
            this.signerInfo = hxl.bpdh(reader.bate());
        }
        catch (System.InvalidCastException ex)
        {
            throw new System.IO.IOException(StringPool.Lookup(-188350905) + ex);
        }
        catch (System.ArgumentException ex2)
        {
            throw new System.IO.IOException(StringPool.Lookup(-188350905) + ex2);
        }
    }

    public int GetVersion()
    {
        return this.signerInfo.bpdh().abwz();
    }

    public string GetSerialNumber()
    {
        return this.signerInfo.bpdi().accu().cbad().GetIdentifier();
    }

    public byte[] GetSignature()
    {
        return this.signerInfo.bpdi().accv();
    }

    public string GetContentType()
    {
        if (this.signerInfo.bpdj() != null)
        {
            return this.signerInfo.bpdj().GetIdentifier();
        }
        return null;
    }

    public BigNumber2 GetSignerIdentifier()
    {
        if (this.signerInfo.bpdk() != null)
        {
            return this.signerInfo.bpdk().abwx();
        }
        return null;
    }

    public bool HasSignedAttributes()
    {
        return this.signerInfo.bpdl() != null && this.signerInfo.bpdl().agii();
    }

    /// <summary>
    /// allowedSerials must not be null; the other two lists are skipped when null. The checks run
    /// in order, and the first failure throws jah with its own code. The order is: serial, content
    /// type (only when one is present), each certificate identifier, and finally the signature
    /// length that hia.bksc gives for the serial.
    /// </summary>
    public void Validate(System.Collections.IList allowedSerials, System.Collections.IList allowedContentTypes, System.Collections.IList allowedIdentifiers)
    {
        if (!allowedSerials.Contains(this.GetSerialNumber()))
        {
            throw new jah(StringPool.Lookup(-188453971), 128);
        }
        if (allowedContentTypes != null && this.GetContentType() != null && !allowedContentTypes.Contains(this.GetContentType()))
        {
            throw new jah(StringPool.Lookup(-188453996), 256);
        }
        if (this.GetCertificates() != null && allowedIdentifiers != null)
        {
            foreach (ObjectIdentifier identifier in this.GetCertificates().bpae())
            {
                if (!allowedIdentifiers.Contains(identifier.GetIdentifier()))
                {
                    throw new jah(StringPool.Lookup(-188454286), 8388608);
                }
            }
        }
        if (hia.bksc(this.GetSerialNumber()) != this.GetSignature().Length)
        {
            throw new jah(StringPool.Lookup(-188454363), 4);
        }
    }

    public byte[] GetEncoded()
    {
        return this.signerInfo.arxd();
    }

    internal AlertData GetCertificates()
    {
        return this.signerInfo.bpdm();
    }

    public bool HasCertificates()
    {
        return this.certificates != null;
    }

    public EffectEntry FindCertificate(ObjectIdentifier identifier)
    {
        if (this.certificates != null)
        {
            return this.certificates.bpad(identifier);
        }
        return null;
    }

    public System.Collections.IList GetCertificateList()
    {
        return hia.bksd(this.certificates);
    }

    protected override AlertData GetStore()
    {
        return this.GetCertificates();
    }
}
