internal sealed class PackedLongDecoder : RasterDrawerBase
{
    /// <summary>
    /// Packs each group of four source bytes into one 64 bit value.
    /// </summary>
    /// <param name="bytes">Source byte array.</param>
    /// <returns>Packed values.</returns>
    protected override long[] DecodeLongs(byte[] bytes)
    {
        var count = bytes.Length;
        // Bytes after the last full group of four are dropped.
        var results = new long[count / 4];
        var desi = 0;
        for (var i = 0; i + 3 < count; i += 4)
        {
            var a = (long)((bytes[i] << 8) | bytes[i + 1]);
            long c = (((bytes[i + 2] << 8) | bytes[i + 3]));
            // The second 16-bit word fills the three low words; for example bytes 00 01 00 02 give
            // 0x0001000200020002.
            results[desi++] = ((a << 48) | (c << 32) | (c << 16) | (c));
        }
        return results;
    }
}
