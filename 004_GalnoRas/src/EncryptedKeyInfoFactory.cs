/*
 * Builds an encrypted private-key structure using a password-based algorithm. Two overloads accept
 * an object identifier or a name together with a FlagHolder; both reduce to the
 * string-and-PrivateKeyInfo form. That form derives parameters from the salt and iteration count,
 * then derives cipher parameters from the passphrase. It passes the encoded key through the cipher
 * and pairs the result with an identifier built from the algorithm and its parameters.
 */
using System;

internal sealed class EncryptedKeyInfoFactory
{
    public static KeyDataPair GenerateEncryptedPrivateKeyInfo(ObjectIdentifier algorithm, char[] passPhrase, byte[] salt, int iterationCount, FlagHolder keyInfo)
    {
        return EncryptedKeyInfoFactory.GenerateEncryptedPrivateKeyInfo(algorithm.afqf(), passPhrase, salt, iterationCount, ioq.bcns(keyInfo));
    }

    public static KeyDataPair GenerateEncryptedPrivateKeyInfo(string algorithm, char[] passPhrase, byte[] salt, int iterationCount, FlagHolder keyInfo)
    {
        return EncryptedKeyInfoFactory.GenerateEncryptedPrivateKeyInfo(algorithm, passPhrase, salt, iterationCount, ioq.bcns(keyInfo));
    }

    public static KeyDataPair GenerateEncryptedPrivateKeyInfo(string algorithm, char[] passPhrase, byte[] salt, int iterationCount, PrivateKeyInfo keyInfo)
    {
        // Only algorithms that cia accepts as password-based pass; any other name raises
        // ArgumentException before any key material is touched.
        if (!cia.advj(algorithm))
        {
            throw new ArgumentException("attempt to use non-PBE algorithm with PBE EncryptedPrivateKeyInfo generation");
        }

        ICryptoTransform2 cipher = cia.advk(algorithm) as ICryptoTransform2;
        // The same parameters object is used twice: to derive the cipher key here, and to be
        // stored in the algorithm identifier, so that the output records the salt and iteration
        // count.
        AsnEncodable parameters = cia.adve(algorithm, salt, iterationCount);
        ICipherParameters cipherParameters = cia.adve(algorithm, passPhrase, parameters);
        // The cipher must be set up with the flag true and the derived parameters before the
        // encoded key is passed through it.
        cipher.__nb4428c8dada7c777a6778030(true, cipherParameters);
        byte[] encoding = keyInfo.GetBytes();
        byte[] encrypted = cipher.DecodeAll(encoding);
        ObjectIdentifier algorithmId = cia.adve(algorithm);
        CssValueTerm algorithmIdentifier = new CssValueTerm(algorithmId, parameters);
        return new KeyDataPair(algorithmIdentifier, encrypted);
    }
}
