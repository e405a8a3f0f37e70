/*
 * Builds a decrypting read stream around an input stream, using a key whose modulus is joined from
 * a byte prefix and a Base64 suffix and whose exponent is fixed. The block reader is created first
 * because its output block size is what sizes the collector.
 */
using System;
using System.IO;

internal static class CipherStreams
{
    private static readonly BigNumber2 PublicExponent = BigNumber2.ValueOf(65537ul);
    private static readonly SecureRandomSource RandomSource = new SecureRandomSource();

    public static Stream CreateDecryptStream(Stream stream, byte[] modulusPrefix, string modulusSuffix)
    {
        byte[] suffix = Convert.FromBase64String(modulusSuffix);
        // The modulus is the prefix bytes followed by the decoded suffix bytes, so a 2-byte prefix
        // and 3 decoded bytes give a 5-byte modulus.
        byte[] modulusBytes = new byte[modulusPrefix.Length + suffix.Length];
        Buffer.BlockCopy(modulusPrefix, 0, modulusBytes, 0, modulusPrefix.Length);
        Buffer.BlockCopy(suffix, 0, modulusBytes, modulusPrefix.Length, suffix.Length);

        BigNumber2 modulus = new BigNumber2(1, modulusBytes);
        RsaKey key = new RsaKey(false, modulus, PublicExponent);
        BlockReader reader = new BlockReader(new RecyclingTransform(false, key, false));

        TransformCollector collector = new TransformCollector();
        collector.SetBlockSize(reader.OutputBlockSize());

        return new CryptoStreamWrapper(new CipherStreamAdapter(stream, reader), collector, RandomSource, false);
    }
}
