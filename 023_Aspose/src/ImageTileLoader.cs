/*
 * Runs a kernel over the source image in horizontal bands and writes the result back into the
 * caller's packed pixel list. LoadTiles walks the bounds from top to bottom, each band overlapping
 * the previous one by the kernel's column count. ProcessBand copies a band into a complex buffer
 * and combines it with a kernel buffer kept in cachedKernel. ApplyMagnitudes then turns the
 * result's magnitudes into pixels. The cached kernel outlives bands and calls until ReleaseCache
 * disposes it.
 */
using System;
using System.Collections.Generic;



internal sealed class ImageTileLoader : FilterBase, ITileLayer, IKernelSource<Complex[,]>
{
    /// <summary>
    /// Built on first use in ProcessBand and reused while the band sample count stays the same.
    /// </summary>
    private Buffer2<Complex> cachedKernel;

    /// <summary>
    /// Read once in the constructor; its second dimension sets the overlap between bands.
    /// </summary>
    private readonly Complex[,] pixels;

    public ImageTileLoader(ResourceBase resource)
        : base(resource)
    {
        // GetSource yields null for any source that is not a FileSource, so only that type is
        // accepted.
        if (this.GetSource() == null)
        {
            throw new ArgumentException(ResourceCache.Lookup(596813033));
        }
        this.pixels = this.GetSource().zMiFd();
    }

    public new FileSource GetSource()
    {
        return base.GetSource() as FileSource;
    }

    public Complex[,] GetPixels()
    {
        return pixels;
    }

    protected override void ReleaseCache()
    {
        if (cachedKernel != null)
        {
            cachedKernel.Dispose();
        }
        base.ReleaseCache();
    }

    protected override IEnumerable<TileItem> LoadTiles(IList<long> target)
    {
        IntRect bounds;
        int bandHeight;
        int offset;
        // Examples of the floor below: overlap 5 gives 10, overlap 100 gives 128, overlap 200
        // gives 201.
        int overlap = GetPixels().GetLength(1);
        // Band height floor is twice the overlap, capped at 128 rows, but always above the overlap.
        int minBandHeight = Math.Max(Math.Min(overlap * 2, 128), overlap + 1);
        if (NEiFd().obw())
        {
            bandHeight = minBandHeight;
        }
        else
        {
            bounds = ((StreamHandler)this).IsDisposed();
            bandHeight = bounds.GetHeight() + overlap;
            if (bandHeight < minBandHeight)
            {
                bandHeight = minBandHeight;
            }
        }
        offset = 0;
        // Each pass outputs bandHeight - overlap rows and moves down by that much, so the next
        // band reads the overlap rows again.
        while (offset < ((StreamHandler)this).IsDisposed().GetHeight())
        {
            if (offset > 0)
            {
                this.GetSource().v(true);
            }
            bounds = ((StreamHandler)this).IsDisposed();
            // Shortens the last band, never below the floor. With height 275 and overlap 50 (floor
            // 100), the band at offset 250 would need 75 rows but keeps 100, and ApplyMagnitudes
            // stops at the end of target.
            if (bandHeight > bounds.GetHeight() - offset + overlap)
            {
                bandHeight = Math.Max(bounds.GetHeight() - offset + overlap, minBandHeight);
            }
            bounds = ((StreamHandler)this).IsDisposed();
            IntRect band = new IntRect(bounds.Left(), bounds.Top() + offset, bounds.GetWidth(), bandHeight);
            IntRect output = new IntRect(bounds.Left(), bounds.Top() + offset, bounds.GetWidth(), bandHeight - overlap);
            this.ProcessBand(target, band, output);
            offset += bandHeight - overlap;
            NEiFd().ocb();
        }
        // A LongSequence yields tiles from its chunk views, a plain array becomes one tile for the
        // whole bounds, and any other list gives none.
        if (target is LongSequence<long>)
        {
            return Enumerable.d<ChunkView<long>>(oaa().Y(true)).B<TileItem>(FilterBase.d);
        }
        if (target is long[])
        {
            return new TileItem[1]
            {
                new TileItem(((StreamHandler)this).IsDisposed(), (long[])target)
            };
        }
        return new TileItem[0];
    }

