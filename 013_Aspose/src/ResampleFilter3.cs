/*
 * Resizes an image of packed 64-bit pixels with a separable kernel filter. Transform splits the
 * pixels into alpha, red, green and blue 16-bit planes and pads each with 5 mirrored rows above
 * and below. It then resamples horizontally into intermediatePlanes and vertically into
 * resultPlanes, crops off the scaled padding and packs the planes back into longs. Each pass runs
 * its planes in parallel. Colour planes consult the same stage's alpha plane to keep transparent
 * pixels' colours out of mixed edges, so the horizontal pass must finish first.
 */
using System;

using System.Collections.Generic;

/// <summary>
/// ResampleFilter3 class
/// </summary>
internal sealed class ResampleFilter3 : IArrayTransformer
{
    /// <summary>
    /// Padded input planes in the order alpha, red, green, blue, each indexed [column, row] with
    /// height + 10 rows.
    /// </summary>
    private ushort[][,] sourcePlanes;
    /// <summary>
    /// Horizontal-pass output, sized [newWidth, paddedHeight]; its plane 0 is the alpha mask
    /// checked by the vertical pass.
    /// </summary>
    private ushort[][,] intermediatePlanes;
    /// <summary>
    /// Vertical-pass output, sized [newWidth, scaledHeight], before cropping.
    /// </summary>
    private ushort[][,] resultPlanes;
    private ResampleKernel kernel;

    /// <summary>
    /// A null kernel throws ArgumentNullException. Each Transform replaces the initial four-slot
    /// resultPlanes.
    /// </summary>
    public ResampleFilter3(ResampleKernel kernel)
    {
        this.kernel = kernel;
        if (this.kernel == null)
        {
            throw new System.ArgumentNullException(StringTable.Get(2013448624));
        }

        this.resultPlanes = new ushort[4][,];
    }

    public long[] Transform(long[] data, int width, int newWidth, int newHeight)
    {
        ChannelImage image = new ChannelImage(data, width);
        this.intermediatePlanes = new ushort[image.PlaneCount()][,];
        this.resultPlanes = new ushort[image.PlaneCount()][,];
        // For example, a 100x50 image scaled to 200x100 has scaleX = scaleY = 2, paddedHeight 60
        // and scaledHeight 120. Crop later drops 10 rows from each end, which is exactly the
        // scaled padding.
        int border = 5;
        int index;
        int paddedHeight = image.Height() + (2 * border);

        double scaleX = ((double)newWidth) / ((double)image.Width());
        double scaleY = ((double)newHeight) / ((double)image.Height());
        int scaledHeight = (int)System.Math.Ceiling((double)(scaleY * paddedHeight));
        WeightRow[] weights;
        this.sourcePlanes = new ushort[][,] { this.Pad(image.Alpha(), border), this.Pad(image.Red(), border), this.Pad(image.Green(), border), this.Pad(image.Blue(), border) };
        for (index = 0; index < image.PlaneCount(); index++)
        {
            this.intermediatePlanes[index] = new ushort[newWidth, paddedHeight];
            this.resultPlanes[index] = new ushort[newWidth, scaledHeight];
        }

        weights = this.BuildWeights(image.Width(), newWidth, scaleX);
        // This pass fills intermediatePlanes, which the vertical pass reads, so the two passes
        // must run in this order.
        this.RunPass(newWidth, paddedHeight, image.PlaneCount(), weights, true);

        weights = this.BuildWeights(paddedHeight, scaledHeight, scaleY);
        this.RunPass(newWidth, scaledHeight, image.PlaneCount(), weights, false);

        return this.PackResult(newWidth, newHeight);
    }

