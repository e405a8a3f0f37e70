/*
 * Places a block of ints into a target made of rows of iwc().GetWidth() elements. Source column x
 * goes to target row x + region.n(), and source row y goes to a column counted back from the end
 * of the row. The ints go to the list from d() when there is one, otherwise into the iwb() byte
 * stream.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

internal sealed class ParallelTransform2 : BlockOperation
{
    public ParallelTransform2(System.Int32 width, System.Int32 height) : base(new Bitmap3(width, height))
    {
    }

    public override unsafe void sEiFd(BlockRegion region, System.Int32[] data, ColorBuffer sourceColors, ColorBuffer targetColors)
    {
        int rowStride = iwc().GetWidth();
        int sourceWidth = region.c();
        int sourceHeight = region.t();
        int columnOffset = region.B();
        int startRow = region.n();
        IList<int> output = d();
        int* input;

        // Parallel.For returns only after every iteration has finished, so the pinned pointer is
        // never used after the block ends.
        using (PinnedArray<int> pinned = new PinnedArray<int>(data))
        {
            input = pinned.d();
            if (output != null)
            {
                Parallel.For(0, sourceWidth, x =>
                {
                    int rowBase = (x + startRow) * rowStride;
                    for (int y = 0; y < sourceHeight; y++)
                    {
                        // With rowStride 10, both offsets 0 and sourceWidth 3, input index 7 (x 1,
                        // y 2) lands in column 7 of row 1, which is output index 17.
                        int column = rowStride - (y + columnOffset) - 1;
                        output[column + rowBase] = input[x + y * sourceWidth];
                    }
                });
                return;
            }

            Parallel.For(0, sourceHeight, y =>
            {
                int column = rowStride - (y + columnOffset) - 1;
                int sourceRow = y * sourceWidth;
                for (int x = 0; x < sourceWidth; x++)
                {
                    int rowBase = (x + startRow) * rowStride;
                    int offset = (column + rowBase) * 4;
                    // Each int takes 4 bytes at its element index times 4. The lock keeps each
                    // seek and its write together.
                    lock (this.iwb().qziFOpA56jOExLI92y0cACAWmu0T5M4())
                    {
                        this.iwb().oziFd((long)offset, SeekMode.Begin);
                        this.iwb().oziFd(BitConverter.GetBytes(input[sourceRow + x]), 0, 4);
                    }
                }
            });
        }
    }
}
