/*
 * Copies a block of pixels into a destination image with rows and columns swapped. A pixel in
 * column j and row i of the block lands at index (i + top) + (j + left) * width, where width is
 * the destination Size width. When an int buffer exists it is filled in parallel by columns.
 * Otherwise each pixel is written as 4 bytes into the shared stream buffer under a lock, in
 * parallel by rows.
 */
using System;
using System.Collections.Generic;

using SelneNo;

internal sealed unsafe class TransposingProcessor2 : Argb32PixelBuffer
{
    public TransposingProcessor2(int width, int height) : base(new Size(width, height)) { }

    public override void Process(Rectangle r, int[] pixels, Point pos, Point offsets)
    {
        int sourceWidth = GetSize().Width;
        int rightClip = r.Width;
        int bottomClip = r.Height;
        int topClip = r.Top;
        int leftClip = r.Left;
        // A null int buffer means the stream buffer path below is used instead.
        IList<int> destination = GetIntBuffer();
        using (PinnedArray<int> pinned = new PinnedArray<int>(pixels))
        {
            // The pointer is valid only inside the using block, which the parallel loops finish
            // within.
            int* processPixels = pinned.GetPointer();

            // process by columns for 32 bit planes
            if (destination != null)
            {
                // Each column j writes its own run of destination indexes, so the columns need no
                // lock.
                ParallelRunner.ParallelForRange(0, rightClip, (j) =>
                {
                    int destOffset = (j + leftClip) * sourceWidth;
                    for (int i = 0; i < bottomClip; i++)
                    {
                        int destY = i + topClip;
                        // With width 100, left 2 and top 3, the pixel in column 1, row 4 goes to 7
                        // + 300 = 307.
                        destination[destY + destOffset] = processPixels[j + i * rightClip];
                    }
                });
                return;
            }

            // process by rows through the stream buffer
            ParallelRunner.ParallelForRange(0, bottomClip, (i) =>
            {
                int destY = i + topClip;
                int rowOffset = i * rightClip;
                for (int j = 0; j < rightClip; j++)
                {
                    int destOffset = (j + leftClip) * sourceWidth;
                    // Each pixel takes 4 bytes, so the byte position is the pixel index times 4.
                    int position = (destY + destOffset) * 4;
                    // The seek and the write must stay together, since every thread shares one
                    // stream position.
                    lock (GetStreamBuffer().SyncRoot)
                    {
                        GetStreamBuffer().Seek(position, SeekOrigin.Begin);
                        // BitConverter writes the int in the platform's byte order.
                        GetStreamBuffer().Write(BitConverter.GetBytes(processPixels[rowOffset + j]), 0, 4);
                    }
                }
            });
        }
    }
}
