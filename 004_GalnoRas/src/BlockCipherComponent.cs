/*
 * Runs a certificate-based key exchange in a set order of calls. The constructor picks a
 * certificate checker for EcdheRsa and EcdheEcdsa, and none for EcdhEcdsa and EcdhRsa. WriteItem
 * then reads the first server certificate and either validates it through that checker or, when
 * there is none, keeps its key as publicKey. WriteHeader may store a SignerBase, and Open clears
 * it. Without a stored signer, CloseStream generates a key pair on publicKey's parameters, writes
 * the public half and keeps the private half, which ToBytes later combines with publicKey.
 */
using System;
using System.IO;

internal class BlockCipherComponent : IStreamWriter2
{
    protected AlgorithmKind keyExchangeAlgorithm;
    protected IContextHolder context;
    protected IEncryptor keyExchange;
    protected FlagHolder certificate;
    /// <summary>
    /// Set only on WriteItem's no-checker path; CloseStream and ToBytes both read it.
    /// </summary>
    protected GostEcPublicKey publicKey;
    /// <summary>
    /// Set by WriteEncryptedKey and read by ToBytes when no signer is stored.
    /// </summary>
    protected EcGostPrivateKey encryptedKey;
    protected SignerBase signer;

    internal BlockCipherComponent(IContextHolder cert, AlgorithmKind keyExchange)
    {
        // An unknown kind fails at once with ArgumentException. The two Ecdh kinds leave
        // keyExchange null, which is how WriteItem picks the path that takes the certificate key
        // directly.
        switch (keyExchange)
        {
            case AlgorithmKind.EcdheRsa:
                this.keyExchange = new CipherService();
                break;
            case AlgorithmKind.EcdheEcdsa:
                this.keyExchange = new NodeMatchRule();
                break;
            case AlgorithmKind.EcdhEcdsa:
            case AlgorithmKind.EcdhRsa:
                this.keyExchange = null;
                break;
            default:
                throw new ArgumentException("unsupported key exchange algorithm", "keyExchange");
        }

        this.context = cert;
        this.keyExchangeAlgorithm = keyExchange;
    }

    /// <summary>
    /// Throws UnexpectedMessage on every call, as WriteStream does.
    /// </summary>
    public virtual void Write()
    {
        throw new ErrorWrapper(ErrorCode.UnexpectedMessage);
    }

    public virtual void WriteItem(CertificateChain serverCertificate)
    {
        CertificateEntry2 entry = serverCertificate.certificates[0];
        KeyParameterPair2 keyInfo = entry.buso();

        // Any failure while converting the key information is reported the same way, as
        // UnsupportedCertificate.
        try
        {
            this.certificate = oxk.cawa(keyInfo);
        }
        catch (Exception)
        {
            throw new ErrorWrapper(ErrorCode.UnsupportedCertificate);
        }

        // With no checker, the certificate key must itself be a GostEcPublicKey. Any other key
        // type surfaces as CertificateUnknown rather than as an InvalidCastException.
        if (this.keyExchange == null)
        {
            try
            {
                this.publicKey = CopyPublicKey((GostEcPublicKey)this.certificate);
            }
            catch (InvalidCastException)
            {
                throw new ErrorWrapper(ErrorCode.CertificateUnknown);
            }

            BigEndianIO.CheckFlags(entry, 8);
            return;
        }

        if (!this.keyExchange.IsValid(this.certificate))
        {
            throw new ErrorWrapper(ErrorCode.CertificateUnknown);
        }

        BigEndianIO.CheckFlags(entry, 128);
    }

    public virtual void Close()
    {
    }

    public virtual void WriteStream(Stream serverKeyExchange)
    {
        throw new ErrorWrapper(ErrorCode.UnexpectedMessage);
    }

    public virtual void WriteBlock(ItemBundle certificateRequest)
    {
        // Each listed type must be one of the five accepted values. The first other value throws
        // IllegalParameter, and an empty list passes.
        foreach (AttributeFlag t in certificateRequest.GetParts())
        {
            switch (t)
            {
                case AttributeFlag.RsaSign:
                case AttributeFlag.DssSign:
                case AttributeFlag.EcdsaSign:
                case AttributeFlag.RsaFixedEcdh:
                case AttributeFlag.EcdsaFixedEcdh:
                    continue;
            }

            throw new ErrorWrapper(ErrorCode.IllegalParameter);
        }
    }

