/*
 * Maps destination image coordinates back to source coordinates with a fixed-point resampler,
 * averages blocks of raw channel samples to resize an image region, and reads, sizes and writes an
 * extended EMF log pen. ImageResampler2 needs the source and destination sizes first; its
 * coordinate tables are built lazily from them and discarded whenever either size changes.
 * Coordinates carry four fractional bits. When the destination is under half the source, the
 * source is treated as halved one or more times, and xshift and yshift record how many times.
 * EmfLogPenExCodec uses the same field order in reading, sizing and writing, so the computed size
 * matches the bytes written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Wmf.Consts;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class ImageResampler2
{
    /// <summary>
    /// Number of fractional bits in fixed-point coordinates; the static constructor sets it to 4,
    /// so one whole pixel is 16 units and fractionHalf is 8.
    /// </summary>
    [JsonProperty]
    private static int fractionBits;

    [JsonProperty]
    private static int fractionOne;

    [JsonProperty]
    private static int fractionHalf;

    [JsonProperty]
    private static int fractionMask;

    /// <summary>
    /// One row for each fraction value from 0 to 15; row[256 + v] holds v times that fraction over
    /// 16, rounded, for v from -255 to 255.
    /// </summary>
    [JsonProperty]
    private static short[][] multiplyTable;

    [JsonProperty]
    private ImageGammaProcessor p1;

    [JsonProperty]
    private ImageGammaProcessor p2;

    /// <summary>
    /// Fixed-point positions in the reduced source, one per destination column. It is null until
    /// first computed and reset by either size setter.
    /// </summary>
    [JsonProperty]
    private int[] horizontalCoord;

    [JsonProperty]
    private int[] verticalCoord;

    [JsonProperty]
    private int destHeight;

    [JsonProperty]
    private int destWidth;

    /// <summary>
    /// Source height after yshift halvings, each rounding up; for example 1000 halved twice is 250.
    /// </summary>
    [JsonProperty]
    private int redHeight;

    /// <summary>
    /// Source width after xshift halvings, rounded up the same way.
    /// </summary>
    [JsonProperty]
    private int redWidth;

    [JsonProperty]
    private int srcHeight;

    [JsonProperty]
    private int srcWidth;

    /// <summary>
    /// Count of width halvings; ScaleToSource shifts reduced coordinates left by this to return to
    /// source pixels.
    /// </summary>
    [JsonProperty]
    private int xshift;

    [JsonProperty]
    private int yshift;

    /// <summary>
    /// Example: value 100 with fraction 8 gives (800 + 8) &gt;&gt; 4 = 50. The arithmetic shift
    /// rounds negatives downward, so -255 with fraction 15 gives -3817 &gt;&gt; 4 = -239.
    /// </summary>
    static ImageResampler2()
    {
        fractionBits = 4;
        fractionOne = 1 << fractionBits;
        fractionHalf = fractionOne >> 1;
        fractionMask = fractionOne - 1;
        multiplyTable = new short[fractionOne][];
        for (int factor = 0; factor < fractionOne; factor++)
        {
            multiplyTable[factor] = new short[512];
            short[] row = multiplyTable[factor];
            for (int value = -255; value <= 255; value++)
            {
                row[256 + value] = (short)((value * factor + fractionHalf) >> fractionBits);
            }
        }
    }

    [JsonProperty]
    private int l1 = -1;

    [JsonProperty]
    private int l2 = -1;

    /// <summary>
    /// Leaves every size at zero, so ValidateSizes throws until both size setters have run.
    /// </summary>
    [JsonConstructor]
    public ImageResampler2()
    {
    }

    public ImageResampler2(int sourceWidth, int sourceHeight, int destinationWidth, int destinationHeight)
    {
        SetSourceSize(sourceWidth, sourceHeight);
        SetDestinationSize(destinationWidth, destinationHeight);
    }

    public void SetDestinationSize(int width, int height)
    {
        // Both tables are cleared because their length and contents depend on the sizes; they are
        // rebuilt on their next use.
        destWidth = width;
        destHeight = height;
        verticalCoord = null;
        horizontalCoord = null;
    }

    public void ComputeHorizontalCoords(int destination, int source)
    {
        ValidateSizes();
        int dest = destination;
        int src = source;
        // Passing 0 for both arguments selects the full destination and source widths; otherwise
        // both must be positive.
        if (dest == 0 && src == 0)
        {
            dest = destWidth;
            src = srcWidth;
        }
        else if (dest <= 0 || src <= 0)
        {
            throw new Exception(StringDecoder.DecodeString(312516212));
        }

        xshift = 0;
        redWidth = srcWidth;
        // Doubles dest while it is under half of src. Example: src 1000 and dest 200 give dest
        // 800, xshift 2 and redWidth 250, so the table maps 200 columns onto a 250-wide reduced
        // image.
        for (; 2 * dest < src; dest <<= 1)
        {
            xshift++;
            redWidth = (redWidth + 1) >> 1;
        }

        if (horizontalCoord == null)
        {
            // Sized by destWidth whatever the destination argument is, and reused when already
            // present.
            horizontalCoord = new int[destWidth];
        }

        ComputeCoords(horizontalCoord, redWidth, destWidth, src, dest);
    }

    public Bounds2 GetResampledRegion(Bounds2 region)
    {
        // Returns only the source-pixel region and discards the reduced bounds that
        // CalculateSourceRegion also fills.
        Bounds2 reduced = new Bounds2();
        return CalculateSourceRegion(region, reduced);
    }

    public void SetSourceSize(int width, int height)
    {
        srcWidth = width;
        srcHeight = height;
        verticalCoord = null;
        horizontalCoord = null;
    }

    /// <summary>
    /// Mirrors ComputeHorizontalCoords on heights, filling verticalCoord, yshift and redHeight.
    /// </summary>
    public void ComputeVerticalCoords(int destination, int source)
    {
        ValidateSizes();
        int dest = destination;
        int src = source;
        if (dest == 0 && src == 0)
        {
            dest = destHeight;
            src = srcHeight;
        }
        else if (dest <= 0 || src <= 0)
        {
            throw new Exception(StringDecoder.DecodeString(312516212));
        }

        yshift = 0;
        redHeight = srcHeight;
        for (; 2 * dest < src; dest <<= 1)
        {
            yshift++;
            redHeight = (redHeight + 1) >> 1;
        }

        if (verticalCoord == null)
        {
            verticalCoord = new int[destHeight];
        }

        ComputeCoords(verticalCoord, redHeight, destHeight, src, dest);
    }

    public Bounds2 CalculateSourceRegion(Bounds2 region, Bounds2 reduced)
    {
        Bounds2 result = new Bounds2();
        // Right and Bottom act as lower bounds, and Left and Top act as exclusive upper bounds, as
        // ValidateRegion checks them.
        ValidateRegion(region);
        // Tables are built on demand from the full sizes if no compute call has run since the last
        // size change.
        if (verticalCoord == null)
        {
            ComputeVerticalCoords(0, 0);
        }

        if (horizontalCoord == null)
        {
            ComputeHorizontalCoords(0, 0);
        }

        // Lower bounds floor the fixed-point position. Upper bounds round up the position of the
        // last included pixel at index upper - 1, so an upper bound must be at least 1.
        reduced.WriteRight(horizontalCoord[region.ReadRight()] >> fractionBits);
        reduced.WriteBottom(verticalCoord[region.ReadBottom()] >> fractionBits);
        reduced.WriteLeft((horizontalCoord[region.ReadLeft() - 1] + fractionOne - 1) >> fractionBits);
        reduced.WriteTop((verticalCoord[region.ReadTop() - 1] + fractionOne - 1) >> fractionBits);
        // Lower bounds are clamped at 0, and upper bounds get one added to become exclusive,
        // capped at the reduced size. Example with 1000 to 200: Right 0 maps to 0, Left 200 reads
        // 3982, rounds up to 249, becomes 250, and ScaleToSource returns 0 and 1000.
        reduced.WriteRight(reduced.ReadRight() > 0 ? reduced.ReadRight() : 0);
        reduced.WriteLeft(reduced.ReadLeft() < redWidth ? reduced.ReadLeft() + 1 : redWidth);
        reduced.WriteBottom(reduced.ReadBottom() > 0 ? reduced.ReadBottom() : 0);
        reduced.WriteTop(reduced.ReadTop() < redHeight ? reduced.ReadTop() + 1 : redHeight);
        ScaleToSource(reduced, result);
        return result;
    }

    private void ScaleToSource(Bounds2 reduced, Bounds2 result)
    {
        // Clamping is needed because halving rounds up: srcWidth 999 halves to 500 and then 250,
        // and 250 << 2 = 1000 is cut back to 999.
        result.WriteRight(reduced.ReadRight() << xshift);
        if (result.ReadRight() < 0)
        {
            result.WriteRight(0);
        }

        result.WriteLeft(reduced.ReadLeft() << xshift);
        if (result.ReadLeft() > srcWidth)
        {
            result.WriteLeft(srcWidth);
        }

        result.WriteBottom(reduced.ReadBottom() << yshift);
        if (result.ReadBottom() < 0)
        {
            result.WriteBottom(0);
        }

        result.WriteTop(reduced.ReadTop() << yshift);
        if (result.ReadTop() > srcHeight)
        {
            result.WriteTop(srcHeight);
        }
    }

    private void ValidateRegion(Bounds2 region)
    {
        // Each bound is checked against its own limit; the exception message lists the four values
        // followed by the destination size.
        if (region.ReadRight() < 0 || region.ReadBottom() < 0 || region.ReadLeft() > destWidth || region.ReadTop() > destHeight)
        {
            string separator = StringDecoder.DecodeString(312692183);
            throw new Exception(string.Concat(
                StringDecoder.DecodeString(312516123),
                region.ReadRight().ToString(),
                separator,
                region.ReadBottom().ToString(),
                separator,
                region.ReadLeft().ToString(),
                separator,
                region.ReadTop().ToString(),
                separator,
                destWidth.ToString(),
                separator,
                destHeight.ToString()));
        }
    }

    private void ValidateSizes()
    {
        // Both sizes must be positive before any table can be computed.
        if (srcWidth <= 0 || srcHeight <= 0 || destWidth <= 0 || destHeight <= 0)
        {
            throw new Exception(StringDecoder.DecodeString(312516153));
        }
    }

    private void ComputeCoords(int[] coords, int reducedSize, int destinationSize, int source, int destination)
    {
        // The advance per destination pixel is step / destination in sixteenths. The remainder
        // carries the leftover between pixels, so no per-pixel division is needed.
        int step = source * fractionOne;
        // Half an advance, rounded, minus half a unit pixel gives the first pixel centre. With
        // source 1000 and destination 800, step is 16000, start is 16800 / 1600 - 8 = 2, and
        // positions run 2, 22, 42.
        int start = (step + destination) / (2 * destination) - fractionHalf;
        int position = start;
        int remainder = destination / 2;
        // Positions are capped at the last reduced pixel, for example 249 * 16 = 3984 for a
        // reduced size of 250.
        int maximum = (reducedSize - 1) * fractionOne;
        for (int i = 0; i < destinationSize; i++)
        {
            coords[i] = position < maximum ? position : maximum;
            remainder += step;
            position += remainder / destination;
            remainder %= destination;
        }

        // When the stepping count equals the table length, the advances add up to exactly step, so
        // any other final position throws.
        if (destination == destinationSize && position != start + step)
        {
            throw new Exception(StringDecoder.DecodeString(312517085));
        }
    }

    /// <summary>
    /// Resizes a region of interleaved raw samples by box averaging: each target pixel averages an
    /// xSteps by ySteps block per channel, and a zero-width step repeats the previous pixel.
    /// GetBitDepth is used as the number of samples per pixel.
    /// </summary>
    public void ResampleImage(Bounds2 sourceRegion, ImageGammaProcessor source, Bounds2 destinationRegion, ImageGammaProcessor destination)
    {
        int sourceWidth = sourceRegion.Width();
        int targetWidth = destinationRegion.Width();
        int targetHeight = destinationRegion.Height();
        int channels = source.GetBitDepth();
        int sourceStride = sourceWidth * channels;
        // The row buffer spans the target region width and is copied whole for every target row.
        int rowSize = targetWidth * channels;
        int[] xSteps;
        int[] ySteps;
        ComputeSteps(targetWidth, targetHeight, sourceWidth, sourceRegion.Height(), out xSteps, out ySteps);
        // The destination buffer is allocated at the target size before any row is copied into it.
        destination.Allocate(destinationRegion.Height(), destinationRegion.Width(), null);
        sbyte[] row = new sbyte[rowSize];
        for (int sourceRow = 0; sourceRow < sourceRegion.Height(); sourceRow++)
        {
            // rowStart carries the raw-data offset of the next unread source row; after each
            // target row it is written back to sourceRow so the next target row continues below
            // the rows just consumed.
            int rowStart = sourceRow;
            for (int targetRow = 0; targetRow < targetHeight; targetRow++)
            {
                int stepY = ySteps[targetRow];
                int columnOffset = 0;
                int outIndex = 0;
                for (int targetColumn = 0; targetColumn < targetWidth; targetColumn++)
                {
                    int stepX = xSteps[targetColumn];
                    // A new array per pixel keeps each block's totals separate.
                    int[] sums = new int[channels];
                    rowStart = sourceRow;
                    for (int blockRow = 1; blockRow <= stepY; blockRow++)
                    {
                        int index = rowStart + columnOffset;
                        for (int blockColumn = 1; blockColumn <= stepX; blockColumn++)
                        {
                            for (int channel = 0; channel < channels; channel++)
                            {
                                sums[channel] += source.GetRawData()[index++];
                            }
                        }

                        rowStart += sourceStride;
                    }

                    if (stepY > 0 && stepX > 0)
                    {
                        // Example: a 2 by 3 block is summed and divided by 6, and integer division
                        // truncates before the cast to sbyte.
                        int count = stepX * stepY;
                        for (int channel = 0; channel < channels; channel++)
                        {
                            row[outIndex++] = (sbyte)(sums[channel] / count);
                        }
                    }
                    else if (stepX <= 0 && outIndex >= channels)
                    {
                        // back counts down from channels, so pixelEnd - back walks the previous
                        // pixel from its first sample. The first pixel has nothing to copy, which
                        // is why outIndex must be at least channels.
                        int pixelEnd = outIndex;
                        int back = channels;
                        for (int channel = 0; channel < channels; channel++)
                        {
                            row[outIndex++] = row[pixelEnd - back];
                            back--;
                        }
                    }

                    // A zero-width column consumes no source samples.
                    columnOffset += stepX * channels;
                }

                // Each finished row is copied whole to offset targetRow * rowSize.
                Array.Copy(row, 0, destination.GetRawData(), targetRow * rowSize, row.Length);
                sourceRow = rowStart;
            }
        }
    }

    private void ComputeSteps(int targetWidth, int targetHeight, int sourceWidth, int sourceHeight, out int[] xSteps, out int[] ySteps)
    {
        // The ratio is source over target. Step i is floor((i + 1) * ratio) - floor(i * ratio);
        // for example 10 over 4 gives ratio 2.5 and steps 2, 3, 2, 3, which sum to 10.
        double xRatio = 1d / ((double)targetWidth / sourceWidth);
        double yRatio = 1d / ((double)targetHeight / sourceHeight);

        xSteps = new int[targetWidth];
        int previous = 0;
        int current = (int)xRatio;
        for (int i = 0; i < targetWidth; i++)
        {
            xSteps[i] = current - previous;
            previous = current;
            current = (int)((i + 2) * xRatio);
        }

        // When enlarging, the first step can be 0. It is set to 1 and the last step equal to 1 is
        // zeroed to keep the total; 3 over 4 gives 0, 1, 1, 1, which becomes 1, 1, 1, 0.
        if (xSteps[0] == 0)
        {
            xSteps[0] = 1;
            for (int i = targetWidth - 1; i > 0; i--)
            {
                if (xSteps[i] == 1)
                {
                    xSteps[i] = 0;
                    break;
                }
            }
        }

        ySteps = new int[targetHeight];
        previous = 0;
        current = (int)yRatio;
        for (int i = 0; i < targetHeight; i++)
        {
            ySteps[i] = current - previous;
            previous = current;
            current = (int)((i + 2) * yRatio);
        }

        // The same adjustment is applied to rows; the return ends the method, since nothing
        // follows.
        if (ySteps[0] == 0)
        {
            ySteps[0] = 1;
            for (int i = targetHeight - 1; i > 0; i--)
            {
                if (ySteps[i] == 1)
                {
                    ySteps[i] = 0;
                    return;
                }
            }
        }
    }
}

/// <summary>
/// Handles an extended log pen as five fixed fields followed by a count and that many 32-bit style
/// entries.
/// </summary>
internal sealed class EmfLogPenExCodec
{
    public static EmfLogPenEx ReadEmfLogPenEx(BinaryReader reader)
    {
        EmfLogPenEx pen = new EmfLogPenEx();
        pen.PenStyle = (EmfPenStyle)reader.ReadInt32();
        pen.Width = reader.ReadInt32();
        pen.BrushStyle = (WmfBrushStyle)reader.ReadInt32();
        pen.Argb32ColorRef = ColorIO.ReadColor(reader);
        pen.BrushHatch = (EmfHatchStyle)reader.ReadInt32();
        int count = reader.ReadInt32();
        // A zero or negative count reads no entries and leaves StyleEntry as the new pen set it.
        if (count > 0)
        {
            Stream stream = reader.BaseStream;
            // On a seekable stream, a count above the remaining bytes divided by four throws
            // before any entry is read; for example 10 entries with 36 bytes left fail, since 36 /
            // 4 = 9.
            if (stream.CanSeek && count > (stream.Length - stream.Position) / 4)
            {
                throw new EndOfStreamException();
            }

            List<int> entries = new List<int>();
            for (int i = 0; i < count; i++)
            {
                entries.Add(reader.ReadInt32());
            }

            pen.StyleEntry = entries.ToArray();
        }

        return pen;
    }

    public static int GetEmfLogPenExSize(EmfLogPenEx pen)
    {
        // 20 bytes for the fields before the count, plus 4 for the count and 4 per entry. Null or
        // empty entries give 24; three entries give 20 + 16 = 36.
        int size = 20;
        int[] entries = pen.StyleEntry;
        if (entries != null && entries.Length != 0)
        {
            size += (1 + entries.Length) * 4;
        }
        else
        {
            size += 4;
        }

        return size;
    }

    public static void WriteEmfLogPenEx(BinaryWriter writer, EmfLogPenEx pen)
    {
        writer.Write((int)pen.PenStyle);
        writer.Write(pen.Width);
        writer.Write((int)pen.BrushStyle);
        ColorIO.WriteColor(writer, pen.Argb32ColorRef);
        writer.Write((int)pen.BrushHatch);
        int[] entries = pen.StyleEntry;
        // Null and empty entries both write a count of 0, matching the 24 bytes GetEmfLogPenExSize
        // gives for them.
        if (entries != null && entries.Length != 0)
        {
            writer.Write(entries.Length);
            for (int i = 0; i < entries.Length; i++)
            {
                writer.Write(entries[i]);
            }

            return;
        }

        writer.Write(0);
    }
}
