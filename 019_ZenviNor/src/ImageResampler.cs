/*
 * Resizes a packed 32-bit ARGB image with a separable weighted filter. Remap splits the pixels
 * into four byte planes and pads each with five mirrored rows above and below. It then scales
 * every row to the target width and every column to a padded target height, crops the padding back
 * out and packs the planes into integers again. FillSampleCells precomputes, for each output
 * index, which source indices contribute and with what weight, and ScaleBytesToBytes applies those
 * lists in either direction. The planes between steps live in instance fields, so the steps must
 * run in the order Remap calls them, and each call replaces the previous call's buffers.
 */
using System;

internal sealed class ImageResampler : IArrayRemapper
{
    /// <summary>
    /// Source planes after vertical padding, indexed [column, row], in alpha, red, green, blue
    /// order.
    /// </summary>
    private byte[][,] bytes;
    /// <summary>
    /// Planes scaled to the target width but still at the padded source height.
    /// </summary>
    private byte[][,] horizontal_scaled_bytes;
    /// <summary>
    /// Planes scaled in both directions, still carrying the scaled padding rows that ConvertBytes
    /// crops off.
    /// </summary>
    private byte[][,] bilinear_scaled_bytes;
    /// <summary>
    /// GetValue supplies the sampling radius in source pixels and Scale turns a distance into a
    /// weight; FillSampleCells relies on both.
    /// </summary>
    private IScalarValue interpolation_kernel_creator;

    public ImageResampler(IScalarValue interpolation_kernel_creator)
    {
        this.interpolation_kernel_creator = interpolation_kernel_creator;
        if (interpolation_kernel_creator == null)
        {
            throw new ArgumentNullException("interpolation_kernel_creator");
        }

        this.bilinear_scaled_bytes = new byte[4][,];
    }

    public int[] Remap(int[] intData, int originalWidth, int width, int height)
    {
        ArgbChannelBuffer imageRepresentation = new ArgbChannelBuffer(intData, originalWidth);
        this.horizontal_scaled_bytes = new byte[imageRepresentation.GetDepth()][,];
        this.bilinear_scaled_bytes = new byte[imageRepresentation.GetDepth()][,];
        // Five mirrored rows above and below give vertical filtering near the top and bottom edges
        // real neighbouring data to read.
        int num = 5;
        int num2 = imageRepresentation.GetHeight() + (2 * num);
        // Scale factors are target size over source size; a value below 1 means shrinking, which
        // widens the filter in FillSampleCells.
        double num3 = (double)width / (double)imageRepresentation.GetWidth();
        double num4 = (double)height / (double)imageRepresentation.GetHeight();

        // Padded height in target rows, rounded up; e.g. 100 rows to 50 gives 110 padded rows and
        // ceil(0.5 * 110) = 55 target rows, five more than needed.
        int ceiling = (int)Math.Ceiling(num4 * num2);

        // Top bottom replication
        bytes = new byte[4][,]
        {
            TopBottomReplicateAndWidenBytes(imageRepresentation.GetAlpha(), num),
            TopBottomReplicateAndWidenBytes(imageRepresentation.GetRed(), num),
            TopBottomReplicateAndWidenBytes(imageRepresentation.GetGreen(), num),
            TopBottomReplicateAndWidenBytes(imageRepresentation.GetBlue(), num),
        };

        for (int i = 0; i < imageRepresentation.GetDepth(); i++)
        {
            this.horizontal_scaled_bytes[i] = new byte[width, num2];
            this.bilinear_scaled_bytes[i] = new byte[width, ceiling];
        }

        // Calculate Sample Cells for scaling image Horizontally
        WeightedSources[] horzSampleCells = FillSampleCells(imageRepresentation.GetWidth(), width, num3);
        ScaleBytesToBytes(width, num2, imageRepresentation.GetDepth(), horzSampleCells, true);

        // Calculate Sample Cells for scaling image Vertically
        WeightedSources[] verticalSampleCells = FillSampleCells(num2, ceiling, num4);
        // The vertical pass reads horizontal_scaled_bytes, so it has to follow the horizontal
        // pass.
        ScaleBytesToBytes(width, ceiling, imageRepresentation.GetDepth(), verticalSampleCells, false);

        return CreateScaledImage(width, height);
    }

