/*
 * Opens a stream that decrypts input with an RSA public key whose modulus is keyPrefix followed by
 * the Base64-decoded keySuffix, paired with the shared 65537 exponent. The cipher's MiFv() sets
 * the QualitySettings limit, and a y wraps a D3 over input and cipher using the static cache.
 */
using System;
using System.IO;

internal static class StreamDecryptor
{
    private static readonly RsaPublicKey exponent = RsaPublicKey.v(65537ul);

    private static readonly InstanceCache2 cache = new InstanceCache2();

    public static Stream OpenDecryptedStream(Stream input, byte[] keyPrefix, string keySuffix)
    {
        // Invalid Base64 makes Convert.FromBase64String throw FormatException.
        byte[] suffix = Convert.FromBase64String(keySuffix);
        byte[] modulus = new byte[keyPrefix.Length + suffix.Length];
        Buffer.BlockCopy(keyPrefix, 0, modulus, 0, keyPrefix.Length);
        Buffer.BlockCopy(suffix, 0, modulus, keyPrefix.Length, suffix.Length);

        var key = new RsaPublicKey(1, modulus);
        var engine = new RsaEngine(false, key, exponent);
        var cipher = new Z(new RsaCipher(false, engine, false));

        var settings = new QualitySettings();
        settings.Limit(cipher.MiFv());

        return new y(new D3(input, cipher), settings, cache, false);
    }
}
