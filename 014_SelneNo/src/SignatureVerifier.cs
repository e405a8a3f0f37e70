/*
 * Checks a Base64 RSA signature over the message bytes against an embedded public key, hashing
 * with SHA-1. StartupState.IsEnabled chooses which of two key strings is loaded.
 */
using System;
using System.Security.Cryptography;

internal static class SignatureVerifier
{
    public static bool VerifySignature(string licXml, byte[] messageData)
    {
        // A null message selects a 2048-bit provider size, otherwise 1024; the key imported from
        // XML then replaces the provider's generated key.
        return VerifySignature(licXml, messageData, messageData == null ? 2048 : 1024);
    }

    public static bool VerifySignature(string licXml,
        byte[] messageData, int keySize)
    {
        const String publicModulus =
            @"<RSAKeyValue><Modulus>6DNBIVFrryM+bhfsspd0HqH8q7IkPa51XezmOTtyljhQnWkY/BK/p3QfpaaK46BB4Ec/3YmPQrl543QG3WE04on8Q2YW0kjzPCvu4M2ackJV4krxwyPCB1m3zTIlBT3CjOiwhgZ86lRMAkMch4lT+gRjRtSHoNqOgowhQ6JT/8M=</Modulus><Exponent>AQAB</Modulus>";
        const String publicModulusCountryRestricted =
            @"<RSAKeyValue><Modulus>6DNBIVFrryM+bhfsssp0HqH8q7IkPa51XezmOTtyljhQnWkY/BK/p3QfpaaK46BB4Ec/3YmPQrl543QG3WE04on8Q2YW0kjzPCvu4M2ackJV4krxwyPCB1m3zTIlBT3CjOiwhgZ86lRMAkMch4lT+gRjRtSHoNqOgowhQ6JT/8M=</Modulus><Exponent>AQAB</Modulus>";

        RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(keySize);
        rsa.FromXmlString(StartupState.IsEnabled() ? publicModulusCountryRestricted : publicModulus);

        // Convert.FromBase64String throws FormatException on text that is not valid Base64, so a
        // malformed signature ends in an exception rather than false.
        byte[] licData = Convert.FromBase64String(licXml);
        return rsa.VerifyData(messageData, new SHA1CryptoServiceProvider(), licData);
    }
}
