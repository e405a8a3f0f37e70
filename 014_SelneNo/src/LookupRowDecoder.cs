/*
 * Converts rows of 16-bit color-map indices into pixels. Each index is read as two bytes in the
 * TIFF byte order fixed at construction and looked up in the map. The result is written either as
 * a packed 32-bit ARGB int or, when gray16 is set, as a 64-bit value with 16 bits per channel. The
 * caller passes the destination array, whose type must match that flag, plus the running write
 * index and the source offset.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;

internal sealed class LookupRowDecoder : BitPackedPixelWriter
{
    #region Fields

    /// <summary>
    /// Indexed by pixel value; only element 0 of each row is read, and it holds packed ARGB.
    /// </summary>
    private readonly int[][] _colorMap;

    private readonly bool _isLittleEndian;

    private readonly bool _gray16;

    #endregion

    #region Constructors

    public LookupRowDecoder(int width, int length, int samplesPerPixel, int[][] colorMap, Rectangle rect,
        TiffByteOrder byteOrder, bool gray16)
        : base(width, length, samplesPerPixel, rect)
    {
        this._colorMap = colorMap;
        this._isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
        this._gray16 = gray16;
    }

    #endregion

    #region Methods

    protected override void WritePixels(object dst, ref int aidx, byte[] src, int off, int w, int count)
    {
        int[][] map = this._colorMap;
        bool isLittleEndian = this._isLittleEndian;

        if (this._gray16)
        {
            long[] dst1 = (long[])dst;

            for (int x = 0; x < count; x++)
            {
                ushort v;
                if (isLittleEndian)
                    v = (ushort)(src[off] | src[off + 1] << 8);
                else
                    v = (ushort)(src[off] << 8 | src[off + 1]);

                int entry = GetMapEntry(map, v);

                // Map entries are ARGB with alpha in the top byte, as the 32-bit branch below
                // reads them.
                int a8 = (entry >> 24) & 0xFF;
                int r8 = (entry >> 16) & 0xFF;
                int g8 = (entry >> 8) & 0xFF;
                int b8 = (entry) & 0xFF;

                // Repeating the byte widens 8 bits to 16, so 0xFF becomes 0xFFFF and 0x80 becomes
                // 0x8080.
                long r16 = (r8 << 8) | r8;
                long g16 = (g8 << 8) | g8;
                long b16 = (b8 << 8) | b8;
                long a16 = (a8 << 8) | a8;

                dst1[aidx++] = r16 << 48 | g16 << 32 | b16 << 16 | a16;
                off += 2;
            }
        }
        else
        {
            int[] argb = (int[])dst;

            // With 32 bits per pixel this is 4: the first two bytes give the index and the last
            // byte is alpha; at 2 bytes there is no alpha sample.
            int bytePerPixel = this.GetBitsPerPixel() / 8;
            bool hasAlpha = bytePerPixel > 2;
            for (int x = 0; x < count; x++)
            {
                ushort v;
                if (isLittleEndian)
                    v = (ushort)(src[off] | src[off + 1] << 8);
                else
                    v = (ushort)(src[off] << 8 | src[off + 1]);

                int packed = GetMapEntry(map, v);

                if (hasAlpha)
                {
                    byte a = src[off + (bytePerPixel - 1)];
                    // Alpha of 255 keeps the map entry's own alpha; a lower value replaces it,
                    // e.g. entry 0xFF102030 with alpha 0x80 becomes 0x80102030.
                    if (a < 255)
                    {
                        int r = (packed >> 16) & 0xFF;
                        int g = (packed >> 8) & 0xFF;
                        int b = (packed) & 0xFF;

                        packed = (a << 24) | (r << 16) | (g << 8) | b;
                    }
                }

                argb[aidx++] = packed;

                off += bytePerPixel;
            }
        }
    }

    /// <summary>
    /// A null map, an out-of-range index and a null or empty row all yield 0.
    /// </summary>
    private static int GetMapEntry(int[][] map, int index)
    {
        if (map != null && index < map.Length)
        {
            int[] entry = map[index];
            if (entry != null && entry.Length > 0)
            {
                return entry[0];
            }
        }

        return 0;
    }

    #endregion
}
