/*
 * Splits interleaved samples into per-component planes and merges planes back into one interleaved
 * buffer. ExtractComponentRows copies a region of each component, pads it to the layout's
 * alignment by repeating edge samples, reduces samples narrower than 8 bits, and hands each plane
 * to d. ResampleComponents then expands those planes, which may be subsampled, to full region size
 * by nearest-neighbour lookup.
 */
using System;
using System.Collections.Generic;

internal sealed partial class ComponentResampler : ResamplerBase2
{
    public ComponentResampler()
    {
    }

    public BufferSegment<byte>[] ExtractComponentRows(IList<byte> source, int offset, ChannelLayout layout, BlockRegion region)
    {
        var componentCount = layout.B();
        // Pads up to a multiple of jvx and jwb; e.g. a 5-wide region with jvx 8 becomes 8 wide.
        var paddedWidth = IntMath.AlignUp(region.c(), layout.jvx());
        var paddedHeight = IntMath.AlignUp(region.t(), layout.jwb());
        using var buffer = lEiFd().c<byte>(paddedWidth * paddedHeight);
        var samples = buffer.d();
        var sampleCount = samples.Count;
        var array = new BufferSegment<byte>[componentCount];
        // Moves offset to the region's first sample: region.B() rows of layout.v() pixels plus
        // region.n() pixels, each holding componentCount bytes.
        offset += (region.B() * layout.v() + region.n()) * componentCount;
        // After each region row, this skips the source pixels to the right of the region to reach
        // the next row's start.
        var rowSkip = (layout.v() - region.c()) * componentCount;
        for (var i = 0; i < componentCount; i++)
        {
            var sourceIndex = offset + i;
            var targetIndex = 0;
            for (var j = 0; j < region.t(); j++)
            {
                for (var k = 0; k < region.c(); k++)
                {
                    samples[targetIndex++] = source[sourceIndex];
                    sourceIndex += componentCount;
                }

                // Right padding repeats the row's last real sample; for a 5-wide region padded to
                // 8, cells 5 to 7 copy cell 4.
                var last = samples[targetIndex - 1];
                for (var l = region.c(); l < paddedWidth; l++)
                {
                    samples[targetIndex++] = last;
                }

                sourceIndex += rowSkip;
            }

            // Bottom padding copies the last real row into every padding row below it.
            var lastRow = (region.t() - 1) * paddedWidth;
            var nextRow = lastRow + paddedWidth;
            for (var m = region.t(); m < paddedHeight; m++)
            {
                IntArrayChunker.B(samples, lastRow, samples, nextRow, paddedWidth);
                nextRow += paddedWidth;
            }

            // Samples under 8 bits either keep their top layout.t() bits by shifting down or their
            // low bits by masking; any other mode throws.
            if (layout.t() < 8)
            {
                switch (layout.jvv())
                {
                    case BitShiftMode.ShiftRight:
                    {
                        var shift = 8 - layout.t();
                        for (var n = 0; n < sampleCount; n++)
                        {
                            samples[n] >>= shift;
                        }

                        break;
                    }
                    case BitShiftMode.MaskLowBits:
                    {
                        var mask = (1 << layout.t()) - 1;
                        for (var n = 0; n < sampleCount; n++)
                        {
                            samples[n] = (byte)(samples[n] & mask);
                        }

                        break;
                    }
                    default:

                        throw new ArgumentOutOfRangeException();
                }
            }

            array[i] = d(samples, paddedWidth, paddedHeight, i, layout);
        }

        return array;
    }

    public BufferSegment<byte> ResampleComponents(BufferSegment<byte>[] components, ChannelLayout layout, BlockRegion region, out bool created)
    {
        created = false;
        // A single component already covering the region is returned as is, and created stays
        // false because no new buffer is made.
        if (layout.B() == 1 && layout.d() == region)
        {
            return components[0];
        }

        created = true;
        var result = lEiFd().m<byte>(new BlockRegion(ColorBuffer.Empty(), new Bitmap3(region.c() * layout.jvs(), region.t())));
        var target = result.d();
        var componentCount = layout.B();
        var horizontalRatios = new int[componentCount];
        var verticalRatios = new int[componentCount];
        var rowLengths = new int[componentCount];
        var rowWidth = region.c();
        if (componentCount == 1 && layout.jvs() > 1)
        {
            rowWidth *= layout.jvs();
        }

        for (var i = 0; i < componentCount; i++)
        {
            // Each ratio is how many output pixels share one sample; e.g. jvx 2 over jvw 1 gives
            // ratio 2, and a 5-wide row then spans ceil(5 * 1 / 2) = 3 samples.
            horizontalRatios[i] = layout.jvx() / layout.jvw()[i];
            verticalRatios[i] = layout.jwb() / layout.jwa()[i];
            rowLengths[i] = IntMath.CeilDiv(rowWidth * layout.jvw()[i], layout.jvx());
        }

        for (var j = 0; j < region.t(); j++)
        {
            var rowStart = j * rowWidth;
            for (var k = 0; k < rowWidth; k++)
            {
                var targetIndex = (rowStart + k) * componentCount;
                for (var l = 0; l < componentCount; l++)
                {
                    var sourceRow = j / verticalRatios[l] * rowLengths[l];
                    var componentData = components[l].d();
                    // Output pixel k of row j reads row j / verticalRatio and column k /
                    // horizontalRatio, so with ratio 2 pixel 4 reads sample 2; components are
                    // written interleaved.
                    target[targetIndex + l] = componentData[sourceRow + k / horizontalRatios[l]];
                }
            }
        }

        return result;
    }
}
