/*
 * Builds a password-recipient key-encryption structure. The three setters store the values
 * CreateEncryptedPayload reads: the outer algorithm term, the secret key and the algorithm name.
 * CreateEncryptedPayload encrypts a copy of the content key under the secret key, using a fresh
 * random salt as the IV. It then packs the ciphertext, the algorithm name and the salt into a
 * PasswordRecipientInfo inside an Asn1Wrapper.
 */
using System;

internal sealed class CipherContentEncryptor : ITemplateResolver
{
    private CssValueTerm keyEncryptionAlgorithm;
    private KeyParameter secretKey;
    private string algorithmName;
    private static readonly CipherFactory2 Factory = CipherFactory2.cgta;
    internal void SetEncryptionContext(CssValueTerm value)
    {
        keyEncryptionAlgorithm = value;
    }
    internal void SetSecretKey(KeyParameter value)
    {
        secretKey = value;
    }
    internal void SetAlgorithmName(string value)
    {
        algorithmName = value;
    }
    public Asn1Wrapper CreateEncryptedPayload(KeyParameter cekInput, RandomSource2 cryptoRandom)
    {
        byte[] salt, encrypted;
        byte[] source = cekInput.GetKeyCopy();
        string pbeAlgorithmName = Factory.cgtg(algorithmName);
        ICipherTransform cipher = Factory.cgtf(pbeAlgorithmName);
        // Cipher names starting with "DESEDE" get an 8-byte salt and all others get 16 bytes,
        // because the salt is also used as the cipher IV.
        int saltByteLength = pbeAlgorithmName.StartsWith("DESEDE") ? 8 : 16;
        salt = new byte[saltByteLength];
        cryptoRandom.NextBytes(salt);
        // The same salt bytes go into the IV here and into the parameter sequence below, so the
        // receiver can rebuild the IV from the encoded salt.
        ICipherParameters param = new ParametersWithIv(secretKey, salt);
        cipher.Setup(true, new RandomPair(param, cryptoRandom));
        encrypted = cipher.Encrypt(source, 0, source.Length);
        DerOctets2 keyEncryptionKey = new BinaryPartWriter(encrypted);
        // The parameter sequence carries the algorithm name as an object identifier followed by
        // the salt as an octet string.
        AsnEncodable[] seq = new AsnEncodable[]
        {
            new ObjectIdentifier(algorithmName),
            new BinaryPartWriter(salt)
        };
        DerSequence pbeKeyParameter = new DerSequence(seq);
        CssValueTerm keyEncryptionKeyAidSaltAndIterationCount = new CssValueTerm(ObjectIdentifiers5.bteg, pbeKeyParameter);
        PasswordRecipientInfo keyEncryptionKeyInfo = new PasswordRecipientInfo(keyEncryptionAlgorithm, keyEncryptionKeyAidSaltAndIterationCount, keyEncryptionKey);
        return new Asn1Wrapper(keyEncryptionKeyInfo);
    }
}
