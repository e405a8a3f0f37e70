/*
 * Checks an RSA signature over data using SHA-1 and a key read from the string table, with a
 * global flag choosing between two keys.
 */
using System;
using System.Security.Cryptography;

internal static class SignatureVerifier
{
    /// <summary>
    /// Passes a key size of 2048 when data is null and 1024 otherwise.
    /// </summary>
    public static bool VerifySignature(string signature, byte[] data) =>
        SignatureVerifier.VerifySignature(signature, data, data == null ? 2048 : 1024);

    public static bool VerifySignature(string signature, byte[] data, int keySize)
    {
        string keyXml = StringResolver.Lookup(-1098467206);
        if (GlobalFlags.IsEnabled())
            keyXml = StringResolver.Lookup(-1098465412);
        RSACryptoServiceProvider cryptoServiceProvider = new RSACryptoServiceProvider(keySize);
        cryptoServiceProvider.FromXmlString(keyXml);
        // The signature must be Base64 text; any other text makes Convert.FromBase64String throw
        // FormatException.
        byte[] bytes = Convert.FromBase64String(signature);
        SHA1CryptoServiceProvider hash = new SHA1CryptoServiceProvider();
        // True only when the signature matches the SHA-1 digest of data under the loaded key.
        bool isValid = cryptoServiceProvider.VerifyData(data, hash, bytes);
        return isValid;
    }
}