    private WeightedSources[] FillSampleCells(int filterWindow, int originalHeight, double scale)
    {
        int half_target_range;
        double center_point;
        double factor;
        WeightedSources[] targetSamples = new WeightedSources[originalHeight];

        // When shrinking, the radius is divided by the scale so each output pixel averages the
        // wider stretch of source it covers; e.g. radius 1 at scale 0.5 reaches 2 source pixels
        // each way.
        double one_over_scale = scale < 1 ? this.interpolation_kernel_creator.GetValue() / scale : this.interpolation_kernel_creator.GetValue();
        for (int targetPixel = 0; targetPixel < originalHeight; targetPixel++)
        {
            targetSamples[targetPixel].contributions = new System.Collections.Generic.List<Contribution>();
            targetSamples[targetPixel].totalWeight = 0;
            // Centre of the output pixel mapped back into source coordinates; e.g. output 0 at
            // scale 0.5 maps to 1.0, so with radius 2 the sources run from -1 to 3.
            center_point = (targetPixel + 0.5) / scale;
            int left = (int)Math.Floor(center_point - one_over_scale);
            half_target_range = (int)Math.Ceiling(center_point + one_over_scale);

            for (int source = left; source <= half_target_range; source++)
            {
                // Distance from the source pixel's centre, multiplied by the scale when shrinking
                // so the kernel stretches with the widened radius; in the example source 0 gives
                // (1 - 0 - 0.5) * 0.5 = 0.25.
                factor = this.interpolation_kernel_creator.Scale(scale < 1 ? (center_point - source - 0.5) * scale : center_point - source - 0.5);
                if (factor == 0)
                {
                    continue;
                }

                // Indices outside the source are dropped rather than clamped, so edge pixels get
                // fewer contributions; totalWeight sums only the kept weights, so dividing by it
                // still normalises them.
                if (source < 0 || source >= filterWindow)
                {
                    continue;
                }

                Contribution sample;
                sample = default(Contribution);
                sample.sourceIndex = source;
                sample.weight = factor;

                targetSamples[targetPixel].contributions.Add(sample);
                targetSamples[targetPixel].totalWeight = targetSamples[targetPixel].totalWeight + factor;
            }
        }

        return targetSamples;
    }

