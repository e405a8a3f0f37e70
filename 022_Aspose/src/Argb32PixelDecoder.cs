/// <summary>
/// Unpacks raw byte buffers into packed pixels for a PixelLoaderBase, reordering channels on the
/// way. Groups of 4 bytes become 32-bit ints. Groups of four big-endian 16-bit values become 64-bit
/// longs.
/// </summary>
internal sealed class Argb32PixelDecoder : PixelLoaderBase
{
    public Argb32PixelDecoder(Aspose.PSD.IPartialArgb32PixelLoader loader, PngEncoderSettings settings) : base(loader, settings)
    {
    }

    protected unsafe override int[] UnpackInt32Pixels(byte[] data)
    {
        byte* src;
        int* dst;
        // The length is rounded down to whole pixels, so 1 to 3 trailing bytes are never read.
        int[] array = new int[data.Length / 4];
        int length = array.Length * 4;
        fixed (byte* pSrc = data)
        {
            src = pSrc;
            byte* srcMax = pSrc + length;
            fixed (int* pDst = array)
            {
                dst = pDst;
                // Byte 3 goes to the top 8 bits, then bytes 0, 1 and 2. Example: bytes 10, 20, 30,
                // 40 become 0x280A141E.
                while (src < srcMax)
                {
                    *dst = (int)src[3] << 24 | (int)*src << 16 | (int)src[1] << 8 | (int)src[2];
                    ++dst;
                    src += 4;
                }
            }
        }
        return array;
    }

    protected override long[] UnpackInt64Pixels(byte[] data)
    {
        int length = data.Length;
        long[] array = new long[length / 8];
        int num = 0;
        // Each pass reads up to data[i + 7], so the buffer length is expected to be a multiple of
        // 8.
        for (int i = 0; i < length; i += 8)
        {
            long num2 = (long)((ulong)data[i] << 8 | (ulong)data[i + 1]);
            long num3 = (long)((ulong)data[i + 2] << 8 | (ulong)data[i + 3]);
            long num4 = (long)((ulong)data[i + 4] << 8 | (ulong)data[i + 5]);
            long num5 = (long)((ulong)data[i + 6] << 8 | (ulong)data[i + 7]);
            // The fourth 16-bit value goes to the top, then the first, second and third. Values A,
            // B, C, D give D<<48 | A<<32 | B<<16 | C.
            array[num++] = (num5 << 48 | num2 << 32 | num3 << 16 | num4);
        }
        return array;
    }
}