    /// <summary>
    /// For each target, takes the sources within the kernel radius of its centre in source
    /// coordinates. When shrinking (scale &lt; 1), the radius grows by 1/scale and weights are
    /// scale times the kernel at the scaled distance. For example, with scale 2, target 3 has
    /// centre 1.75, and source 1 is evaluated at 1.75 - 1 - 0.5 = 0.25. Zero weights and indices
    /// outside 0..sourceLength-1 are dropped, and sum totals the kept weights. Only rows are
    /// padded, so at the left and right edges this drop is what handles the border.
    /// </summary>
    private WeightRow[] BuildWeights(int sourceLength, int targetLength, double scale)
    {
        int target;
        int source;
        WeightRow[] rows = new WeightRow[targetLength];
        double center = 0.0;
        double weight = 0.0;
        int last = 0;
        double radius = scale < 1.0 ? (this.kernel.Support() / scale) : this.kernel.Support();
        for (target = 0; target < targetLength; target++)
        {
            rows[target].taps = new List<DataValue>();
            rows[target].sum = 0.0;
            center = (double)(((double)(target + 0.5)) / scale);
            int first = (int)System.Math.Floor((double)(center - radius));
            last = (int)System.Math.Ceiling((double)(center + radius));
            for (source = first; source <= last; source++)
            {
                weight = scale < 1.0 ? (scale * this.kernel.Evaluate((center - source - 0.5) * scale)) : this.kernel.Evaluate(center - source - 0.5);
                if ((weight != 0.0) && ((source >= 0) && (source < sourceLength)))
                {
                    DataValue item = new DataValue();
                    item.index = source;
                    item.weight = weight;
                    rows[target].taps.Add(item);
                    rows[target].sum += weight;
                }
            }
        }

        return rows;
    }

    /// <summary>
    /// Runs one task per plane; Parallel.For returns only after every plane is done. Horizontally,
    /// each of height rows gets width outputs; vertically, each of width columns gets height
    /// outputs.
    /// </summary>
    private void RunPass(int width, int height, int planeCount, WeightRow[] rows, bool horizontal)
    {
        ColumnResampler resampler = new ColumnResampler();
        resampler.rows = rows;
        resampler.owner = this;
        resampler.horizontal = horizontal;
        resampler.length = resampler.horizontal ? width : height;
        resampler.count = resampler.horizontal ? height : width;
        System.Threading.Tasks.Parallel.For(0, planeCount, resampler.Run);
    }

    /// <summary>
    /// In a mixed window, only taps with non-zero alpha add value * weight and have their weight
    /// and raw value summed; zero-alpha taps are only counted. Otherwise every tap adds value *
    /// weight.
    /// </summary>
    private double Accumulate(bool mixed, ushort mask, double sum, ushort value, double weight, ref double weightSum, ref double valueSum, ref int opaqueCount, ref int transparentCount)
    {
        if (mixed)
        {
            if (mask > 0)
            {
                sum += value * weight;
                weightSum = weightSum + weight;
                valueSum = valueSum + value;
                opaqueCount = opaqueCount + 1;
            }
            else
            {
                transparentCount = transparentCount + 1;
            }
        }
        else
        {
            sum += value * weight;
        }
        return sum;
    }

    /// <summary>
    /// Vertical pass only. When a mixed window holds both kinds of taps, each zero-alpha tap adds
    /// the mean opaque value times its weight. For example, opaque values 100 and 200 give 150 for
    /// every transparent tap.
    /// </summary>
    private double AdjustValue(bool mixed, int transparentCount, int opaqueCount, double valueSum, WeightRow row, int line, double sum)
    {
        if (mixed && (transparentCount > 0) && (opaqueCount > 0))
        {
            double mean = valueSum / opaqueCount;
            int tap = 0;
            while (tap < row.taps.Count)
            {
                double weight = row.taps[tap].weight;

                int index = row.taps[tap].index;

                if (this.intermediatePlanes[0][line, index] <= 0)
                {
                    sum += mean * weight;
                }
                tap++;
            }
        }
        return sum;
    }

