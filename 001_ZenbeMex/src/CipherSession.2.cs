/*
 * Runs one side of a key exchange chosen by an integer type: 13, 14, 15 or 24. The constructor
 * taking keyMaterial and certificate serves ProcessServerCertificate or ProcessServerKeyExchange,
 * then GenerateClientKeyExchange. The constructor taking cipherKey, publicKey and
 * agreementIdentifier serves ProcessServerCredentials, then GenerateServerKeyExchange, then
 * ProcessClientKeyExchange. Fields carry state between those steps: keyBlob holds the hint,
 * cipherState the agreement and macBlob the key bytes. Both paths end with
 * GeneratePremasterSecret, which joins a type-specific secret with macBlob and then wipes macBlob.
 */
using System;
using System.IO;

internal sealed class CipherSession : KeyExchangeBase
{
    /// <summary>
    /// Supplies the identity and key in GenerateClientKeyExchange; only the first public
    /// constructor sets it.
    /// </summary>
    protected IBlobStore keyMaterial;
    /// <summary>
    /// Yields the hint in GenerateServerKeyExchange and looks up the key for a received identity in
    /// ProcessClientKeyExchange.
    /// </summary>
    protected KeyProvider cipherKey;
    /// <summary>
    /// Passed to PairTableCodec.ReadCode when ProcessServerKeyExchange parses type-14 parameters.
    /// </summary>
    protected ITokenValidator certificate;
    /// <summary>
    /// Hint bytes, taken from cipherKey when generating or read from the stream when processing;
    /// null tells keyMaterial that no hint arrived.
    /// </summary>
    protected byte[] keyBlob;
    /// <summary>
    /// Key bytes that form the second half of the premaster secret; GeneratePremasterSecret zeroes
    /// and nulls them, so they exist only between a key exchange and that call.
    /// </summary>
    protected byte[] macBlob;
    /// <summary>
    /// Agreement parameters for type 14 (publicKey) and type 24 (agreementIdentifier);
    /// GenerateServerKeyExchange throws if the one its type needs is null.
    /// </summary>
    protected SeriesRef publicKey;
    protected Identifier agreementIdentifier;
    /// <summary>
    /// Agreement created when parameters are written or read; the later key exchange steps send or
    /// receive values through it, so it must exist before them.
    /// </summary>
    protected IByteBuffer3 cipherState;
    /// <summary>
    /// Decrypts the type-15 secret in ProcessClientKeyExchange; ProcessServerCredentials sets it.
    /// </summary>
    protected SignatureExchange hashProvider;
    /// <summary>
    /// Taken from the certificate for GenerateEncryptedSecret; sessionKey then holds the type-15
    /// secret, either produced that way or decrypted by hashProvider.
    /// </summary>
    protected PublicKeySource signatureData;
    protected ByteCursor sessionKey;

    public CipherSession(int keyExchangeType, IBlobStore keyMaterial, ITokenValidator certificate)
        : this(keyExchangeType, keyMaterial, null, certificate, null, null)
    {
    }

    public CipherSession(int keyExchangeType, KeyProvider cipherKey, SeriesRef publicKey, Identifier agreementIdentifier)
        : this(keyExchangeType, null, cipherKey, null, publicKey, agreementIdentifier)
    {
    }

    private CipherSession(int keyExchangeType, IBlobStore keyMaterial, KeyProvider cipherKey, ITokenValidator certificate, SeriesRef publicKey, Identifier agreementIdentifier)
        : base(ValidateKeyExchange(keyExchangeType))
    {
        this.keyMaterial = keyMaterial;
        this.cipherKey = cipherKey;
        this.certificate = certificate;
        this.publicKey = publicKey;
        this.agreementIdentifier = agreementIdentifier;
    }

    /// <summary>
    /// Only types 13, 14, 15 and 24 pass through to the base constructor; any other value throws
    /// ArgumentException before a field is set.
    /// </summary>
    private static int ValidateKeyExchange(int keyExchangeType)
    {
        if ((keyExchangeType >= 13 && keyExchangeType <= 15) || keyExchangeType == 24)
        {
            return keyExchangeType;
        }
        throw new ArgumentException(StringTable.Get(1246213176), StringTable.Get(1246209018));
    }