    private void ProcessBand(IList<long> target, IntRect band, IntRect output)
    {
        int sampleCount = MathHelper.c(band.GetHeight() * band.GetWidth());
        Buffer2<Complex> buffer;
        IList<Complex> samples;
        // Flat index of the band's first pixel in target: 50 rows below the bounds top at width
        // 200 gives 10000.
        int startIndex = (band.Top() - ((StreamHandler)this).IsDisposed().Top()) * ((StreamHandler)this).IsDisposed().GetWidth();
        buffer = NEiFd().b<Complex>(sampleCount, true, ItemFactory2.d((long)Color2.White().ToArgb()));
        try
        {
            samples = buffer.d();
            SampleWriter writer = ListAdapterFactory.CreateReadOnlyAdapter(samples);
            ((IBufferControl)writer).ZMiFd(true);
            writer.tsiFd(target, startIndex);
            ((IBufferControl)writer).ZMiFv(true);
            // A band with another sample count needs a kernel buffer of matching length.
            if (cachedKernel != null && cachedKernel.Count != sampleCount)
            {
                cachedKernel.Dispose();
                cachedKernel = null;
            }
            if (cachedKernel == null)
            {
                cachedKernel = FileHandler.d(sampleCount, NEiFd(), ((StreamHandler)this).IsDisposed(), GetPixels());
                SampleWriter kernelWriter = ListAdapterFactory.CreateReadOnlyAdapter(cachedKernel.d());
                ((IBufferControl)kernelWriter).ZMiFd(false);
                ((IBufferControl)kernelWriter).ZMiFv(true);
            }
            FileHandler.d(samples, cachedKernel.d(), this.GetSource());
            ((IBufferControl)writer).ZMiFv(false);
            this.ApplyMagnitudes(samples, target, output, startIndex);
        }
        finally
        {
            if (buffer != null)
            {
                ((IDisposable)buffer).Dispose();
            }
        }
    }

    /// <summary>
    /// Output row r, column c reads sample (r + kernelColumns) * width + c + kernelRows; with a 3×5
    /// kernel and width 200, row 0 column 0 reads sample 1003.
    /// </summary>
    private void ApplyMagnitudes(IList<Complex> samples, IList<long> target, IntRect output, int startIndex)
    {
        Complex[,] kernel = GetPixels();
        int kernelRows = kernel.GetLength(0);
        int kernelColumns = kernel.GetLength(1);
        int width = output.GetWidth();
        int height = output.GetHeight();
        int count = target.Count;
        int row;
        int column;
        int index;
        int outputRowStart;
        int sampleRowStart;
        ushort gray;
        double scale;
        // Here the magnitude alone sets a gray value, rounded and capped at 65535, in all three
        // 16-bit channels.
        if (this.GetSource().oiw())
        {
            for (row = 0; row < height; row++)
            {
                outputRowStart = row * width;
                sampleRowStart = (row + kernelColumns) * width;
                for (column = 0; column < width; column++)
                {
                    index = outputRowStart + column + startIndex;
                    if (index >= count)
                    {
                        return;
                    }
                    gray = (ushort)Math.Min(Math.Round(Math.Abs(samples[sampleRowStart + column + kernelRows].Magnitude())), 65535.0);
                    // Red sits in bits 32-47, green in 16-31, blue in 0-15, and the top 16 bits
                    // are all ones.
                    target[index] = -281474976710656L | ((long)gray << 32) | ((long)gray << 16) | gray;
                }
            }
            return;
        }
        for (row = 0; row < height; row++)
        {
            outputRowStart = row * width;
            sampleRowStart = (row + kernelColumns) * width;
            for (column = 0; column < width; column++)
            {
                index = outputRowStart + column + startIndex;
                if (index >= count)
                {
                    return;
                }
                long pixel = target[index];
                ushort red = (ushort)(pixel >> 32);
                ushort green = (ushort)(pixel >> 16);
                ushort blue = (ushort)pixel;
                ushort average = (ushort)((red + green + blue) / 3);
                // Avoids dividing by zero; a black pixel then takes the magnitude, capped, in each
                // channel.
                if (average == 0)
                {
                    red = green = blue = average = 1;
                }
                // Red 300, green 600, blue 900 give average 600; magnitude 1200 gives scale 2 and
                // channels 600, 1200, 1800.
                scale = samples[sampleRowStart + column + kernelRows].Magnitude() / (double)average;
                red = (ushort)Math.Min((double)red * scale, 65535.0);
                green = (ushort)Math.Min((double)green * scale, 65535.0);
                blue = (ushort)Math.Min((double)blue * scale, 65535.0);
                target[index] = -281474976710656L | ((long)red << 32) | ((long)green << 16) | blue;
            }
        }
    }
}