    /// <summary>
    /// Mixed windows divide by the opaque taps' weights only, giving a weighted mean of opaque
    /// neighbours. Otherwise the divisor is the row's total kept weight.
    /// </summary>
    private double GetDivisor(bool mixed, double weightSum, WeightRow row)
    {
        double divisor;
        if (mixed)
        {
            divisor = weightSum;
        }
        else
        {
            divisor = row.sum;
        }

        return divisor;
    }

    /// <summary>
    /// True when the taps cover both zero and non-zero alpha. The mask is read from the padded
    /// source horizontally and from the intermediate alpha plane vertically. The loop stops as soon
    /// as both kinds have been seen.
    /// </summary>
    private bool HasMixedEdge(WeightRow row, int line, bool horizontal)
    {
        bool hasTransparent = false;
        bool hasOpaque = false;
        bool mixed = false;
        for (int tap = 0; tap < row.taps.Count; tap++)
        {
            int index = row.taps[tap].index;
            ushort edgePixel;
            if (horizontal)
            {
                edgePixel = this.sourcePlanes[0][index, line];
            }
            else
            {
                edgePixel = this.intermediatePlanes[0][line, index];
            }

            if (edgePixel > 0)
            {
                hasOpaque = true;
            }
            else
            {
                hasTransparent = true;
            }

            if (hasTransparent && hasOpaque)
            {
                mixed = true;
                break;
            }
        }
        return mixed;
    }

    /// <summary>
    /// Crops the four result planes to height rows and packs each pixel as alpha &lt;&lt; 48 | red
    /// &lt;&lt; 32 | green &lt;&lt; 16 | blue.
    /// </summary>
    private unsafe long[] PackResult(int width, int height)
    {
        var packer = new PixelPacker { width = width, height = height, writeIndex = 0 };
        long[] array = new long[packer.width * packer.height];
        packer.planes = new ushort[][,] {
            this.Crop(this.resultPlanes[0], packer.height),
            this.Crop(this.resultPlanes[1], packer.height),
            this.Crop(this.resultPlanes[2], packer.height),
            this.Crop(this.resultPlanes[3], packer.height)
        };

        ParallelPacker.Execute(array, (long[])null, packer.Pack);
        return array;
    }

    /// <summary>
    /// Copies the rows into the middle of a taller array and reflects border rows at each end,
    /// including the edge row. With border 5, row 4 repeats row 5 (source row 0) and row 0 repeats
    /// row 9. At the bottom, row height + 5 repeats row height + 4.
    /// </summary>
    private ushort[,] Pad(ushort[,] source, int border)
    {
        int column;
        int row;
        int target;
        int step;
        int mirror;
        int top;
        int topMirror;
        int bottom;
        ushort[,] result;
        int length = source.GetLength(0);
        int height = source.GetLength(1);

        result = new ushort[length, height + (2 * border)];
        for (row = 0; row < height; row++)
        {
            target = row + border;
            for (column = 0; column < length; column++)
            {
                result[column, target] = source[column, row];
            }
        }
        step = 0;
        mirror = 1;
        while (step < border)
        {
            top = step + border;
            topMirror = top - mirror;
            bottom = step + height + border;
            int bottomSource = bottom - mirror;
            for (column = 0; column < length; column++)
            {
                result[column, topMirror] = result[column, top];
                result[column, bottom] = result[column, bottomSource];
            }
            step++;
            mirror += 2;
        }
        return result;
    }

    /// <summary>
    /// Keeps height rows centred and throws InvalidGridException if fewer exist. With an odd excess
    /// the extra row comes off the top; for example, excess 5 starts at row 3.
    /// </summary>
    private ushort[,] Crop(ushort[,] source, int height)
    {
        int row;
        int column;
        int excess;
        int offset;
        int length = source.GetLength(0);
        int first = source.GetLength(1);
        if (first < height)
        {
            throw new InvalidGridException(string.Format(StringTable.Get(2013448669), new object[0]));
        }

        excess = first - height;
        ushort[,] result;
        int start = (excess % 2) == 0 ? (excess / 2) : ((excess / 2) + 1);

        result = new ushort[length, height];
        for (row = 0; row < height; row++)
        {
            offset = row + start;
            for (column = 0; column < length; column++)
            {
                result[column, row] = source[column, offset];
            }
        }

        return result;
    }