    private void ScaleBytesToBytes(int originalWidth, int originalHeight, int range, WeightedSources[] sampleCells, bool horz)
    {
        // The horizontal pass walks padded rows as y and target columns as x; the vertical pass
        // swaps them so x walks target rows and y walks columns, keeping sampleCells indexed by x
        // in both.
        int width = horz ? originalWidth : originalHeight;
        int height = horz ? originalHeight : originalWidth;

        byte[][,] sourceBytes = this.bytes;
        byte[][,] scaledBytes = this.horizontal_scaled_bytes;
        byte[][,] dstBytes = this.bilinear_scaled_bytes;

        for (int byteArrayIndx = 0; byteArrayIndx < range; byteArrayIndx++)
        {
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double pixelValue = 0;
                    double factor = 0;
                    int saSampleSize = sampleCells[x].contributions.Count;
                    WeightedSources tempSample = sampleCells[x];
                    for (int f = 0; f < saSampleSize; f++)
                    {
                        Contribution sample = tempSample.contributions[f];
                        factor = sample.weight;
                        if (factor == 0)
                        {
                            continue;
                        }

                        if (horz)
                        {
                            pixelValue += sourceBytes[byteArrayIndx][sample.sourceIndex, y] * factor;
                        }
                        else
                        {
                            // The vertical pass reads down one column of the horizontal result
                            // instead of along a row of the padded source.
                            pixelValue += scaledBytes[byteArrayIndx][y, sample.sourceIndex] * factor;
                        }
                    }

                    if (horz)
                    {
                        // Dividing by the summed weight normalises the result, and clamping to
                        // 0..255 keeps weights that overshoot or go negative from wrapping when
                        // cast to a byte.
                        scaledBytes[byteArrayIndx][x, y] = (byte)Math.Min(Math.Max(pixelValue / tempSample.totalWeight, 0), 255);
                    }
                    else
                    {
                        dstBytes[byteArrayIndx][y, x] = (byte)Math.Min(Math.Max(pixelValue / tempSample.totalWeight, 0), 255);
                    }
                }
            }
        }
    }

    private unsafe int[] CreateScaledImage(int width, int height)
    {
        PixelPacker colorData = new PixelPacker();

        colorData.width = width;
        colorData.height = height;
        colorData.intByteIndex = 0;

        // Holds only width by height pixels; the extra padded rows are removed by ConvertBytes
        // before packing.
        int[] intRetBuffer = new int[colorData.width * colorData.height];
        colorData.channelPlanes = new byte[][,] { ConvertBytes(bilinear_scaled_bytes[0], colorData.height), ConvertBytes(bilinear_scaled_bytes[1], colorData.height), ConvertBytes(bilinear_scaled_bytes[2], colorData.height), ConvertBytes(bilinear_scaled_bytes[3], colorData.height) };

        // PackInto receives a pointer into intRetBuffer and fills it; the second buffer argument
        // is null and PackInto never reads it.
        UnmanagedMemoryHelper.FixAndInvoke(intRetBuffer, (int[])null, new UnmanagedMemoryHelper.IntPointerCallback(colorData.PackInto));
        return intRetBuffer;
    }

    // It is extending the rectangle   
    private byte[,] TopBottomReplicateAndWidenBytes(byte[,] source, int offset)
    {
        int j;
        byte[,] destination;
        int i, y, x;
        int sourceWidth = source.GetLength(0);
        int sourceHeight = source.GetLength(1);
        int destinationWidth;

        // Despite its name this is the padded row count, source height plus the offset on both
        // sides.
        destinationWidth = sourceHeight + (2 * offset);

        //Create Destination Array
        destination = new byte[sourceWidth, destinationWidth];

        // Fill center of new array with original image
        for (i = 0; i < sourceHeight; ++i)
        {
            int c = i + offset;
            for (j = 0; j < sourceWidth; ++j)
            {
                destination[j, c] = source[j, i];
            }
        }

        // Top-Bottom replication
        x = 0;
        // Each step copies a row inside the image to its mirror across the edge: with offset 5,
        // row 4 takes row 5, row 3 takes row 6, down to row 0 taking row 9, and the bottom mirrors
        // the same way below the last row.
        y = 1;
        while (x < offset)
        {
            int c = x + offset;
            int k = c - y;
            int i2 = x + sourceHeight + offset;
            int j2 = i2 - y;
            for (j = 0; j < sourceWidth; ++j)
            {
                destination[j, k] = destination[j, c];
                destination[j, i2] = destination[j, j2];
            }
            ++x;
            y += 2;
        }

        return destination;
    }

    private byte[,] ConvertBytes(byte[,] bytes, int intHeight)
    {
        // A plane with fewer rows than the requested height cannot be cropped to it, so this is
        // reported as an image error.
        if (bytes.GetLength(1) < intHeight)
        {
            throw new ZenviNor.CadExceptions.ImageException(String.Format("You can not convert a byte array of length {0} to an Int32 array of length {1}", bytes.GetLength(1), intHeight));
        }
        int i, j;
        int num = bytes.GetLength(0);
        int num2 = bytes.GetLength(1) - intHeight;
        byte[,] result;

        // The excess rows are split between top and bottom, with an odd extra row taken from the
        // top; e.g. 55 rows cropped to 50 gives an excess of 5 and a start at row 3.
        int num3 = num2 % 2 == 0 ? num2 / 2 : (num2 / 2) + 1;
        result = new byte[num, intHeight];
        for (i = 0; i < intHeight; ++i)
        {
            int c = i + num3;
            for (j = 0; j < num; ++j)
            {
                result[j, i] = bytes[j, c];
            }
        }
        return result;
    }

    private sealed class PixelPacker
    {
        public int intByteIndex;
        public byte[][,] channelPlanes;
        public int width;
        public int height;

        internal unsafe void PackInto(int* intRetBuffer, int* secondBuffer)
        {
            for (int i = 0; i < this.height; i++)
            {
                for (int j = 0; j < this.width; j++)
                {
                    // Packs one pixel as alpha in the top byte, then red, green and blue, writing
                    // rows top to bottom into consecutive slots.
                    intRetBuffer[this.intByteIndex++] = (int)(((this.channelPlanes[1][j, i]) << 16) | ((this.channelPlanes[2][j, i]) << 8) | (this.channelPlanes[3][j, i]) | (((this.channelPlanes[0][j, i]) << 24) & unchecked((int)0xFF000000)));
                }
            }
        }
    }

    /// <summary>
    /// The contributions for one output index plus the sum of their weights, used to normalise the
    /// result.
    /// </summary>
    private struct WeightedSources
    {
        public System.Collections.Generic.List<Contribution> contributions;
        public double totalWeight;
    }

    /// <summary>
    /// One source index and the kernel weight it carries for a given output index.
    /// </summary>
    private struct Contribution
    {
        public int sourceIndex;
        public double weight;
    }
}
