/*
 * Runs an RSA key exchange. WriteItem takes the public key from the first certificate of the
 * chain, and CloseStream creates a 48-byte secret, RSA-encrypts it with that key and writes it
 * with length prefixes. WriteItem must therefore run before CloseStream, and ToBytes then hands
 * the secret out once. Write and WriteStream reject the call as an unexpected message.
 */
using System;
using System.IO;

internal sealed class KeyExchangeHandler : IStreamWriter2
{
    protected IContextHolder RandomSource;
    protected FlagHolder PeerKey;
    protected RsaPublicKey encryptionKey;
    protected byte[] preMasterSecret;

    internal KeyExchangeHandler(IContextHolder randomSource)
    {
        RandomSource = randomSource;
    }

    public void Write()
    {
        throw new ErrorWrapper(ErrorCode.UnexpectedMessage);
    }

    public void WriteItem(CertificateChain chain)
    {
        CertificateEntry2 entry = chain.certificates[0];
        KeyParameterPair2 keyInfo = entry.GetPublicKeyInfo();
        try
        {
            PeerKey = PublicKeyFactory.CreateKey(keyInfo);
        }
        catch (Exception)
        {
            throw new ErrorWrapper(ErrorCode.UnsupportedCertificate);
        }
        if (PeerKey.GetFlag())
        {
            throw new ErrorWrapper(ErrorCode.InternalError);
        }
        encryptionKey = ValidateParameters((RsaPublicKey)PeerKey);
        BigEndianIO.CheckFlags(entry, 32);
    }

    public void Close()
    {
    }

    public void WriteStream(Stream input)
    {
        throw new ErrorWrapper(ErrorCode.UnexpectedMessage);
    }

    public void WriteBlock(ItemBundle bundle)
    {
        // Every listed part must be an RSA, DSS or ECDSA signing flag; an empty bundle passes.
        foreach (AttributeFlag flag in bundle.GetParts())
        {
            switch (flag)
            {
                case AttributeFlag.RsaSign:
                case AttributeFlag.DssSign:
                case AttributeFlag.EcdsaSign:
                    break;
                default:
                    throw new ErrorWrapper(ErrorCode.IllegalParameter);
            }
        }
    }

    public void Open()
    {
    }

    public void WriteHeader(InputItem item)
    {
        if (!(item is IEncoder))
        {
            throw new ErrorWrapper(ErrorCode.InternalError);
        }
    }

    public void CloseStream(Stream output)
    {
        preMasterSecret = new byte[48];
        // The random fill must come before SetHeaderBytes, which overwrites the leading bytes; in
        // the other order the header bytes would be replaced by random data.
        RandomSource.GetContext().NextBytes(preMasterSecret);
        BigEndianIO.SetHeaderBytes(preMasterSecret, 0);
        BlockCipherEngine encoding = new BlockCipherEngine(new RsaCipher());
        encoding.Configure(true, new RandomPair(encryptionKey, RandomSource.GetContext()));
        try
        {
            byte[] encrypted = encoding.FilterBytes(preMasterSecret, 0, preMasterSecret.Length);
            // The outer 24-bit length adds 2 for the 2-byte prefix written next, e.g. a 256-byte
            // ciphertext is written as 258, then 256, then the bytes.
            BigEndianIO.WriteInt24(encrypted.Length + 2, output);
            BigEndianIO.WriteByteArrayWithShortLength(encrypted, output);
        }
        catch (PaddingException2)
        {
            throw new ErrorWrapper(ErrorCode.InternalError);
        }
    }

    public byte[] ToBytes()
    {
        // The field is cleared so the secret is handed out once; a second call returns null.
        byte[] result = preMasterSecret;
        preMasterSecret = null;
        return result;
    }

    protected RsaPublicKey ValidateParameters(RsaPublicKey key)
    {
        // The exponent must pass a probable-prime test with certainty 2, so 65537 passes and an
        // even exponent fails with IllegalParameter.
        if (!key.GetExponent().IsProbablePrime(2))
        {
            throw new ErrorWrapper(ErrorCode.IllegalParameter);
        }
        return key;
    }
}