    public virtual void Open()
    {
        signer = null;
    }

    /// <summary>
    /// A SignerBase is stored for CloseStream and ToBytes to use. An IEncoder is accepted without
    /// storing anything, so an earlier signer stays in place unless Open ran first. Any other input
    /// throws InternalError.
    /// </summary>
    public virtual void WriteHeader(InputItem clientCertificate)
    {
        if (clientCertificate is SignerBase)
        {
            signer = (SignerBase)clientCertificate;
        }

        else if (clientCertificate is IEncoder)
        {
        }

        else
        {
            throw new ErrorWrapper(ErrorCode.InternalError);
        }
    }

    public virtual void CloseStream(Stream output)
    {
        // With a signer, only a zero 24-bit length is written. Otherwise a fresh key pair is
        // generated on publicKey's parameters and its public part is written.
        if (signer != null)
        {
            BigEndianIO.WriteInt24(0, output);
        }

        else
        {
            WriteEncryptedKey(publicKey.zir(), output);
        }
    }

    /// <summary>
    /// The signer path hands publicKey to the signer. The other path needs encryptedKey, so
    /// CloseStream must have run first.
    /// </summary>
    public virtual byte[] ToBytes()
    {
        if (signer != null)
        {
            return signer.__n1d3cd94cc6ada65abeec7bb8(publicKey);
        }

        return ExportKeyBlob(publicKey, encryptedKey);
    }

    /// <summary>
    /// True only when curve, generator, order and cofactor all match by Equals.
    /// </summary>
    protected virtual bool KeysEqual(DomainParameters publicKeyInfo, DomainParameters certificateKeyInfo)
    {
        return publicKeyInfo.GetCurve().Equals(certificateKeyInfo.GetCurve())
            && publicKeyInfo.GetGenerator().Equals(certificateKeyInfo.GetGenerator())
            && publicKeyInfo.GetOrder().Equals(certificateKeyInfo.GetOrder())
            && publicKeyInfo.GetCofactor().Equals(certificateKeyInfo.GetCofactor());
    }

    protected virtual byte[] GetPublicKeyBytes(GostEcPublicKey publicKey)
    {
        return publicKey.PublicPoint().__n84fe55c92b287ef63707d6cb();
    }

    protected virtual LayoutResult EncryptKey(DomainParameters issuer)
    {
        dsn generator = new dsn();
        ElementContext2 spec = new ElementContext2(issuer, context.GetContext());
        generator.__ndf4c1ed0f5a59e74bf4d3bc3(spec);
        return generator.__ndf4c1ed0f5a59e74bf4d3bc3();
    }

    protected virtual void WriteEncryptedKey(DomainParameters issuer, Stream output)
    {
        LayoutResult keyPair = EncryptKey(issuer);
        encryptedKey = (EcGostPrivateKey)keyPair.ccnt();
        byte[] test = GetPublicKeyBytes((GostEcPublicKey)keyPair.ccns());
        // The 24-bit length counts the point bytes plus one length byte. For example, a 65-byte
        // encoding writes 66, followed by the byte-length-prefixed 65 bytes.
        BigEndianIO.WriteInt24(test.Length + 1, output);
        BigEndianIO.WriteByteArrayWithByteLength(test, output);
    }

    protected virtual byte[] ExportKeyBlob(GostEcPublicKey publicKey, EcGostPrivateKey privateKey)
    {
        // A resolver is given the private key and applied to the peer public key, and the
        // BigNumber it returns becomes the result bytes.
        StyleResolver signer = new StyleResolver();
        signer.SetTarget(privateKey);
        BigNumber digest = signer.Resolve(publicKey);
        return BigNumberHelper.ToBytes(digest);
    }

    /// <summary>
    /// Returns the key unchanged, and a subclass can override this to supply a different instance.
    /// </summary>
    protected virtual GostEcPublicKey CopyPublicKey(GostEcPublicKey publicKey)
    {
        return publicKey;
    }
}
