/*
 * Checks a base64 RSA signature over data using SHA-1, with a key loaded from one of two stored
 * XML key strings. The second key string is chosen when FontDescriptorHelper.IsSuppressed()
 * returns true. The one-argument overload picks the provider's key size from whether data is null.
 */
using System;
using System.Security.Cryptography;

internal static class RsaSignatureVerifier
{
    public static bool VerifySignature(string encodedSignature, byte[] data)
    {
        return VerifySignature(encodedSignature, data, (data != null) ? 1024 : 2048);
    }

    public static bool VerifySignature(string encodedSignature, byte[] data, int keySize)
    {
        string keyBlob = StringTable.GetString(1523553329);
        if (FontDescriptorHelper.IsSuppressed())
        {
            keyBlob = StringTable.GetString(1523554123);
        }

        RSACryptoServiceProvider rSACryptoServiceProvider = new RSACryptoServiceProvider(keySize);
        rSACryptoServiceProvider.FromXmlString(keyBlob);
        // Throws FormatException when the signature is not valid base64.
        byte[] signature = Convert.FromBase64String(encodedSignature);
        return rSACryptoServiceProvider.VerifyData(data, new SHA1CryptoServiceProvider(), signature);
    }
}
