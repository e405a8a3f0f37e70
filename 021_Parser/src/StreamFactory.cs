/*
 * Wraps a source stream in a block transformer keyed by a public key. The prefix and the
 * Base64-decoded key bytes together form the modulus, the exponent is fixed, and the transformer's
 * offset is passed to the returned stream's settings.
 */
using GalnoRas.Parser.Data;
using System;
using System.IO;


internal static class StreamFactory
{
    private static readonly BigNumber publicExponent = BigNumber.cby(0x00010001);
    private static readonly fv cipherFactory = new fv();
    public static Stream CreateStream(Stream source, byte[] prefix, string encodedKey)
    {
        // Throws FormatException on invalid Base64, and a null prefix fails when its length is
        // read.
        byte[] keyBytes = Convert.FromBase64String(encodedKey);
        // The prefix bytes come first, then the key bytes: a 2-byte prefix and a 128-byte key give
        // a 130-byte modulus.
        byte[] modulus = new byte[prefix.Length + keyBytes.Length];
        System.Buffer.BlockCopy(prefix, 0, modulus, 0, prefix.Length);
        System.Buffer.BlockCopy(keyBytes, 0, modulus, prefix.Length, keyBytes.Length);
        BlockTransformer transformer;
        var modulusNumber = new BigNumber(1, modulus);
        var keyPair = new SourcePair(false, modulusNumber, publicExponent);
        transformer = new BlockTransformer(new BoundedCodec(false, keyPair, false));
        DisplaySettings settings = new DisplaySettings();
        settings.SetFirstSetting(transformer.GetOffset());
        DisplaySettings configured = settings;
        return new ka(new dt(source, transformer), configured, cipherFactory, false);
    }
}
