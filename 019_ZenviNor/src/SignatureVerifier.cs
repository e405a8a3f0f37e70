/*
 * Verifies a Base64 RSA signature over a byte array with SHA-1, loading the key from one of two
 * XML key strings chosen by FeatureFlags.IsEnabled().
 */
using System.Security.Cryptography;

internal static class SignatureVerifier
{
    public static bool VerifySignature(string signature, byte[] data)
    {
        // Null data selects a key length of 2048; any other data selects 1024.
        return VerifySignature(signature, data, (data != null) ? 1024 : 2048);
    }

    public static bool VerifySignature(string signature, byte[] data, int keyLength)
    {
        byte[] array = default(byte[]);
        string xmlString = ResourceStrings2.GetString(-922964119);
        if (FeatureFlags.IsEnabled()) xmlString = ResourceStrings2.GetString(-922967953);
        RSACryptoServiceProvider rSACryptoServiceProvider = new RSACryptoServiceProvider(keyLength);
        rSACryptoServiceProvider.FromXmlString(xmlString);
        // Convert.FromBase64String throws FormatException for text that is not valid Base64.
        byte[] array2 = System.Convert.FromBase64String(signature);
        array = array2;
        bool result = rSACryptoServiceProvider.VerifyData(data, new SHA1CryptoServiceProvider(), array);
        return result;
    }
}
