/*
 * Checks an RSA signature over data against a built-in public key, choosing a different key on an
 * alternate runtime.
 */
using System;
using System.Security.Cryptography;

internal static class SignatureVerifier
{
	public static bool VerifySignature(string signature, byte[] data)
	{
		string publicKey = StringTable.GetString(1247520401);
		if (EnvironmentCheck.IsAlternateRuntime())
		{
			publicKey = StringTable.GetString(1247520159);
		}
		RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(1024);
		rsa.FromXmlString(publicKey);
		// Malformed Base64 throws FormatException instead of returning false.
		byte[] signatureBytes = Convert.FromBase64String(signature);
		return rsa.VerifyData(data, new SHA1CryptoServiceProvider(), signatureBytes);
	}
}
