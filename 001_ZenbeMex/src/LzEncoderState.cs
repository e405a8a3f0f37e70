/*
 * Sets up fixed geometry for an encoder from a SizeMode. Each of the four modes picks a width and
 * height, an inner width w, a block height h, a bit size, a depth, a level and a name. From these
 * the constructor derives counts of 32-bit groups (shift by 5) and bytes (shift by 3). These
 * counts size three uint tables and a scratch buffer, and the same values yield a phase index and
 * four masks in the top byte.
 */
using System;

internal sealed partial class LzEncoderState : IBlockStream
{
    #region Static fields

    private static readonly uint[] SeedTable = new uint[]
    {
        3084996962u, 3211876480u, 951376470u, 844003128u, 3138487787u, 1333558103u, 3485442504u, 3266521405u
    };
    #endregion

    #region Private fields

    private string modeName;
    private readonly uint[] blockTable;
    private readonly uint[] columnTable;
    private readonly uint[] rowTable;
    private byte[] data;
    private bool initialized;
    private EncoderPhase phase;
    private byte[] buffer;

    private readonly int bufferSize;
    private readonly byte[] scratch;
    private int sampleCount;

    private readonly int width;
    private readonly int height;
    private readonly int depth;
    private readonly int level;

    private readonly int widthBytes;
    private readonly int widthGroups;
    private readonly int innerGroups;
    private readonly int innerBytes;
    private readonly int blockCount;

    private readonly int heightGroups;
    private readonly int heightBytes;
    private readonly int phaseIndex;

    private readonly uint baseMask;

    private readonly uint maskA;
    private readonly uint maskB;
    private readonly uint maskC;
    #endregion

    public LzEncoderState(SizeMode mode)
    {
        int w, h, bits;

        // Any other mode throws, so the readonly fields are only ever set by one of these four
        // cases.
        switch (mode)
        {
            case SizeMode.Small:
                width = 128;
                height = 128;
                w = 128;
                h = 256;
                bits = 128;
                depth = 7;
                level = 10;
                modeName = StringTable2.Lookup(-2077761792);
                break;
            case SizeMode.Medium:
                width = 128;
                height = 256;
                w = 128;
                h = 384;
                bits = 128;
                depth = 7;
                level = 11;
                modeName = StringTable2.Lookup(-2077761750);
                break;
            case SizeMode.Large:
                width = 192;
                height = 192;
                w = 192;
                h = 384;
                bits = 192;
                depth = 7;
                level = 11;
                modeName = StringTable2.Lookup(-2077761700);
                break;
            case SizeMode.ExtraLarge:
                width = 256;
                height = 256;
                w = 256;
                h = 512;
                bits = 256;
                depth = 8;
                level = 12;
                modeName = StringTable2.Lookup(-2077761722);
                break;
            default:
                throw new ArgumentException(StringTable2.Lookup(-2077761688));
        }

        // Traced for Small: width 128 gives 4 groups and 16 bytes, w 128 gives 4 groups and 16
        // bytes, h 256 gives 8 blocks, and height 128 gives 4 groups and 16 bytes.
        widthGroups = width >> 5;
        widthBytes = width >> 3;
        innerGroups = w >> 5;
        innerBytes = w >> 3;
        blockCount = h >> 5;
        heightGroups = height >> 5;
        heightBytes = height >> 3;
        int rBits = bits >> 6;
        int gBits = bits >> 5;
        // Only Medium gives a non-negative value: its 8 height groups exceed gBits 4, so
        // phaseIndex is 3. Small (4 vs 4), Large (6 vs 6) and ExtraLarge (8 vs 8) all give -1.
        phaseIndex = heightGroups > gBits ? gBits - 1 : -1;
        // The value 1 << rBits is at least 4, so XOR with 1, 2 or 3 just sets low bits. For Small,
        // rBits 2 gives baseMask 0x04000000 and maskA, maskB and maskC 0x05000000, 0x06000000 and
        // 0x07000000.
        baseMask = (uint) (1 << rBits << 24);
        maskA = (uint) ((0x0001 ^ (1 << rBits)) << 24);
        maskB = (uint) ((0x0002 ^ (1 << rBits)) << 24);
        maskC = (uint) ((0x0003 ^ (1 << rBits)) << 24);
        blockTable = new uint[blockCount];
        columnTable = new uint[widthGroups];
        rowTable = new uint[heightGroups];
        // Height bytes plus inner bytes: 16 + 16 = 32 for Small, and 32 + 32 = 64 for ExtraLarge.
        bufferSize = heightBytes + innerBytes;
        scratch = new byte[bufferSize];
    }
}
