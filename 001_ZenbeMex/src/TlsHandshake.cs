/*
 * TLS handshake side that limits cipher suites to a fixed supported list and creates a decryption
 * key from key data carried in handshake extensions. ValidateHandshake builds the key through the
 * KeyFactory when the chosen suite needs one, and throws error code 115 if no key results. It
 * depends on LoadKeyData having stored the key data first. GetHandshakeMessage picks a message by
 * the current key exchange algorithm; two of the three handled values reach builders that throw
 * error code 80.
 */
using System.Collections.Generic;

internal sealed class TlsHandshake : TlsContextBase
{
    protected readonly KeyFactory keyFactory;
    protected byte[] keyData;
    protected KeyMaterial4 decryptor;

    public TlsHandshake(BodyProvider provider, KeyFactory keyFactory) : base(provider)
    {
        this.keyFactory = keyFactory;
    }

    private static readonly int[] SupportedCipherSuites = new int[] { 49186, 49183, 49185, 49182, 49184, 49181 };

    protected KeyExchange CreateKeyExchangeMessage()
    {
        throw new ErrorCodeException(80);
    }

    protected KeyExchange CreateFinishedMessage()
    {
        throw new ErrorCodeException(80);
    }

    protected override CharacterClass[] GetTlsExtensions()
    {
        return CharacterClass.All.ToArray();
    }

    /// <summary>
    /// Only suites that are both offered and in SupportedCipherSuites remain.
    /// </summary>
    protected override int[] GetFilteredCipherSuites()
    {
        return BigEndianWriter.Intersect(GetOfferedCipherSuites(), SupportedCipherSuites);
    }

    public override void LoadKeyData(IDictionary<int, byte[]> extensions)
    {
        base.LoadKeyData(extensions);
        keyData = TlsKeyUtil.GetKeyData(extensions);
    }

    public override int ValidateHandshake()
    {
        int cipherSuite = base.ValidateHandshake();
        if (TlsKeyUtil.RequiresKey(cipherSuite))
        {
            if (keyData != null)
            {
                decryptor = keyFactory.CreateKey(keyData);
            }

            // decryptor is not cleared here, so when keyData is null it may still hold a key from
            // an earlier call.
            if (decryptor == null)
            {
                throw new ErrorCodeException(115);
            }
        }

        return cipherSuite;
    }

    public override CipherSuiteResult GetHandshakeMessage()
    {
        switch (SecurityContext.GetCurrent().GetKeyExchangeAlgorithm())
        {
            case 21:
                return null;
            case 22:
                return CreateKeyExchangeMessage();
            case 23:
                return CreateFinishedMessage();
            default:
                throw new ErrorCodeException(80);
        }
    }

    public override KeyMaterial4 GetKeyExchange()
    {
        return decryptor;
    }
}
