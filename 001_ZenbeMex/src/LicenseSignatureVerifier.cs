/// <summary>
/// Verifies a Base64 signature over data as RSA with SHA-1 against an embedded XML public key,
/// picking one of two keys by rCM.t().
/// </summary>
internal static class LicenseSignatureVerifier
{
    public static bool IsSignatureValid(string signature, byte[] data)
    {
        string publicKeyXml = YFP.O(-746265788);
        if (rCM.t())
        {
            publicKeyXml = YFP.O(-746266530);
        }
        System.Security.Cryptography.RSACryptoServiceProvider rsa = new System.Security.Cryptography.RSACryptoServiceProvider(1024);
        rsa.FromXmlString(publicKeyXml);
        // Invalid Base64 throws here rather than returning false.
        byte[] signatureBytes = System.Convert.FromBase64String(signature);
        return rsa.VerifyData(data, new System.Security.Cryptography.SHA1CryptoServiceProvider(), signatureBytes);
    }
}
