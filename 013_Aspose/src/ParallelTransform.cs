/*
 * Writes a pixel region into a target with the dimensions from GetSize(), mirrored on both axes
 * and laid out column by column. Pixels go into the target list, or, when there is none, into a
 * byte stream at four bytes per pixel. The source array is pinned so the parallel loops can read
 * it through a pointer.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

internal sealed class ParallelTransform : BlockOperation
{
    public ParallelTransform( int width, int height ) : base( new Bitmap3( width, height ) )
    {
    }
    public unsafe override void ProcessBlocks( BlockRegion region, int[] source, ColorBuffer sourceBuffer, ColorBuffer targetBuffer )
    {
        int rowCount = GetSize().GetWidth();
        int stride = GetSize().GetHeight();
        int sourceStride = region.GetWidth();
        int blockWidth = region.GetHeight();
        int colOffset = region.GetTop();
        int rowOffset = region.GetLeft();
        IList<int> target = this.GetTarget();
        using ( PinnedArray<int> pin = new PinnedArray<int>( source ) )
        {
            int* sourcePtr = pin.GetPointer();
            if (target != null)
            {
                // Each x writes its own set of indices, so the list path needs no lock.
                Parallel.For(0, sourceStride, x =>
                {
                    // For example, with size 4x3, region left 1 and top 0, pixel (0,0) gives
                    // resOffsetX = (4-1-1)*3 = 6 and resOffsetY = 2, so the target index is 8.
                    int resOffsetX = (rowCount - (x + rowOffset) - 1) * stride;

                    for (int y = 0; y < blockWidth; y++)
                    {
                        int resOffsetY = stride - (y + colOffset) - 1;

                        target[resOffsetY + resOffsetX] = sourcePtr[x + y * sourceStride];
                    }
                });
            }
            else
            {
                Parallel.For(0, blockWidth, y =>
                {
                    int resOffsetY = stride - (y + colOffset) - 1;

                    int buffY = (y * sourceStride);

                    for (int x = 0; x < sourceStride; x++)
                    {
                        int resOffsetX = (rowCount - (x + rowOffset) - 1) * stride;

                        int pos = (resOffsetY + resOffsetX) * 4;

                        // Seek and Write must happen as one step, because all rows share the
                        // stream position.
                        lock (this.GetStream().GetSyncRoot())
                        {
                            this.GetStream().Seek(pos, SeekMode.Begin);
                            this.GetStream().Write(BitConverter.GetBytes(sourcePtr[buffY + x]), 0, 4);
                        }
                    }
                });
            }
        }
    }
}
