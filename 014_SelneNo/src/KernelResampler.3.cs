/*
 * Resizes a raw image held as channel planes with a separable filter. The 64-bit input is split
 * into four 16-bit planes, and each is padded by mirroring along its second axis. Each plane is
 * resampled along its first axis into interpolatedHolderWithPad, then along its second axis into
 * yuvHolder, and finally trimmed and repacked into 64-bit pixels. CalcShiftTable turns the kernel
 * into per-output weight lists that both passes consume. For channels above 0, where a pixel's
 * taps mix zero and nonzero channel-0 samples, the zero taps are left out and their share is
 * refilled from the kept pixels. The three plane fields are replaced on every TransformInt64Block
 * call and read only within that call.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Resamples the Bayer channel planes of a raw image with a filter kernel.
/// </summary>
internal sealed class KernelResampler : IInt64Transformer
{
    #region fields

    /// <summary>
    /// Four input planes indexed [x, y], with Pad mirrored entries added at each end of the second
    /// axis by FillPad.
    /// </summary>
    private ushort[][,] mosaicHolderWithPad;
    /// <summary>
    /// Planes after the horizontal pass, sized [outputWidth, padded input height].
    /// </summary>
    private ushort[][,] interpolatedHolderWithPad;
    /// <summary>
    /// Planes after both passes, sized [outputWidth, padded output height]; CreateBuffer trims the
    /// padding from them.
    /// </summary>
    private ushort[][,] yuvHolder;
    private FilterKernelProvider filterKernel;

    /// <summary>
    /// One tap: Index is a position on the input axis and Weight is its kernel weight.
    /// </summary>
    private struct WeightEntry
    {
        public int Index;
        public double Weight;
    }
    /// <summary>
    /// All nonzero, in-range taps for one output position; TotalWeight is their sum, so it drops
    /// below the full kernel sum where taps past an edge were discarded.
    /// </summary>
    private struct WeightColumn
    {
        public List<WeightEntry> Entries;
        public double TotalWeight;
    }
    #endregion
    #region constructor

    /// <summary>
    /// Constructor
    /// </summary>
    public KernelResampler(FilterKernelProvider kernel)
    {
        this.filterKernel = kernel;
        if (this.filterKernel == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522892986));
        }
        // Replaced with per-channel planes on each TransformInt64Block call.
        this.yuvHolder = new ushort[4][,];
    }
    #endregion
    #region Method

    /// <summary>
    /// Resamples the raw Bayer mosaic image to the output size.
    /// </summary>
    public long[] TransformInt64Block(long[] imageData, int imageDataWidth, int outputWidth, int outDataHeight)
    {
        var bayerHolderRef = new ChannelPlaneBuilder(imageData, imageDataWidth);
        //Supplement with a pad for borders interpolation
        this.interpolatedHolderWithPad = new ushort[bayerHolderRef.ChannelCount()][,];
        this.yuvHolder = new ushort[bayerHolderRef.ChannelCount()][,];
        var Pad = 5;// borders pad
        var imageBayerHolder = bayerHolderRef;
        var imageWidth = imageBayerHolder.Width();
        var imageHeight = imageBayerHolder.Height();
        // Output/input ratios, below 1 when shrinking; for example, 400 columns to 200 gives 0.5.
        var scaleX = (double)outputWidth / imageWidth;
        var scaleY = (double)outDataHeight / imageHeight;
        var outHeightWithPad = imageHeight + 2 * Pad;
        // Despite its name, this is the padded output height: for example, height 100 to 50 gives
        // 110 * 0.5 = 55, which UnloadPad later trims back to 50.
        var outWidthWithPad = (int)Math.Ceiling(scaleY * outHeightWithPad);
        // Four padded planes are always built and CreateBuffer reads four, so the code needs
        // ChannelCount() to return 4 for every index below to stay in range.
        mosaicHolderWithPad = new ushort[][,] { this.FillPad(imageBayerHolder.Channel0(), Pad), this.FillPad(imageBayerHolder.Channel1(), Pad),
     this.FillPad(imageBayerHolder.Channel2(), Pad), this.FillPad(imageBayerHolder.Channel3(), Pad)};
        for (int i = 0; i < imageBayerHolder.ChannelCount(); i++)
        {
            this.interpolatedHolderWithPad[i] = new ushort[outputWidth, outHeightWithPad];
            this.yuvHolder[i] = new ushort[outputWidth, outWidthWithPad];
        }
        //Calculate the interpolation parameters
        var tableShifts = CalcShiftTable(imageWidth, outputWidth, scaleX);
        this.Interpolation(outputWidth, outHeightWithPad, imageBayerHolder.ChannelCount(), tableShifts, isHorizontal: true);
        // The vertical pass resizes the padded height with the same scaleY, so the mirrored rows
        // are scaled along with the image.
        tableShifts = CalcShiftTable(outHeightWithPad, outWidthWithPad, scaleY);
        this.Interpolation(outputWidth, outWidthWithPad, imageBayerHolder.ChannelCount(), tableShifts, isHorizontal: false);
        return CreateBuffer(outputWidth, outDataHeight);
    }
    /// <summary>
    /// Calculates the kernel weights for every output position.
    /// </summary>
    private WeightColumn[] CalcShiftTable(int inSize, int outSize, double scale)
    {
        var table = new WeightColumn[outSize];
        double center = 0d;
        double weight = 0d;
        int right = 0;
        // When shrinking, the support widens by 1/scale and the kernel is read at distances times
        // scale, so each output covers a wider input span; for example, support 2 at scale 0.5
        // reaches 4 samples each side.
        double support = scale < 1d ? this.filterKernel.GetSupport() / scale : this.filterKernel.GetSupport();
        for (int i = 0; i < outSize; i++)
        {
            table[i].Entries = new List<WeightEntry>();
            table[i].TotalWeight = 0d;
            // Center of output sample i in input coordinates; for example, scale 2 and i = 3 give
            // 1.75, so tap j = 1 is weighed at 1.75 - 1 - 0.5 = 0.25.
            center = (i + 0.5) / scale;
            int left = (int)Math.Floor(center - support);
            right = (int)Math.Ceiling(center + support);
            for (int j = left; j <= right; j++)
            {
                weight = scale < 1d ? (scale * this.filterKernel.GetWeight((center - j - 0.5) * scale)) : this.filterKernel.GetWeight(center - j - 0.5);
                // Taps outside 0..inSize-1 are dropped rather than clamped, which lowers
                // TotalWeight at the edges; a position with no taps gets an empty list and a
                // TotalWeight of 0.
                if (weight != 0d && j >= 0 && j < inSize)
                {
                    var entry = default(WeightEntry);
                    entry.Index = j;
                    entry.Weight = weight;
                    table[i].Entries.Add(entry);
                    table[i].TotalWeight += weight;
                }
            }
        }
        return table;
    }
    /// <summary>
    /// Interpolation discrete signal to a new size.
    /// </summary>
    private void Interpolation(int outRow, int outCol, int bayerCount, WeightColumn[] weightsSums, bool isHorizontal)
    {
        // iI1 walks the resampled axis and indexes weightsSums, while iI2 walks the other axis:
        // width within each padded row in the horizontal pass, padded height within each column in
        // the vertical pass.
        var count = isHorizontal ? outRow : outCol;
        var outerCount = isHorizontal ? outCol : outRow;
        // Runs once per channel index i, and each run writes only plane i; channels above 0 also
        // read plane 0.
        var action = new Action1<int>(delegate (int i)
        {
            for (int iI2 = 0; iI2 < outerCount; iI2++)
            {
                for (int iI1 = 0; iI1 < count; iI1++)
                {
                    double ySum = 0;
                    var iOngoing = false;
                    var weight = weightsSums[iI1];
                    var index = weight.Entries.Count; var indNextPix = 0; var indPixWOngoing = 0;
                    double wSum = 0;
                    double yPixelSum = 0;
                    // Channel 0 is always weighted plainly; for the others, IsOngoing checks
                    // whether the taps mix zero and nonzero channel-0 samples.
                    if (i > 0)
                    {
                        iOngoing = IsOngoing(weight, iI2, isHorizontal);
                    }
                    for (var j = 0; j < index; j++)
                    {
                        WeightEntry wStruct = weight.Entries[j];
                        var a = wStruct.Weight;
                        if (a != 0)
                        {
                            var k = wStruct.Index;
                            if (isHorizontal == true)
                            {
                                ushort iPixel = this.mosaicHolderWithPad[i][k, iI2];
                                ushort iYpixel = this.mosaicHolderWithPad[0][k, iI2];
                                ySum = GetPixels(iOngoing, iYpixel, ySum, iPixel, a, ref wSum, ref yPixelSum, ref indPixWOngoing, ref indNextPix);
                            }
                            else
                            {
                                ushort iPixel = this.interpolatedHolderWithPad[i][iI2, k];
                                ushort iYpixel = this.interpolatedHolderWithPad[0][iI2, k];
                                ySum = GetPixels(iOngoing, iYpixel, ySum, iPixel, a, ref wSum, ref yPixelSum, ref indPixWOngoing, ref indNextPix);
                            }
                        }
                    }
                    if (isHorizontal)
                    {
                        var v_sum = GetWeightSum(iOngoing, wSum, weight);
                        // Divides by the weight actually used, then clamps to 0..65535. For
                        // example, weights 0.25, 0.5, 0.25 with channel-0 values 10, 0, 20 and
                        // channel values 100, 200, 300 keep only the outer taps, giving (25 + 75)
                        // / 0.5 = 200.
                        this.interpolatedHolderWithPad[i][iI1, iI2] = (ushort)Math.Min(Math.Max(ySum / v_sum, 0d), 65535d);
                    }
                    else
                    {
                        // No division by a weight sum happens here; in the mixed case,
                        // GetFinalPixelSum adds each zero tap's weight times the kept-pixel
                        // average before clamping.
                        ySum = GetFinalPixelSum(iOngoing, indNextPix, indPixWOngoing, yPixelSum, weight, iI2, ySum);
                        this.yuvHolder[i][iI2, iI1] = (ushort)Math.Min(Math.Max(ySum, 0d), 65535d);
                    }
                }
            }
        });
        // Runs action for channel indexes 0 through bayerCount - 1.
        ParallelRunner.ParallelForRange(0, bayerCount, action);
    }
    /// <summary>
    /// Packs the four channels into 64-bit pixels.
    /// </summary>
    private unsafe long[] CreateBuffer(int outputWidth, int outDataHeight)
    {
        int j = 0;
        var buffer = new long[outputWidth * outDataHeight];
        // UnloadPad keeps the middle outDataHeight entries of each plane's second axis, dropping
        // the scaled padding.
        var holder = new ushort[][,] { this.UnloadPad(this.yuvHolder[0], outDataHeight), this.UnloadPad(this.yuvHolder[1], outDataHeight),
     this.UnloadPad(this.yuvHolder[2], outDataHeight), this.UnloadPad(this.yuvHolder[3], outDataHeight)};
        var Action = new NativeMemory.LongPairAction(delegate (long* p, long* pal)
        {
            // x walks output rows and y walks output columns, so the buffer fills in row-major
            // order at x * outputWidth + y.
            for (int x = 0; x < outDataHeight; x++)
            {
                for (int y = 0; y < outputWidth; y++)
                {
                    // Channel 0 goes to bits 48-63, channel 1 to 32-47, channel 2 to 16-31 and
                    // channel 3 to 0-15; for example, values 1, 2, 3, 4 pack to
                    // 0x0001000200030004.
                    p[j++] = ((long)holder[1][y, x] << 32) |
                            ((long)holder[2][y, x] << 16) |
                                   holder[3][y, x] |
                            ((long)holder[0][y, x] << 48);
                }
            }
        });
        NativeMemory.LockPixels(buffer, (long[])null, Action);
        return buffer;
    }

    #region aux

    /// <summary>
    /// Copies values into a plane with pad extra entries at each end of the second axis, then fills
    /// those entries by a mirror that repeats the edge sample.
    /// </summary>
    private ushort[,] FillPad(ushort[,] values, int pad)
    {
        int a;
        int rowArr = values.GetLength(0);
        int colArr = values.GetLength(1);
        int col = colArr + 2 * pad;
        ushort[,] newVal;
        newVal = new ushort[rowArr, col];
        for (int k = 0; k < colArr; k++)
        {
            int K2 = k + pad;
            for (int l = 0; l < rowArr; l++)
            {
                newVal[l, K2] = values[l, k];
            }
        }
        // Since ii = 2p + 1, step p copies entry pad + p to pad - p - 1, and entry colArr + pad -
        // 1 - p to colArr + pad + p; with pad 5, entry 4 gets entry 5 and entry 0 gets entry 9.
        var p = 0; int ii = 1;
        while (p < pad)
        {
            var bmk = p + pad;
            var KM = bmk - ii;
            var bpk = p + colArr + pad;
            var KP = bpk - ii;
            for (a = 0; a < rowArr; a++)
            {
                newVal[a, KM] = newVal[a, bmk];
                newVal[a, bpk] = newVal[a, KP];
            }
            p++;
            ii += 2;

        }
        return newVal;
    }
    /// <summary>
    /// Here pad is the count of entries kept along the second axis, taken from the middle; it
    /// throws when the plane is shorter than that count.
    /// </summary>
    private ushort[,] UnloadPad(ushort[,] valuesWithPad, int pad)
    {
        int i, j;
        int rowArrWithPad = valuesWithPad.GetLength(0);
        int colArrWithPad = valuesWithPad.GetLength(1);
        if (colArrWithPad < pad)
        {
            throw new SelneNo.CoreExceptions.ImageException(string.Format(StringTable.GetString(1522892993)));
        }
        var nonPadCol = colArrWithPad - pad;
        // An odd surplus puts the extra entry at the front; for example, 220 trimmed to 200 starts
        // at 10, and 55 trimmed to 50 starts at 3.
        var nonPadBeg = nonPadCol % 2 == 0 ? nonPadCol / 2 : nonPadCol / 2 + 1;
        ushort[,] values = new ushort[rowArrWithPad, pad];
        for (i = 0; i < pad; i++)
        {
            int K1 = i + nonPadBeg;
            for (j = 0; j < rowArrWithPad; j++)
            {
                values[j, i] = valuesWithPad[j, K1];
            }
        }
        return values;
    }

    /// <summary>
    /// In the mixed case, a tap adds to ySum, the weight sum, the plain pixel sum and the kept
    /// count only where channel 0 is nonzero; otherwise it only counts in indNextPix. Outside that
    /// case, every tap adds to ySum.
    /// </summary>
    private double GetPixels(bool iOngoing, ushort iYpixel, double ySum, ushort iPixel, double a, ref double v_sum, ref double yPixelSum, ref int indPixWOngoing, ref int indNextPix)
    {
        if (iOngoing == true)
        {
            if (iYpixel > 0)
            {
                ySum += iPixel * a;
                v_sum = v_sum + a;
                yPixelSum = yPixelSum + iPixel;
                indPixWOngoing = indPixWOngoing + 1;
            }
            else
            {
                indNextPix = indNextPix + 1;
            }
        }
        else
        {
            ySum += iPixel * a;
        }
        return ySum;
    }
    private double GetFinalPixelSum(bool iOngoing, int indNextPix, int indPixWOngoing, double yPixelSum, WeightColumn weight, int idx, double ySum)
    {
        // Runs only when taps were both kept and skipped: each tap whose channel-0 value is zero
        // then contributes the kept-pixel average at its weight. In the earlier example, 100 + 200
        // * 0.5 = 200.
        if (iOngoing && indNextPix > 0 && indPixWOngoing > 0)
        {
            double average = yPixelSum / indPixWOngoing;
            for (int j = 0; j < weight.Entries.Count; j++)
            {
                double valW = weight.Entries[j].Weight;
                int k = weight.Entries[j].Index;
                if (this.interpolatedHolderWithPad[0][idx, k] <= 0)
                {
                    ySum += average * valW;
                }
            }
        }

        return ySum;
    }
    /// <summary>
    /// Uses the weight of the kept taps in the mixed case, and the whole column's TotalWeight
    /// otherwise.
    /// </summary>
    private double GetWeightSum(bool iOngoing, double v_sum, WeightColumn weight)
    {
        return  iOngoing == true ? v_sum : weight.TotalWeight;
    }
    /// <summary>
    /// Returns true as soon as the taps show at least one nonzero and one zero channel-0 sample; it
    /// reads the mosaic planes in the horizontal pass and the horizontally resampled planes in the
    /// vertical one.
    /// </summary>
    private bool IsOngoing(WeightColumn weight, int idx, bool isHorizontal)
    {
        var WList = weight.Entries;
        var isOngoing = false;
        var isNextPixel = false;
        bool isNoPadPixel = false;
        var index = WList.Count;
        for (int j = 0; j < index; j++)
        {
            var i = WList[j].Index;
            ushort pixel;
            if (isHorizontal == true)
            {
                pixel = this.mosaicHolderWithPad[0][i, idx];
            }
            else
            {
                pixel = this.interpolatedHolderWithPad[0][idx, i];
            }
            if (pixel > 0)
            {
                isNoPadPixel = true;
            }
            else
            {
                isNextPixel = true;
            }
            if (isNoPadPixel == true && isNextPixel == true)
            {
                isOngoing = true;
                break;
            }
        }
        return isOngoing;
    }

    #endregion

    #endregion
}
