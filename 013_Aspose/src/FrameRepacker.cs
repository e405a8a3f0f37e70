/*
 * Reports byte sizes of image data laid out either as plain pixels or as fixed-size blocks, and
 * hands out a chunk enumerator over a caller's buffer. IsBlock() picks the layout in each size
 * method, and one scratch buffer is kept between calls.
 */
using System;
using System.Collections.Generic;

internal sealed partial class FrameRepacker : ImageBlockBase, IImageReader
{
    public FrameRepacker(ImageSource source, int width, int height)
        : base(source, width, height, ColorSpaceChecks.IsYcbcrNotJpeg(source))
    {
    }

    public int ChunkSize
    {
        get
        {
            // Plain data has the raw size of one pixel of the current depth per chunk.
            if (IsBlock() == false)
            {
                return BitTools.GetImageRawSize(Depth);
            }

            // Each block holds one byte per pixel per channel plus two more; for 8x8 blocks with
            // ExtraChannels 0 that is 64 + 2 = 66 bytes.
            return BlockWidth * BlockHeight * (1 + ExtraChannels) + 2;
        }
    }

    public long TotalSize
    {
        get
        {
            return ComputeSize(Width, Height);
        }
    }

    public IEnumerable<byte[]> ReadChunks(byte[] buffer, int offset, int count)
    {
        return new RepackEnumerator(-2)
        {
            Owner = this,
            Buffer = buffer,
            Offset = offset,
            Count = count
        };
    }

    public long ComputeSize(int width, int height)
    {
        if (IsBlock() == false)
        {
            return BitTools.GetImageRawSize(width * Depth) * (long)height;
        }

        // Partial blocks are rejected. For example, a 16x8 image with 8x8 blocks gives 2 blocks,
        // which is 132 bytes at 66 each.
        if (width % BlockWidth != 0 || height % BlockHeight != 0)
        {
            throw new ArgumentException("Image is not can divide into block");
        }

        var blockX = width / BlockWidth;
        var blockY = height / BlockHeight;
        return (long)blockX * blockY * ChunkSize;
    }

    public long ComputeRowSize(int cpl)
    {
        if (IsBlock() == false)
        {
            return cpl;
        }

        // The row byte count becomes a count of block rows, which is then sized at the full Width.
        var cpb = cpl / BytesPerLine;
        return this.ComputeSize(Width, cpb);
    }

    private byte[] GetScratchBuffer(int len)
    {
        int size = Width * BlockHeight * len;

        // The cached buffer is reused only when its length matches exactly; any other size
        // replaces it.
        if (this.temporaryBuffer != null && this.temporaryBuffer.Length == size)
        {
            return this.temporaryBuffer;
        }

        return this.temporaryBuffer = new byte[size];
    }
}
