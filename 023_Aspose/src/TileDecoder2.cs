/*
 * Writes the bytes of one decoded region into the per-component short planes of the tile source's
 * current buffer, then fills the padding beyond the region. Process reads data interleaved by
 * component and narrows samples below 8 bits according to the predictor mode. It repeats each
 * row's last sample across the padding columns at the buffer's right edge and hands the
 * bottom-edge rows to IntArrayChunker.B. When a region matches the buffer on both b() and m(),
 * CompleteTile runs, which may call Renderer.d and then passes the writer to tileSource.d.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed partial class TileDecoder2 : DecoderBase, IProcessor
{
    private readonly DataWriter writer;

    private readonly PixelFormat2 pixelFormat;

    private TileSource2 tileSource;

    public TileDecoder2(DataWriter writer, PixelFormat2 pixelFormat, TileSource2 tileSource)
    {
        this.writer = writer;
        this.pixelFormat = pixelFormat;
        this.tileSource = tileSource;
    }

    [SpecialName]
    public ImageRegion CurrentBuffer()
    {
        return this.tileSource.krk();
    }

    public void Process(ImageRegion region, byte[] data, Extent sourceExtent, Extent targetExtent)
    {
        bool multiComponent = this.pixelFormat.GetComponentCount() > 1;
        // With more than one component, stride and row count are rounded up by IntMath.AlignUp;
        // with one component they are taken as they are.
        int rowStride = (multiComponent ? IntMath.AlignUp(this.tileSource.d().ijw().npw(), this.tileSource.d().ijw().npx()) : this.tileSource.d().ijw().npw());
        int rowCount = (multiComponent ? IntMath.AlignUp(this.tileSource.d().ijw().npy(), this.tileSource.d().ijw().t()) : this.tileSource.d().ijw().npy());
        // The start index is (region.B() - buffer B()) * rowStride + (region.n() - buffer n());
        // for example, B values 18 and 16, n values 5 and 0 and stride 32 give 2*32+5 = 69.
        int rowStart = region.B();
        rowStart -= this.tileSource.krk().B();
        rowStart *= rowStride;
        rowStart += region.n();
        rowStart -= this.tileSource.krk().n();
        int dataIndex = 0;
        PredictorMode mode = this.tileSource.d().ijx().niv();
        int width = region.c();
        int height = region.t();
        // Only the region on the buffer's right edge pads, out to the end of each row.
        int padEnd = region.b() == this.tileSource.krk().b() ? rowStride - (region.n() - this.tileSource.krk().n()) : width;
        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                for (int k = 0; k < this.pixelFormat.GetComponentCount(); k++)
                {
                    int bits = this.pixelFormat.GetComponentBits()[k];
                    IList<short> plane = this.tileSource.krj()[k];
                    // dataIndex walks data in pixel order with the components interleaved, one
                    // byte per sample, and each sample lands at the same index in its own
                    // component's plane.
                    byte sample = data[dataIndex];
                    // HighBits keeps the top bits by shifting, LowBits masks the bottom ones, and
                    // any other mode throws. For 4 bits and 0xB7, HighBits gives 0xB and LowBits
                    // gives 0x7, while samples of 8 or more bits keep the raw byte.
                    if (bits < 8)
                    {
                        if (mode != PredictorMode.HighBits)
                        {
                            if (mode != PredictorMode.LowBits)
                            {
                                throw new ArgumentOutOfRangeException();
                            }
                            sample &= (byte)((1 << bits) - 1);
                        }
                        else
                        {
                            sample = (byte)(sample >> 8 - bits);
                        }
                    }
                    plane[rowStart + j] = (short)sample;
                    dataIndex++;
                }
            }
            // This is the index of the row's last written sample, which is copied into each
            // padding column for every component.
            int lastIndex = rowStart + (width - 1);
            for (int j = width; j < padEnd; j++)
            {
                for (int k = 0; k < this.pixelFormat.GetComponentCount(); k++)
                {
                    IList<short> plane = this.tileSource.krj()[k];
                    plane[rowStart + j] = plane[lastIndex];
                }
            }
            rowStart += rowStride;
        }
        int regionBottom = region.m();
        ImageRegion buffer = this.tileSource.krk();
        if (regionBottom == buffer.m())
        {
            int sourceOffset = (region.m() - 1 - buffer.B()) * rowStride;
            int targetOffset = (region.m() - buffer.B()) * rowStride;
            // Rows from height + region.B() - buffer B() up to rowCount each get an
            // IntArrayChunker.B call with the same sourceOffset and the next targetOffset.
            for (int i = height + region.B() - this.tileSource.krk().B(); i < rowCount; i++)
            {
                for (int k = 0; k < this.pixelFormat.GetComponentCount(); k++)
                {
                    IList<short> plane = this.tileSource.krj()[k];
                    IntArrayChunker.B<short>(plane, sourceOffset, plane, targetOffset, rowStride);
                }
                targetOffset += rowStride;
            }
        }
        int regionRight = region.b();
        ImageRegion currentBuffer = this.tileSource.krk();
        // CompleteTile runs only when region.b() and region.m() both equal the buffer's values.
        if (regionRight == currentBuffer.b())
        {
            int lastRow = region.m();
            ImageRegion lastBuffer = this.tileSource.krk();
            if (lastRow == lastBuffer.m())
            {
                this.CompleteTile();
            }
        }
    }

    private void CompleteTile()
    {
        ImageDirectory directory = this.tileSource.d().ijx();
        bool grayscale;
        // Renderer.d is called only when GetThumbnail() returns WhiteIsZero or BlackIsZero, while
        // tileSource.d(writer) runs in either case.
        if (!(directory.GetThumbnail() == ColorMode.WhiteIsZero))
        {
            grayscale = directory.GetThumbnail() == ColorMode.BlackIsZero;
        }
        else
        {
            grayscale = true;
        }
        if (grayscale)
        {
            Renderer.d(this.writer, this.tileSource.d().ijw());
        }
        this.tileSource.d(this.writer);
    }
}
