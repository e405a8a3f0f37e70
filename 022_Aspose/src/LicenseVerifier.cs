using System;
using System.Security.Cryptography;

/// <summary>
/// Checks an RSA signature over data. It picks one of two stored public keys, loads it from XML,
/// decodes the Base64 signature and verifies it with SHA-1.
/// </summary>
internal static class LicenseVerifier
{
    public static bool VerifySignature(string signature, byte[] data)
    {
        string publicKey = StringTable.DecodeString(2109235727);
        if (UserAgentProvider.UseAlternateKey())
        {
            publicKey = StringTable.DecodeString(2109235461);
        }

        RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(2048);
        rsa.FromXmlString(publicKey);
        // A malformed Base64 string throws FormatException instead of returning false.
        byte[] signatureBytes = Convert.FromBase64String(signature);
        return rsa.VerifyData(data, new SHA1CryptoServiceProvider(), signatureBytes);
    }
}