    public override void SkipServerCredentials()
    {
        // Type 15 requires credentials, so only that type rejects skipping them;
        // ProcessServerCredentials is the mirror and accepts type 15 alone.
        if (keyExchange == 15)
        {
            throw new ErrorCodeException(80);
        }
    }

    public override void ProcessServerCredentials(CipherSuiteResult credentials)
    {
        if (keyExchange != 15)
        {
            throw new ErrorCodeException(80);
        }
        hashProvider = BigEndianWriter.CreateSignatureExchange(credentials);
    }

    public override void ProcessServerCertificate(EncryptionSource source)
    {
        if (keyExchange != 15)
        {
            throw new ErrorCodeException(10);
        }
        signatureData = source.GetEntry(0).GetPart(3);
    }

    public override byte[] GenerateServerKeyExchange()
    {
        keyBlob = cipherKey.GetHint();
        // With no hint, types 13 and 15 send no message (null), while types 14 and 24 still need
        // one to carry their parameters.
        if (keyBlob == null && !RequiresServerKeyExchange)
        {
            return null;
        }
        MemoryStream output = new MemoryStream();
        // A missing hint is written as an empty opaque field, so ReadBytes16 on the other side
        // still finds a length prefix.
        if (keyBlob == null)
        {
            BigEndianWriter.WriteOpaque16(BigEndianWriter.EmptyBytes, output);
        }
        else
        {
            BigEndianWriter.WriteOpaque16(keyBlob, output);
        }
        if (keyExchange == 14)
        {
            if (publicKey == null)
            {
                throw new ErrorCodeException(80);
            }
            PairTableCodec.WriteCode(publicKey, output);
            // Created here so that ProcessClientKeyExchange can later feed the peer's value into
            // the same agreement.
            cipherState = context.GetCrypto().Create(publicKey).CreateAgreement();
            WriteCipherStream(output);
        }
        else if (keyExchange == 24)
        {
            if (agreementIdentifier == null)
            {
                throw new ErrorCodeException(80);
            }
            ValidationHelper.WriteTo(agreementIdentifier, output);
            cipherState = context.GetCrypto().Create(agreementIdentifier).CreateAgreement();
            // Type 24 writes its local value with an 8-bit length (ReadCipherStream), matching
            // ReadOpaque8 on the reading side; type 14 uses 16-bit.
            ReadCipherStream(output);
        }
        return output.ToArray();
    }

    public override bool RequiresServerKeyExchange
    {
        get { return keyExchange == 14 || keyExchange == 24; }
    }

    public override void ProcessServerKeyExchange(Stream input)
    {
        // The read order mirrors GenerateServerKeyExchange: the hint, then the parameters, then
        // the peer's public value.
        keyBlob = BigEndianWriter.ReadBytes16(input);
        if (keyExchange == 14)
        {
            publicKey = PairTableCodec.ReadCode(context, certificate, input);
            byte[] peerValue = BigEndianWriter.ReadOpaque16(input, 1);
            cipherState = context.GetCrypto().Create(publicKey).CreateAgreement();
            WriteCipherBytes(peerValue);
            return;
        }
        if (keyExchange == 24)
        {
            agreementIdentifier = ValidationHelper.ReadChecked(context, input);
            byte[] peerPoint = BigEndianWriter.ReadOpaque8(input, 1);
            cipherState = context.GetCrypto().Create(agreementIdentifier).CreateAgreement();
            ReadCipherBytes(peerPoint);
        }
    }

    public override void ProcessClientCredentials(CipherSuiteResult credentials)
    {
        throw new ErrorCodeException(80);
    }

