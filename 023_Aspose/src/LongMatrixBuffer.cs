/*
 * Holds 64-bit values in a width-by-height grid and throws on int writes. WriteLongs mirrors each
 * value's column from the right edge and offsets its row by padBottom. It then stores the value in
 * the colors array if one exists, or else writes eight bytes at a computed seek position.
 */
using System;

internal sealed class LongMatrixBuffer : GridStorageBase
{
    public LongMatrixBuffer(int width, int height)
        : base(new GridPoint(width, height))
    {
    }

    public override void WriteInts(ImageRegion img, int[] data, Extent origin, Extent size)
    {
        // Only long data is accepted here.
        throw new NotSupportedException();
    }

    public override void WriteLongs(ImageRegion img, long[] data, Extent origin, Extent size)
    {
        int x, y;
        int W = kps().GetX();
        int lineDwordSize;
        int piecesInHoriz = img.c();
        int piecesInVert = img.t();
        int padRight = img.B();
        int padBottom = img.n();
        var colors = d();
        int idx;
        if (colors != null)
        {
            for (y = 0; y < piecesInVert; y++)
            {
                lineDwordSize = (y + padBottom) * W;
                for (x = 0; x < piecesInHoriz; x++)
                {
                    // Columns are mirrored: with W 10, padRight 2 and x 0, idx is 7.
                    idx = W - (x + padRight) - 1;
                    // data is read column by column: with piecesInVert 3, x 1 and y 2 read
                    // data[5].
                    colors[idx + lineDwordSize] = data[y + x * piecesInVert];
                }
            }
            return;
        }
        idx = 0;
        for (x = 0; x < piecesInHoriz; x++)
        {
            int j = W - (x + padRight) - 1;
            for (y = 0; y < piecesInVert; y++)
            {
                int k = (y + padBottom) * W;
                // Each cell takes eight bytes, so the cell index is scaled by 8 to get the byte
                // offset; cells in one column lie W*8 bytes apart, hence a seek per value.
                int i = (j + k) * 8;

                kpr().KziFd(i, SeekMode.Begin);
                kpr().KziFd(BitConverter.GetBytes(data[idx++]), 0, 8);
            }
        }
    }
}