    /// <summary>
    /// Writes pixels row by row, x fastest, advancing writeIndex from 0; the source pointer is not
    /// read.
    /// </summary>
    private sealed class PixelPacker
    {
        public int writeIndex;
        public ushort[][,] planes;

        public int width;

        public int height;

        internal unsafe void Pack(long* destination, long* source)
        {
            for (int y = 0; y < this.height; y++)
            {
                for (int x = 0; x < this.width; x++)
                {
                    destination[this.writeIndex++] = (((long)this.planes[1][x, y] << 32) | ((long)this.planes[2][x, y] << 16) | this.planes[3][x, y]) | ((long)this.planes[0][x, y] << 48);
                }
            }
        }
    }

    /// <summary>
    /// Work item for one pass. Run filters one plane over count lines, producing length outputs per
    /// line from rows[target].
    /// </summary>
    private sealed class ColumnResampler
    {
        public WeightRow[] rows;

        public ResampleFilter3 owner;

        public bool horizontal;
        public int length;
        public int count;

        internal void Run(int plane)
        {
            for (int line = 0; line < this.count; line++)
            {
                for (int target = 0; target < this.length; target++)
                {
                    double sum = 0;
                    bool mixed = false;
                    WeightRow row = this.rows[target];
                    double weight = 0.0;
                    int tap;
                    int index;
                    DataValue value;
                    double weightSum = 0.0;
                    double valueSum = 0.0;
                    var tapCount = row.taps.Count;
                    var transparentCount = 0;
                    var opaqueCount = 0;
                    // Only colour planes check for a mixed window; the alpha plane 0 always uses
                    // plain weights.
                    if (plane > 0)
                    {
                        mixed = this.owner.HasMixedEdge(row, line, this.horizontal);
                    }

                    for (tap = 0; tap < tapCount; tap++)
                    {
                        value = row.taps[tap];
                        weight = value.weight;
                        if (weight != 0.0)
                        {
                            index = value.index;
                            if (this.horizontal)
                            {
                                ushort current = this.owner.sourcePlanes[plane][index, line];
                                ushort mask = this.owner.sourcePlanes[0][index, line];
                                sum = this.owner.Accumulate(mixed, mask, sum, current, weight, ref weightSum, ref valueSum, ref opaqueCount, ref transparentCount);
                            }
                            else
                            {
                                ushort current = this.owner.intermediatePlanes[plane][line, index];
                                ushort mask = this.owner.intermediatePlanes[0][line, index];
                                sum = this.owner.Accumulate(mixed, mask, sum, current, weight, ref weightSum, ref valueSum, ref opaqueCount, ref transparentCount);
                            }
                        }
                    }
                    // Horizontal results are divided by the divisor, while vertical results are
                    // written as the adjusted sum. Both are clamped to 0..65535 before the ushort
                    // cast.
                    if (this.horizontal)
                    {
                        double divisor = this.owner.GetDivisor(mixed, weightSum, row);
                        this.owner.intermediatePlanes[plane][target, line] = ((ushort)System.Math.Min(System.Math.Max(sum / divisor, 0.0), 65535.0));
                    }
                    else
                    {
                        sum = this.owner.AdjustValue(mixed, transparentCount, opaqueCount, valueSum, row, line, sum);
                        this.owner.resultPlanes[plane][line, target] = ((ushort)System.Math.Min(System.Math.Max(sum, 0.0), 65535.0));
                    }
                }
            }
        }
    }

    private struct DataValue
    {
        public int index;
        public double weight;
    }

    /// <summary>
    /// The taps for one target and the total of their weights, which is the non-mixed divisor.
    /// </summary>
    private struct WeightRow
    {
        public List<DataValue> taps;
        public double sum;
    }
}
