/*
 * Builds a key from a prefix followed by Base64-decoded bytes and pairs it with the public
 * exponent 65537. It reads a count from the resulting block reader to configure layout settings,
 * then wraps the input stream for decryption using one cache shared by every call.
 */
using System;
using System.IO;

internal static class ProtectedStreamOpener
{
    private static readonly BitBuffer PublicExponent = BitBuffer.FromValue(65537UL);

    private static readonly KeyedCache Cache = new KeyedCache();

    public static Stream OpenDecrypted(Stream stream, byte[] prefix, string encodedKey)
    {
        // Invalid Base64 throws FormatException here, before any reader or stream is created.
        byte[] array = Convert.FromBase64String(encodedKey);
        byte[] array2 = new byte[prefix.Length + array.Length];
        Buffer.BlockCopy(prefix, 0, array2, 0, prefix.Length);
        Buffer.BlockCopy(array, 0, array2, prefix.Length, array.Length);
        BitBuffer key = new BitBuffer(1, array2);
        SourcePair pair = new SourcePair(false, key, PublicExponent);
        PaddedBlockReader reader = new PaddedBlockReader(new FailoverStream(false, pair, false));
        LayoutDefaults settings = new LayoutDefaults();
        settings.Apply(reader.NextCount());
        return new DecryptingStream(new DecryptingSource(stream, reader), settings, Cache, false);
    }
}
