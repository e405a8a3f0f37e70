/*
 * Provides key agreement, key generation and integer encoding over a group chosen by a
 * GroupConfig, whose parameters are looked up once in the constructor. Integers are written as
 * unsigned bytes, padded to the prime's byte length when the config asks or, for public keys,
 * always; decoding reverses this and checks that length when padding is on.
 */
using System;

internal sealed class StreamSource : IDataProvider
{
    protected readonly CryptoProvider mCrypto;
    protected readonly GroupConfig mConfig;
    protected readonly GroupParameters mParameters;

    public StreamSource(CryptoProvider crypto, GroupConfig config)
    {
        mCrypto = crypto;
        mConfig = config;
        mParameters = GetParameters(config);
    }

    private static byte[] EncodeValue(GroupParameters parameters, bool padded, BigNumber value)
    {
        if (!padded)
            return BigIntegerConverter.ToUnsignedBytes(value);

        return BigIntegerConverter.ToUnsignedBytes(GetValueLength(parameters), value);
    }

    private static int GetValueLength(GroupParameters parameters)
    {
        return BigIntegerConverter.GetUnsignedByteLength(parameters.Prime);
    }

    public static SharedSecret CalculateAgreement(CryptoProvider crypto, FormatTagKind privateKey, FormatTag publicKey, bool padded)
    {
        BasicAgreement agreement = new BasicAgreement();
        agreement.Init(privateKey);
        BigNumber value = agreement.CalculateAgreement(publicKey);
        // The agreed value is encoded with the private key's own parameters, since this static
        // method has no instance parameters.
        byte[] secret = EncodeValue(privateKey.Parameters, padded, value);
        return crypto.CreateSecret(secret);
    }

    public static GroupParameters GetParameters(GroupConfig config)
    {
        GroupDefinition group = GroupUtilities.GetGroup(config);
        if (group == null)
            throw new ArgumentException(StringTable.GetString(1246218528), StringTable.GetString(1246218501));

        return new GroupParameters(group.Prime, group.Generator, group.Order, group.Length);
    }

    public SharedSecret CalculateAgreement(FormatTagKind privateKey, FormatTag publicKey)
    {
        return CalculateAgreement(mCrypto, privateKey, publicKey, mConfig.IsPadded);
    }

    public IBinaryContent GetContent()
    {
        return new DataBlobWriter(this);
    }

    public BigNumber DecodeParameter(byte[] encoding)
    {
        // With padding on, an encoding whose length differs from the prime's byte length is
        // rejected before parsing; unpadded encodings of any length are accepted.
        if (mConfig.IsPadded && GetValueLength(mParameters) != encoding.Length)
            throw new DecryptionException(47);

        return new BigNumber(1, encoding);
    }

    public FormatTag DecodePublicKey(byte[] encoding)
    {
        try
        {
            return new FormatTag(DecodeParameter(encoding), mParameters);
        }
        catch (Exception e)
        {
            // Any failure while building the key, including the length check, surfaces as
            // DecryptionException 40 with the cause attached.
            throw new DecryptionException(40, e);
        }
    }

    public byte[] EncodeParameter(BigNumber value)
    {
        return EncodeValue(mParameters, mConfig.IsPadded, value);
    }

    public byte[] EncodePublicKey(FormatTag publicKey)
    {
        // Public keys are always padded, unlike EncodeParameter, which follows the config.
        return EncodeValue(mParameters, true, publicKey.Y);
    }

    public KeyPair GenerateKeyPair()
    {
        KeyPairGenerator generator = new KeyPairGenerator();
        // Randomness comes from the CryptoProvider given at construction.
        generator.Init(new GroupKeyGenerationParameters(mCrypto.Random, mParameters));
        return generator.GenerateKeyPair();
    }
}