    public override void GenerateClientKeyExchange(Stream output)
    {
        // keyMaterial learns whether a hint arrived before it is asked for the identity and the
        // key.
        if (keyBlob == null)
        {
            keyMaterial.SkipHint();
        }
        else
        {
            keyMaterial.NotifyHint(keyBlob);
        }
        byte[] identity = keyMaterial.Read();
        if (identity == null)
        {
            throw new ErrorCodeException(80);
        }
        macBlob = keyMaterial.Write();
        if (macBlob == null)
        {
            throw new ErrorCodeException(80);
        }
        BigEndianWriter.WriteOpaque16(identity, output);
        context.GetSecurityParameters().Identity = ByteUtil.Clone(identity);
        // For types 14 and 24, the agreement created in ProcessServerKeyExchange emits the local
        // value, so that call must come first.
        if (keyExchange == 14)
        {
            WriteCipherStream(output);
            return;
        }
        if (keyExchange == 24)
        {
            ReadCipherStream(output);
            return;
        }
        if (keyExchange == 15)
        {
            // Type 15 relies on signatureData from ProcessServerCertificate; type 13 writes
            // nothing after the identity.
            sessionKey = BigEndianWriter.GenerateEncryptedSecret(context, signatureData, output);
        }
    }

    public override void ProcessClientKeyExchange(Stream input)
    {
        byte[] identity = BigEndianWriter.ReadBytes16(input);
        // An identity with no known key throws error code 115 before any more input is read.
        macBlob = cipherKey.GetKey(identity);
        if (macBlob == null)
        {
            throw new ErrorCodeException(115);
        }
        context.GetSecurityParameters().Identity = identity;
        if (keyExchange == 14)
        {
            byte[] peerValue = BigEndianWriter.ReadOpaque16(input, 1);
            WriteCipherBytes(peerValue);
            return;
        }
        if (keyExchange == 24)
        {
            byte[] peerPoint = BigEndianWriter.ReadOpaque8(input, 1);
            ReadCipherBytes(peerPoint);
            return;
        }
        if (keyExchange == 15)
        {
            byte[] encrypted = BigEndianWriter.ReadEncryptedSecret(context, input);
            // Type 15 relies on hashProvider from ProcessServerCredentials.
            sessionKey = hashProvider.DecryptSecret(new EncryptedInput(context), encrypted);
        }
    }

    public override ByteCursor GeneratePremasterSecret()
    {
        // Example: with a 16-byte key and type 13, the other secret is 16 zero bytes, so the
        // buffer holds 2+16+2+16 = 36 bytes, matching the 4-plus-lengths capacity. A second call
        // fails because macBlob is null by then.
        byte[] otherSecret = ReadKeyBytes(macBlob.Length);
        MemoryStream output = new MemoryStream(4 + otherSecret.Length + macBlob.Length);
        BigEndianWriter.WriteOpaque16(otherSecret, output);
        BigEndianWriter.WriteOpaque16(macBlob, output);
        Array.Clear(macBlob, 0, macBlob.Length);
        macBlob = null;
        return context.GetCrypto().Create(output.ToArray());
    }

    protected void WriteCipherStream(Stream output)
    {
        BigEndianWriter.WriteOpaque16(cipherState.GenerateLocalValue(), output);
    }

    protected void ReadCipherStream(Stream output)
    {
        BigEndianWriter.WriteOpaque8(cipherState.GenerateLocalValue(), output);
    }

    protected byte[] ReadKeyBytes(int length)
    {
        // Type 13 uses zeros of the key's length, types 14 and 24 use the agreement result and
        // type 15 uses the stored secret; missing state throws error code 80.
        if (keyExchange == 13)
        {
            return new byte[length];
        }
        if (keyExchange == 14 || keyExchange == 24)
        {
            if (cipherState != null)
            {
                return cipherState.Position().Extract();
            }
        }
        if (keyExchange == 15 && sessionKey != null)
        {
            return sessionKey.Extract();
        }
        throw new ErrorCodeException(80);
    }

    protected void WriteCipherBytes(byte[] peerValue)
    {
        cipherState.ReceivePeerValue(peerValue);
    }

    protected void ReadCipherBytes(byte[] peerValue)
    {
        // The peer point is checked against the identifier's code before it reaches the agreement.
        ValidationHelper.ValidateBytes(agreementIdentifier.GetCode(), peerValue);
        cipherState.ReceivePeerValue(peerValue);
    }
}
