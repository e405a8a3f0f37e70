/*
 * Raw-image color processing, a small token scanner, a growable bit set and two plain value
 * holders. DngRawProcessor reads and rewrites state on the RawData decode state (curve table,
 * offsets, matrices, depth, width) and the image buffers. ApplyCalibrationProfile may call
 * ComputeCameraMatrix, which calls InvertMatrix. NormalizeWhiteBalance can first estimate
 * multipliers through ComputeAutoWhiteBalance and then scales every pixel through
 * ApplyWhiteBalance. JsonNumberScanner classifies signs, digit runs, N, ODD and EVEN for its
 * TextScanner base, and GrammarSymbol keeps set members as bits in 64-bit words that grow on
 * demand.
 */
using System;
using System.Collections;

/// <summary>
/// Static helpers that share their working state through the decode state of the RawData passed in,
/// so the order of calls matters: black levels and depth set by ApplyCalibrationProfile are read
/// later by NormalizeWhiteBalance.
/// </summary>
internal sealed class DngRawProcessor
{
    /// <summary>
    /// Builds the 3x3 product AᵀA of the pointCount-by-3 input, inverts it by Gauss-Jordan
    /// elimination, and writes A times that inverse into output, so output has the same
    /// pointCount-by-3 shape as input. The context, rawData and options parameters are not read.
    /// </summary>
    internal static void InvertMatrix(ref double[,] input, ref double[,] output, int pointCount, ref LoaderContext context, ref SelneNo.FileFormats.Dng.Decoder.RawData rawData, ref DngDecoderOptions options)
    {
        // Augmented matrix: columns 0-2 hold AᵀA and columns 3-5 start as the identity, which
        // becomes the inverse after elimination.
        var m = new double[3, 6];
        int k, j;
        for (k = 0; k < 3; k++)
        {
            for (j = 0; j < 6; j++)
            {
                // Sets 1 only where j equals k+3, giving the identity block on the right half.
                m[k, j] = j == k + 3 ? 1 : 0;
            }
            for (j = 0; j < 3; j++)
            {
                for (int i2 = 0; i2 < pointCount; i2++)
                {
                    // Entry (k, j) of AᵀA sums the products of input columns k and j over every
                    // point.
                    m[k, j] += input[i2, k] * input[i2, j];
                }
            }
        }
        // Elimination uses each diagonal entry as pivot in order, with no row swaps, so AᵀA must
        // be invertible with nonzero pivots along the way.
        for (k = 0; k < 3; k++)
        {
            // The pivot is read before the row is divided, because dividing changes m[k, k] to 1.
            double pivot = m[k, k];
            for (j = 0; j < 6; j++)
            {
                m[k, j] /= pivot;
            }
            // Clears column k from the other two rows; after all three passes the left half is the
            // identity.
            for (int i2 = 0; i2 < 3; i2++)
            {
                if (i2 == k)
                {
                    continue;
                }
                double mul = m[i2, k];
                for (j = 0; j < 6; j++)
                {
                    m[i2, j] -= m[k, j] * mul;
                }
            }
        }
        // Multiplies each input row by the inverse held in columns 3-5. The inverse of AᵀA is
        // symmetric, so reading it as m[j, i2+3] gives the same result as the transposed order.
        for (k = 0; k < pointCount; k++)
        {
            for (j = 0; j < 3; j++)
            {
                output[k, j] = 0;
                for (int i2 = 0; i2 < 3; i2++)
                {
                    output[k, j] += m[j, i2 + 3] * input[k, i2];
                }
            }
        }
    }

    /// <summary>
    /// Multiplies each color row of source by CameraData.PelviliaRgb, normalizes each resulting row
    /// to sum to 1, inverts it through InvertMatrix, and stores the transpose in result as a
    /// 3-by-ColorsCount matrix. It also writes one offset per color. ColorsCount must be at most 4
    /// to fit the 4x3 work arrays.
    /// </summary>
    internal static void ComputeCameraMatrix(ref float[,] result, ref double[,] source, ref LoaderContext context, ref SelneNo.FileFormats.Dng.Decoder.RawData rawData, ref DngDecoderOptions options)
    {
        var cam_pelvilia = new double[4, 3];
        int i, j;
        double num;
        var inverse = new double[4, 3];
        // Row j of cam_pelvilia is row j of source times the 3x3 PelviliaRgb table.
        for (j = 0; j < (int)rawData.ImageDataParameters.ColorsCount; j++)
        {
            for (i = 0; i < 3; i++)
            {
                cam_pelvilia[j, i] = 0;
                for (int k = 0; k < 3; k++)
                {
                    cam_pelvilia[j, i] += source[j, k] * CameraData.PelviliaRgb[k, i];
                }
            }
        }
        // The row sum decides both the normalization and the offset stored for that color.
        for (j = 0; j < (int)rawData.ImageDataParameters.ColorsCount; j++)
        {
            num = 0;
            for (i = 0; i < 3; i++)
            {
                num += cam_pelvilia[j, i];
            }

            // The threshold avoids dividing by a zero or near-zero sum. For example, a row summing
            // to 2.0 is halved and its offset becomes 0.5.
            if (num > 0.00001)
            {
                for (i = 0; i < 3; i++)
                {
                    cam_pelvilia[j, i] /= num;
                }
                // The offset receives the reciprocal of the row sum, so a row whose sum is larger
                // gets a smaller multiplier.
                rawData.GetDecodeState().GetOffsets()[j] = (float)(1.0 / num);
            }
            else
            {
                // A row whose sum is zero, negative or tiny is zeroed, and its offset falls back
                // to 1.
                for (i = 0; i < 3; i++)
                {
                    cam_pelvilia[j, i] = 0;
                }
                rawData.GetDecodeState().GetOffsets()[j] = 1.0f;
            }
        }

        // InvertMatrix receives ColorsCount as its point count, so only the filled rows take part.
        InvertMatrix(ref cam_pelvilia, ref inverse, rawData.ImageDataParameters.ColorsCount, ref context, ref rawData, ref options);
        for (j = 0; j < 3; j++)
        {
            for (i = 0; i < (int)rawData.ImageDataParameters.ColorsCount; i++)
            {
                // The transpose turns the ColorsCount-by-3 inverse into result's 3-by-ColorsCount
                // layout.
                result[j, i] = (float)inverse[i, j];
            }
        }
    }

    /// <summary>
    /// Looks up a profile by make and model and, for each match, can override the black level, the
    /// maximum and the camera matrix on the decode state. When internalOnly is 0 and a matrix is
    /// applied, it also derives Matrix3x4Alt through ComputeCameraMatrix.
    /// </summary>
    internal static void ApplyCalibrationProfile(string make, string model, int internalOnly, ref LoaderContext context, ref SelneNo.FileFormats.Dng.Decoder.RawData rawData, ref DngDecoderOptions options)
    {
        int i, j, k;
        uint l;
        int dblack;
        string make_model;
        float[,] romm_cam;
        var cam_pelvilia = new double[4, 3];
        // Only 1 to 4 colors are handled, which matches the 4-row work arrays used here and in
        // ComputeCameraMatrix.
        if (rawData.ImageDataParameters.ColorsCount > 4 ||
            rawData.ImageDataParameters.ColorsCount < 1)
        {
            return;
        }
        // Average of the four per-channel curve table entries. The sum is cast to int before
        // dividing, so the remainder is dropped; for example, 10, 11, 11, 11 gives 43 / 4 = 10.
        dblack = (int)(rawData.GetDecodeState().GetCurveTable()[0] + rawData.GetDecodeState().GetCurveTable()[1] + rawData.GetDecodeState().GetCurveTable()[2] + rawData.GetDecodeState().GetCurveTable()[3]) / 4;
        int cblackAvg = 0;
        // Entries 4 and 5 give the dimensions of a pattern block stored from entry 6 on. The block
        // is averaged only when both dimensions are nonzero.
        if (rawData.GetDecodeState().GetCurveTable()[4] *
            rawData.GetDecodeState().GetCurveTable()[5] > 0)
        {
            for (l = 0; l < 4096 && l < rawData.GetDecodeState().GetCurveTable()[4] *
                rawData.GetDecodeState().GetCurveTable()[5]; l++)
            {
                cblackAvg += (int)rawData.GetDecodeState().GetCurveTable()[6 + (int)l];
            }
            cblackAvg = cblackAvg / (int)(rawData.GetDecodeState().GetCurveTable()[4] *
                rawData.GetDecodeState().GetCurveTable()[5]);
        }
        dblack = dblack + (int)rawData.GetDecodeState().GetWidth() + cblackAvg;
        // The joined key is compared case-insensitively with each profile name.
        make_model = make + StringTable.GetString(1522931482) +
                     model;
        // The loop does not stop at the first match, so every profile whose name matches is
        // applied in array order, and later ones overwrite earlier ones.
        for (j = 0; j < CameraData.Profiles.Length; j++)
        {
            if (make_model.ToLower().Equals(CameraData.Profiles[j].GetName().ToLower()))
            {
                // A positive profile black level always replaces the current level and zeroes the
                // whole curve table, including the pattern dimensions, so the pattern branches
                // later see no pattern.
                if (CameraData.Profiles[j].GetBlackLevel() > 0)
                {
                    rawData.GetDecodeState().SetWidth((uint)CameraData.Profiles[j].GetBlackLevel());
                    for (i = 0; i < rawData.GetDecodeState().GetCurveTable().Length; i++)
                    {
                        rawData.GetDecodeState().GetCurveTable()[i] = 0;
                    }
                }
                else if (CameraData.Profiles[j].GetBlackLevel() < 0 && dblack == 0)
                {
                    rawData.GetDecodeState().SetWidth((uint)(-CameraData.Profiles[j].GetBlackLevel()));
                    for (k = 0; k < rawData.GetDecodeState().GetCurveTable().Length; k++)
                    {
                        rawData.GetDecodeState().GetCurveTable()[k] = 0;
                    }
                }
                // A positive maximum replaces the depth, which NormalizeWhiteBalance later reduces
                // by the black level.
                if (CameraData.Profiles[j].GetMaximum() > 0)
                {
                    rawData.GetDecodeState().SetDepth((uint)CameraData.Profiles[j].GetMaximum());
                }
                // A zero first matrix value means the profile carries no matrix, so the existing
                // matrix is kept.
                if (CameraData.Profiles[j].GetMatrix()[0] > 0)
                {
                    // Raw color is set to 0 whenever a profile matrix is applied.
                    context.GetInfo().SetRawColor(0);
                    for (i = 0; i < 12; i++)
                    {
                        // The 12 profile values fill the 4x3 matrix row by row and are scaled by
                        // 1/10000. For example, i = 5 goes to row 1, column 2, and a stored 6847
                        // becomes 0.6847.
                        rawData.GetDecodeState().GetMatrix4x3()[i / 3, i % 3] = CameraData.Profiles[j].GetMatrix()[i] /
                                                                     10000.0f;
                    }
                    // With internalOnly nonzero, only the 4x3 matrix is updated and the derived
                    // matrix is left as it was.
                    if (internalOnly == 0)
                    {
                        romm_cam = rawData.GetDecodeState().GetMatrix3x4Alt();
                        ComputeCameraMatrix(ref romm_cam, ref cam_pelvilia, ref context, ref rawData, ref options);
                        rawData.GetDecodeState().SetMatrix3x4Alt(romm_cam);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes the 3x3 product of a fixed constant matrix and the given matrix into the first three
    /// columns of Matrix3x4, then sets the version to 1. The rawData parameter must already hold a
    /// decode state; matrix must be at least 3x3.
    /// </summary>
    internal static void ApplyColorTransform(ref float[,] matrix, ref SelneNo.FileFormats.Dng.Decoder.RawData rawData)
    {
        // Constant coefficients; each output row i is this row times the columns of matrix.
        var inverse = new[,] {
            {2.034193f, -0.72742f, -0.306766f},
            {-0.228811f, 1.231729f, -0.002922f},
            {-0.008565f, -0.153273f, 1.161839f}
        };
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                rawData.GetDecodeState().GetMatrix3x4()[i, j] = 0;
                for (int k = 0; k < 3; k++)
                {
                    rawData.GetDecodeState().GetMatrix3x4()[i, j] += inverse[i, k] * matrix[k, j];
                }
            }
        }
        // The version is set after the product is complete.
        rawData.GetDecodeState().SetVersion(1);
    }

    /// <summary>
    /// Turns the per-channel offsets into final scale factors and applies them to the image. When
    /// estimate is true, the offsets are first recomputed from the image by
    /// ComputeAutoWhiteBalance. The depth is reduced by the black level before scaling, so the call
    /// changes depth permanently.
    /// </summary>
    internal static void NormalizeWhiteBalance(ref LoaderContext context, ref SelneNo.FileFormats.Dng.Decoder.RawData rawData, ref DngDecoderOptions options, bool estimate)
    {
        uint j = 0;
        var scaleMul = new float[4];
        // The estimate overwrites offsets before the defaults below are applied.
        if (estimate)
        {
            ComputeAutoWhiteBalance(context, rawData, ref j);
        }
        // A zero multiplier for channel 1 is defaulted to 1.
        if (rawData.GetDecodeState().GetOffsets()[1] == 0)
        {
            rawData.GetDecodeState().GetOffsets()[1] = 1;
        }
        // With fewer than 4 colors, channel 3 copies channel 1's multiplier; otherwise a missing
        // one becomes 1.
        if (rawData.GetDecodeState().GetOffsets()[3] == 0)
        {
            rawData.GetDecodeState().GetOffsets()[3] = rawData.ImageDataParameters.ColorsCount < 4 ? rawData.GetDecodeState().GetOffsets()[1] : 1;
        }
        DecodeState state = rawData.GetDecodeState();
        state.SetDepth(state.GetDepth() - rawData.GetDecodeState().GetWidth());
        double min = float.PositiveInfinity, max = 0;

        // Scans all four offsets for their smallest and largest values.
        for (j = 0; j < 4; j++)
        {
            if (min > rawData.GetDecodeState().GetOffsets()[j])
            {
                min = rawData.GetDecodeState().GetOffsets()[j];
            }
            if (max < rawData.GetDecodeState().GetOffsets()[j])
            {
                max = rawData.GetDecodeState().GetOffsets()[j];
            }
        }

        // max is overwritten with the minimum, so each multiplier is divided by the smallest one,
        // and that channel ends up at exactly 1.
        max = min;
        for (j = 0; j < 4; j++)
        {
            rawData.GetDecodeState().GetOffsets()[j] /= (float)max;
            // The scale maps the usable range onto 0-65535. For example, a normalized offset of 2
            // with a depth of 4095 gives 2 * 65535 / 4095 ≈ 32.007.
            scaleMul[j] = rawData.GetDecodeState().GetOffsets()[j] * 65535.0f /
                          rawData.GetDecodeState().GetDepth();
        }

        // Runs only for Filters values above 1000 and when both pattern dimensions are 1 or 2,
        // because (v + 1) / 2 equals 1 only for those values.
        if (rawData.ImageDataParameters.Filters > 1000 &&
            ((rawData.GetDecodeState().GetCurveTable()[4] + 1) / 2) == 1 &&
            ((rawData.GetDecodeState().GetCurveTable()[5] + 1) / 2) == 1)
        {
            for (j = 0; j < 4; j++)
            {
                // Adds each pattern entry to the per-color black of the color at that position.
                // With a 2x2 block, j = 3 (row 1, column 1) reads entry 6 + 1*2 + 1 = 9.
                rawData.GetDecodeState().GetCurveTable()[ReaderHelper.FilterColor((int)j / 2, (int)j % 2, rawData)] +=
                    rawData.GetDecodeState().GetCurveTable()[6 +
                                               (int)(((j / 2) % rawData.GetDecodeState().GetCurveTable()[4]) *
                                                   rawData.GetDecodeState().GetCurveTable()[5]) +
                                               (int)(((j & 1) % rawData.GetDecodeState().GetCurveTable()[5]))];
            }
        }
        // Scaling runs last, using the black levels folded in above.
        ApplyWhiteBalance(scaleMul, context, rawData);
    }

    /// <summary>
    /// Estimates per-channel multipliers as the reciprocal of the mean black-subtracted value,
    /// written into offsets. The ref color parameter receives the last color examined. bad1 and
    /// bad3 are fixed here, so the first branch depends only on weights[0].
    /// </summary>
    private static void ComputeAutoWhiteBalance(LoaderContext context, SelneNo.FileFormats.Dng.Decoder.RawData rawData, ref uint color)
    {
        uint[] sum;
        uint val;
        int i, row, col, x, y, d;
        int m;
        double[] d_sum;
        bool bad1 = false, bad3 = true;
        // The block scan runs when weights[0] is at or below 1e-5; any value below -0.5 also meets
        // that test.
        if (bad1 || (bad3 && (
                            rawData.GetDecodeState().GetWeights()[0] < -0.5 ||
                            rawData.GetDecodeState().GetWeights()[0] <= 0.00001f)))
        {
            d_sum = new double[8];
            int height = rawData.GetSizes().GetRawHeight();
            int width = rawData.GetSizes().GetRawWidth();
            // The raw image is walked in 8x8 blocks; edge blocks are cut off at the height and
            // width.
            for (row = 0; row < height; row += 8)
            {
                for (col = 0; col < width; col += 8)
                {
                    sum = new uint[8];
                    bool noData = false;
                    // The noData flag stops the whole block as soon as one saturated value is
                    // seen, so that block adds nothing to the totals.
                    for (y = row; y < row + 8 && y < height && !noData; y++)
                    {
                        for (x = col; x < col + 8 && x < width && !noData; x++)
                        {
                            for (d = 0; d < 4; d++)
                            {
                                // With a color filter, each pixel gives one sample of its filter
                                // color; without one, all four channels are read.
                                if (rawData.ImageDataParameters.Filters > 0)
                                {
                                    // The filtered path reads through GetMaskedPixel, which uses
                                    // the shrunk layout, while the unfiltered path indexes the
                                    // image by raw width.
                                    color = GetFilterColor(rawData, y, x);
                                    val = GetMaskedPixel(rawData, context, y, x);
                                }
                                else
                                {
                                    // Unfiltered data uses the loop index d directly as the
                                    // channel.
                                    color = (uint)d;
                                    val = rawData.GetImage()[
                                        y * rawData.GetSizes().GetRawWidth() + x, (int)color];
                                }

                                // Skip saturated pixel
                                if (val > (int)(
                                    rawData.GetDecodeState().GetDepth() - 25))
                                {
                                    noData = true;
                                    break;
                                }
                                // Subtracts the per-color black and clamps at zero, so values
                                // below black count as 0 but still add to the count.
                                val = val > rawData.GetDecodeState().GetCurveTable()[color]
                                    ? val - rawData.GetDecodeState().GetCurveTable()[color]
                                    : 0;

                                // Entries 0-3 hold the value totals and entries 4-7 the sample
                                // counts for each color.
                                sum[color] += val;
                                sum[color + 4]++;

                                // With filters, only the first pass of the d loop runs, so each
                                // pixel is counted once.
                                if (rawData.ImageDataParameters.Filters > 0)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    // Only blocks with no saturated value are added to the running totals.
                    if (!noData)
                    {
                        for (i = 0; i < 8; i++)
                        {
                            d_sum[i] += sum[i];
                        }
                    }
                }
            }

            // Channels with a zero total keep their previous offsets.
            for (i = 0; i < 4; i++)
            {
                if (d_sum[i] > 0.0)
                {
                    // The count divided by the total is the reciprocal of the mean. For example,
                    // 64 samples totaling 6400 give 0.01.
                    rawData.GetDecodeState().GetOffsets()[i] = (float)(d_sum[i + 4] / d_sum[i]);
                }
            }
        }
        // When weights[0] is positive, multipliers come from the 8x8 matrix on the decode state
        // instead of the image.
        if (bad3 && rawData.GetDecodeState().GetWeights()[0] > 0.00001f)
        {
            sum = new uint[8];
            for (row = 0; row < 8; row++)
            {
                for (col = 0; col < 8; col++)
                {
                    // Each cell's color comes from the packed Bayer pattern, so the 8x8 matrix is
                    // read as a CFA tile.
                    color = GetBayerColor(rawData, row, col);
                    val = rawData.GetDecodeState().GetMatrix8x8()[row, col];
                    if (val > rawData.GetDecodeState().GetCurveTable()[color])
                    {
                        sum[color] += val - rawData.GetDecodeState().GetCurveTable()[color];
                    }

                    sum[color + 4]++;
                }
            }
            // A positive Quality forces all four offsets to 1, whatever the sums are.
            if (rawData.GetDecodeState().Quality > 0)
            {
                rawData.GetDecodeState().GetOffsets()[2] =
                    rawData.GetDecodeState().GetOffsets()[1] =
                        rawData.GetDecodeState().GetOffsets()[0] = rawData.GetDecodeState().GetOffsets()[3] = 1.0f;
            }
            else if (sum[0] > 0 && sum[1] > 0 && sum[2] > 0 && sum[3] > 0)
            {
                // Used only when all four colors had a positive black-subtracted total.
                for (m = 0; m < 4; m++)
                {
                    rawData.GetDecodeState().GetOffsets()[m] = sum[m + 4] /
                                                    (float)
                                                    sum[m];
                }
            }
            else if (rawData.GetDecodeState().GetWeights()[0] > 0.00001f &&
                     rawData.GetDecodeState().GetWeights()[2] > 0.00001f)
            {
                // As a fallback, weights are copied into offsets element by element. Weights must
                // be at least as long as offsets.
                for (m = 0; m < rawData.GetDecodeState().GetOffsets().Length; m++)
                {
                    rawData.GetDecodeState().GetOffsets()[m] = rawData.GetDecodeState().GetWeights()[m];
                }
            }
        }
        if (rawData.GetDecodeState().Quality > 0 && !bad3 && !bad1 &&
            rawData.GetDecodeState().GetWeights()[0] > 0.00001f &&
            rawData.GetDecodeState().GetWeights()[1] > 0.00001f &&
            rawData.GetDecodeState().GetWeights()[2] > 0.00001f)
        {
            color = 0;
            while (color < 3)
            {
                rawData.GetDecodeState().GetOffsets()[color] /= rawData.GetDecodeState().GetWeights()[color];
                color = color + 1;
            }
        }
    }

    /// <summary>
    /// Reads the sample of a pixel's filter color from the shrunk image. For example, with a shrink
    /// of 1, row 5 and column 7 map to pixel (5 &gt;&gt; 1) * shrunkWidth + (7 &gt;&gt; 1) = 2 *
    /// shrunkWidth + 3.
    /// </summary>
    private static uint GetMaskedPixel(SelneNo.FileFormats.Dng.Decoder.RawData rawData, LoaderContext context, int row, int col)
    {
        int index = ((row >> context.GetInfo().GetShrink()) *
                     rawData.GetSizes().GetShrunkWidth()) +
                    (col >> context.GetInfo().GetShrink());
        uint x = GetFilterColor(rawData, row, col);
        return rawData.GetImage()[index, (int)x];
    }

    /// <summary>
    /// Returns the color index 0-3 of a sensor position. Filters value 1 uses the fixed 16x16
    /// table, 9 uses the 6x6 TranslationCfaDng grid, and any other value uses the packed Bayer
    /// pattern.
    /// </summary>
    private static uint GetFilterColor(SelneNo.FileFormats.Dng.Decoder.RawData rawData, int row, int col)
    {
        uint[,] filters = {
            {2, 1, 1, 3, 2, 3, 2, 0, 3, 2, 3, 0, 1, 2, 1, 0},
            {0, 3, 0, 2, 0, 1, 3, 1, 0, 1, 1, 2, 0, 3, 3, 2},
            {2, 3, 3, 2, 3, 1, 1, 3, 3, 1, 2, 1, 2, 0, 0, 3},
            {0, 1, 0, 1, 0, 2, 0, 2, 2, 0, 3, 0, 1, 3, 2, 1},
            {3, 1, 1, 2, 0, 1, 0, 2, 1, 3, 1, 3, 0, 1, 3, 0},
            {2, 0, 0, 3, 3, 2, 3, 1, 2, 0, 2, 0, 3, 2, 2, 1},
            {2, 3, 3, 1, 2, 1, 2, 1, 2, 1, 1, 2, 3, 0, 0, 1},
            {1, 0, 0, 2, 3, 0, 0, 3, 0, 3, 0, 3, 2, 1, 2, 3},
            {2, 3, 3, 1, 1, 2, 1, 0, 3, 2, 3, 0, 2, 3, 1, 3},
            {1, 0, 2, 0, 3, 0, 3, 2, 0, 1, 1, 2, 0, 1, 0, 2},
            {0, 1, 1, 3, 3, 2, 2, 1, 1, 3, 3, 0, 2, 1, 3, 2},
            {2, 3, 2, 0, 0, 1, 3, 0, 2, 0, 1, 2, 3, 0, 1, 0},
            {1, 3, 1, 2, 3, 2, 3, 2, 0, 2, 0, 1, 1, 0, 3, 0},
            {0, 2, 0, 3, 1, 0, 0, 1, 1, 3, 3, 2, 3, 2, 2, 1},
            {2, 1, 3, 2, 3, 1, 2, 1, 0, 3, 0, 2, 0, 2, 0, 2},
            {0, 3, 1, 0, 0, 2, 0, 3, 2, 1, 3, 1, 1, 3, 1, 3}
        };
        // The margins are added before wrapping, so the table is indexed in full-sensor
        // coordinates; & 15 wraps both indices into 0-15.
        if (rawData.ImageDataParameters.Filters == 1)
        {
            int rowIndex = (row + rawData.GetSizes().GetTopMargin()) & 15;
            int columnIndex = (col + rawData.GetSizes().GetLeftMargin()) & 15;
            return filters[rowIndex, columnIndex];
        }
        else if (rawData.ImageDataParameters.Filters == 9)
        {
            // Adding 6 before % 6 keeps the index non-negative for rows or columns down to -6.
            return rawData.ImageDataParameters.TranslationCfaDng[(row + 6) % 6][(col + 6) % 6];
        }
        else
        {
            // Every other Filters value is treated as a packed 2-bit-per-cell pattern.
            return GetBayerColor(rawData, row, col);
        }
    }

    /// <summary>
    /// Filters packs 16 cells (8 rows by 2 columns) at 2 bits each. The row chooses one of 8 row
    /// pairs and the column parity chooses the cell.
    /// </summary>
    private static uint GetBayerColor(SelneNo.FileFormats.Dng.Decoder.RawData rawData, int row, int col)
    {
        // (row << 1 & 14) | (col & 1) gives the cell 0-15, and a further << 1 gives its bit
        // offset. For example, row 3 and column 1 give cell 7 and bits 14-15.
        return ((rawData.ImageDataParameters.Filters >>
                ((((row << 1 & 14) | (col & 1)) << 1)))) & 3;
    }

    /// <summary>
    /// Subtracts black levels and multiplies by scale in place over the shrunk image, which is read
    /// as pixel-major with 4 channels per pixel. The pattern branch is chosen first, then the
    /// per-channel branch, then plain scaling.
    /// </summary>
    internal static void ApplyWhiteBalance(float[] scale, LoaderContext context, SelneNo.FileFormats.Dng.Decoder.RawData rawData)
    {
        uint[] cblack;
        uint val;
        int sum, pixel;
        // Number of samples: shrunk height times shrunk width times 4 channels.
        uint bsize = (uint)rawData.GetSizes().GetShrunkHeight() * (uint)rawData.GetSizes().GetShrunkWidth() * 4;
        cblack = rawData.GetDecodeState().GetCurveTable();
        ushort[,] image = rawData.GetImage();
        float max;
        int stride = rawData.GetSizes().GetShrunkWidth();
        // Used when a pattern block is present; pattern black is then subtracted in addition to
        // per-channel black.
        if (cblack[4] > 0 && cblack[5] > 0)
        {
            for (val = 0; val < bsize; val++)
            {
                // val / 4 is the pixel index and val & 3 the channel.
                uint row = val / 4, col = val & 3;
                ushort r = image[row, col];
                sum = r;
                if (r != 0)
                {
                    // The pattern entry is chosen by the pixel's row (pixel / stride) modulo the
                    // pattern height and its column (pixel % stride) modulo the pattern width.
                    sum -= (int)cblack[6 + ((val / 4) / stride % cblack[4]) * cblack[5] + (((val / 4) % stride) % cblack[5])];
                    sum -= (int)cblack[val & 3];
                    // The scale is truncated to an integer before multiplying. For example, 32.007
                    // acts as 32, so fractional gains below 1 become 0.
                    sum *= (int)scale[val & 3];
                    image[row, col] = (ushort)ReaderHelper.Clip(sum);
                }
            }
        }
        else if (cblack[0] > 0 || cblack[1] > 0 || cblack[2] > 0 || cblack[3] > 0)
        {
            // Only per-channel black is subtracted here; zero samples are left unchanged, as in
            // the pattern branch.
            for (val = 0; val < bsize; val++)
            {
                uint row = val / 4, col = val & 3;
                pixel = image[row, col];
                if (pixel != 0)
                {
                    pixel -= (int)cblack[val & 3];
                    pixel *= (int)scale[val & 3];
                    image[row, col] = (ushort)ReaderHelper.Clip(pixel);
                }
            }
        }
        else
        {
            // With no black level, the multiply stays in floating point and is truncated only when
            // passed to Clip.
            for (val = 0; val < bsize; val++)
            {
                uint row = val / 4, col = val & 3;
                max = image[row, col];
                max *= scale[val & 3];
                image[row, col] = (ushort)ReaderHelper.Clip((int)max);
            }
        }
    }

    /// <summary>
    /// Writes one decoded pixel at (y, x) from values starting at position, mapping each sample
    /// through the lookup table, and advances position by the block's sample count. Positions
    /// outside the height and width are skipped, but position still advances so the stream stays
    /// aligned.
    /// </summary>
    internal static void StorePixel(int y, int x, ref ushort[] values, ref int position, ref LoaderContext context, ref SelneNo.FileFormats.Dng.Decoder.RawData rawData, ref DngDecoderOptions options)
    {
        int i;

        if (rawData.ImageDataParameters.RawCount == 2)
        {
            position = position + 1;
        }
        // A float image takes a single value per pixel, indexed by Width.
        if (rawData.GetRawBuffers().GetFloatImage() != null)
        {
            if (y < rawData.GetSizes().GetHeight() &&
                x < rawData.GetSizes().GetWidth())
            {
                rawData.GetRawBuffers().GetFloatImage()[
                    y * rawData.GetSizes().GetWidth() +
                    x] =
                    rawData.GetDecodeState().GetLookupTable()[values[position]];
            }
            // Advances past all samples of the pixel even though only the first was stored.
            position = position + (int)context.GetBlock().GetSamples();
        }
        else
        {
            // The integer image is indexed by RawWidth, unlike the float path.
            if (y < rawData.GetSizes().GetHeight() &&
                x < rawData.GetSizes().GetWidth())
            {
                for (i = 0; i < context.GetBlock().GetSamples(); i++)
                {
                    // Sample i of the pixel goes to channel i.
                    rawData.GetImage()[y * rawData.GetSizes().GetRawWidth() + x, i] =
                        rawData.GetDecodeState().GetLookupTable()[values[position + i]];
                }
            }
            // The advance is the same whether or not the pixel was inside bounds.
            position = position + (int)context.GetBlock().GetSamples();
        }
        if (rawData.ImageDataParameters.RawCount == 2)
        {
            position = position - 1;
        }
    }

    /// <summary>
    /// Stores one full row of Width pixels from values, starting at index 0, mapped through the
    /// lookup table into the float image or the channel image. The RawCount-2 shift and the
    /// per-pixel advance by Samples match StorePixel.
    /// </summary>
    internal static void StoreRow(int y, ushort[] values, LoaderContext context, SelneNo.FileFormats.Dng.Decoder.RawData rawData, DngDecoderOptions options)
    {
        // sk is the first linear index of row y; both buffers are indexed by Width here.
        int sk = y * rawData.GetSizes().GetWidth();
        int end = sk + rawData.GetSizes().GetWidth();
        bool isFloat = rawData.GetRawBuffers().GetFloatImage() != null;
        int k;
        int i;
        k = 0;
        for (i = sk; i < end; i++)
        {
            if (rawData.ImageDataParameters.RawCount == 2)
            {
                k++;
            }
            if (isFloat)
            {
                // Only the first sample of each pixel is kept in the float image.
                rawData.GetRawBuffers().GetFloatImage()[i] =
                    rawData.GetDecodeState().GetLookupTable()[values[k]];
                k += (int)context.GetBlock().GetSamples();
            }
            else
            {
                // Copies every sample of the pixel into its channels.
                for (int ii = 0; ii < context.GetBlock().GetSamples(); ii++)
                {
                    rawData.GetImage()[i, ii] =
                        rawData.GetDecodeState().GetLookupTable()[values[k + ii]];
                }
                k += (int)context.GetBlock().GetSamples();
            }
            if (rawData.ImageDataParameters.RawCount == 2)
            {
                k--;
            }
        }
    }

    /// <summary>
    /// Converts each of the RawHeight * RawWidth pixels' first three channels into three
    /// opponent-style components in result. result must have at least that many rows and 3 columns.
    /// </summary>
    internal static void ComputeOpponentChannels(ref double[,] result, ref LoaderContext context, ref SelneNo.FileFormats.Dng.Decoder.RawData rawData, ref DngDecoderOptions options)
    {
        int o = rawData.GetSizes().GetRawHeight() *
                rawData.GetSizes().GetRawWidth();
        for (int i = 0; i < o; i++)
        {
            // Sum of the three channels. For example, (10, 4, 7) gives 21.
            result[i, 0] = rawData.GetImage()[i, 0] +
                      rawData.GetImage()[i, 1] +
                      rawData.GetImage()[i, 2];
            // √3 times the difference of channels 0 and 1; (10, 4, 7) gives about 10.39.
            result[i, 1] = 1.732050808 *
                            (rawData.GetImage()[i, 0] -
                               rawData.GetImage()[i, 1]);
            // Twice channel 2 minus the other two; (10, 4, 7) gives 0.
            result[i, 2] = 2 * rawData.GetImage()[i, 2] -
                            rawData.GetImage()[i, 0] -
                           rawData.GetImage()[i, 1];
        }
    }
}

/// <summary>
/// Classifies the current input into a token kind for TextScanner, and GetLookahead reports a
/// length for each kind.
/// </summary>
internal sealed class JsonNumberScanner : TextScanner
{
    /// <summary>
    /// The true flag is passed to the base constructor as given.
    /// </summary>
    public JsonNumberScanner(string text)
        : base(text, true)
    {
    }

    /// <summary>
    /// Sets kind from the current character: -1 at end of input, 1 for '+', 2 for '-', 3 for a
    /// digit run, 4 for 'N', 5 for a complete "ODD", 6 for a complete "EVEN", and 0 for anything
    /// else. Letters match in either case.
    /// </summary>
    protected override void ScanToken()
    {
        int first, second, third;
        switch (Current)
        {
            // -1 is the end-of-input value of Current.
            case -1:
                kind = -1;
                break;
            // A space is consumed and scanning starts again on the next character, so runs of
            // spaces are skipped by recursion.
            case 0x20:
                ReadChar();
                ScanToken();
                break;
            // '+' sets kind 1 and consumes the character.
            case 0x2b:
                kind = 1;
                ReadChar();
                break;
            // '-' sets kind 2 and consumes the character.
            case 0x2d:
                kind = 2;
                ReadChar();
                break;
            // Any digit starts a run that SkipDigits consumes.
            case 0x30:
            case 0x31:
            case 0x32:
            case 0x33:
            case 0x34:
            case 0x35:
            case 0x36:
            case 0x37:
            case 0x38:
            case 0x39:
                SkipDigits();
                break;
            // 'E' or 'e' is checked for the rest of "EVEN" through the values returned by
            // ReadChar.
            case 0x45:
            case 0x65:
                first = ReadChar();
                // The next three characters must be 'V', 'E', 'N', in either case.
                if (first == 0x56 || first == 0x76)
                {
                    second = ReadChar();
                    if (second == 0x45 || second == 0x65)
                    {
                        third = ReadChar();
                        if (third == 0x4e || third == 0x6e)
                        {
                            ReadChar();
                            // kind becomes 6 only if input ends right after "EVEN"; otherwise this
                            // call leaves kind unchanged.
                            if (Current == -1)
                            {
                                kind = 6;
                            }
                            break;
                        }
                    }
                }
                // Reached when the letters after 'E' do not spell "EVEN".
                kind = 0;
                break;
            // A lone 'N' or 'n' is one token of kind 4.
            case 0x4e:
            case 0x6e:
                kind = 4;
                ReadChar();
                break;
            // 'O' or 'o' followed by "DD", in either case, forms "ODD".
            case 0x4f:
            case 0x6f:
                first = ReadChar();
                if (first == 0x44 || first == 0x64)
                {
                    second = ReadChar();
                    if (second == 0x44 || second == 0x64)
                    {
                        ReadChar();
                        // As with "EVEN", kind becomes 5 only at end of input; otherwise it is
                        // left unchanged.
                        if (Current == -1)
                        {
                            kind = 5;
                        }
                    }
                    else
                    {
                        kind = 0;
                    }
                }
                else
                {
                    kind = 0;
                }
                break;
            default:
                kind = 0;
                break;
        }
    }

    /// <summary>
    /// Reads characters until ReadChar returns a non-digit, then marks the token as a number (kind
    /// 3).
    /// </summary>
    internal void SkipDigits()
    {
        bool isFinished;
        do
        {
            isFinished = false;
            // continue jumps to the loop test with isFinished still false, so reading goes on.
            int i1 = ReadChar();
            if (i1 >= 0x30 && i1 <= 0x39)
            {
                continue;
            }
            isFinished = true;
        } while (!isFinished);
        // kind is set after the run, whatever the number of digits.
        kind = 3;
    }

    /// <summary>
    /// Returns the length reported for the current kind: 0 at end of input, 1 for signs, digit runs
    /// and 'N', 3 for "ODD", 4 for "EVEN", and the base value for anything else.
    /// </summary>
    protected override int GetLookahead()
    {
        // End of input reports 0 regardless of kind.
        if (Current == -1)
        {
            return 0;
        }
        switch (kind)
        {
            case 1:
            case 2:
            case 3:
            case 4:
                return 1;
            // Length of "ODD".
            case 5:
                return 3;
            // Length of "EVEN".
            case 6:
                return 4;
            default:
                return base.GetLookahead();
        }
    }
}

/// <summary>
/// Set of non-negative integers stored as bits. Bit n lives in word n &gt;&gt; 6 at position n
/// &amp; 63, and the word array grows when a larger bit is added or a longer set is merged in.
/// </summary>
internal sealed class GrammarSymbol : System.ICloneable
{
    /// <summary>
    /// Number of bits held by one ulong word.
    /// </summary>
    private const int BitsPerWord = 64;
    /// <summary>
    /// log2 of BitsPerWord, used to shift a bit index down to its word index.
    /// </summary>
    private const int AddressBitsPerWord = 6;

    /// <summary>
    /// The bits.
    /// </summary>
    protected internal ulong[] words;

    /// <summary>
    /// Default capacity of one word, i.e. bits 0-63.
    /// </summary>
    public GrammarSymbol()
        : this(BitsPerWord)
    {
    }

    /// <summary>
    /// Keeps the given array as the storage itself, so later changes through either reference are
    /// shared.
    /// </summary>
    public GrammarSymbol(ulong[] longs)
    {
        words = longs;
    }

    /// <summary>
    /// Adds each list element after casting it to int; elements must be boxed ints.
    /// </summary>
    public GrammarSymbol(IList l)
        : this(BitsPerWord)
    {

        for (int i = 0; i < l.Count; i++)
        {
            // An element that is not a boxed int fails at this cast.
            int ix = (int)l[i];
            Add(ix);
        }
    }


    /// <summary>
    /// Allocates enough words for nb bits. For example, 64 gives 1 word and 65 gives 2; nb = 0
    /// gives an empty array.
    /// </summary>
    public GrammarSymbol(int nb)
    {
        // ((nb - 1) >> 6) + 1 rounds the bit count up to whole words.
        words = new ulong[((nb - 1) >> AddressBitsPerWord) + 1];
    }

    /// <summary>
    /// 63; masking a bit index with it gives the position inside its word.
    /// </summary>
    protected internal static readonly int BitMask = BitsPerWord - 1;

    /// <summary>
    /// Sized for exactly bit + 1 bits before setting that bit.
    /// </summary>
    public static GrammarSymbol FromBit(int bit)
    {
        GrammarSymbol result = new GrammarSymbol(bit + 1);
        result.Add(bit);
        return result;
    }

    /// <summary>
    /// Sized for the larger of the two bits so neither Add needs to grow the array.
    /// </summary>
    public static GrammarSymbol FromTwoBits(int bit,
                                     int bit2)
    {
        GrammarSymbol result = new GrammarSymbol(Math.Max(bit, bit2) + 1);
        result.Add(bit);
        result.Add(bit2);
        return result;
    }

    /// <summary>
    /// Starts at the default one-word size; Add grows it if any bit is 64 or above.
    /// </summary>
    public static GrammarSymbol FromThreeBits(int bit,
                                     int bit2,
                                     int bit3)
    {
        GrammarSymbol result = new GrammarSymbol();
        result.Add(bit);
        result.Add(bit2);
        result.Add(bit3);
        return result;
    }

    public static GrammarSymbol FromFourBits(int bit,
                                     int bit2,
                                     int bit3,
                                     int bit4)
    {
        GrammarSymbol result = new GrammarSymbol();
        result.Add(bit);
        result.Add(bit2);
        result.Add(bit3);
        result.Add(bit4);
        return result;
    }

    /// <summary>
    /// Returns a copy of this set united with the given one.
    /// </summary>
    /// <param name="bs">The set to unite with.</param>
    public GrammarSymbol WithUnion(GrammarSymbol bs)
    {
        // With a null argument, this same instance is returned, not a copy.
        if (bs == null)
        {
            return this;
        }

        // The clone owns its own word array, so the union leaves this set unchanged.
        GrammarSymbol clone = (GrammarSymbol)Clone();
        clone.UnionWith(bs);
        return clone;
    }

    /// <summary>
    /// Sets the given bit.
    /// </summary>
    /// <param name="bit">The bit to add.</param>
    public void Add(int bit)
    {
        // A negative bit gives a negative word index, which is out of range for the array.
        int word = WordIndex(bit);
        if (word >= words.Length)
        {
            // GrowForBit keeps the existing words and enlarges the array before the bit is set.
            GrowForBit(bit);
        }
        words[word] |= BitFor(bit);
    }

    /// <summary>
    /// Grows the word array so that it can hold the given bit.
    /// </summary>
    /// <param name="bit"></param>
    public void GrowForBit(int bit)
    {
        // The new length is at least double the old one, or as many words as the bit needs if that
        // is more. For example, 1 word growing for bit 200 gives 4 words.
        ulong[] temp = new ulong[Math.Max(words.Length << 1, WordsRequired(bit))];

        System.Array.Copy(words, 0, temp, 0, words.Length);
        words = temp;
    }

    /// <summary>
    /// OR operation.
    /// </summary>
    /// <remarks>This set is modified but <c>others</c> is unchanged.</remarks>
    /// <param name="others"></param>
    public void UnionWith(GrammarSymbol others)
    {
        if (others == null)
        {
            return;
        }

        // This set is enlarged to the other's length so every word of the other can be merged in.
        if (others.words.Length > words.Length)
        {
            Resize(others.words.Length);
        }
        // After resizing, the minimum is the other's length, so all of its words are ORed in.
        for (int i = System.Math.Min(words.Length, others.words.Length) - 1; i >= 0; i--)
        {
            words[i] |= others.words[i];
        }
    }

    /// <summary>
    /// Returns <c>true</c> if this set contains no bits.
    /// </summary>
    /// <returns></returns>
    public bool IsEmpty()
    {
        for (int i = words.Length - 1; i >= 0; i--)
        {
            if (words[i] != 0)
            {
                return false;
            }
        }
        return true;
    }

    #region ICloneable Members

    /// <summary>
    /// Copies the object and gives the copy its own word array, so changes to either set do not
    /// affect the other.
    /// </summary>
    public object Clone()
    {
        try
        {
            // MemberwiseClone shares the array reference; it is replaced on the next lines.
            GrammarSymbol result = (GrammarSymbol)MemberwiseClone();
            // copy the bits
            result.words = new ulong[words.Length];
            System.Array.Copy(words, 0, result.words, 0, words.Length);
            return result;
        }
        catch (System.Exception e)
        {
            throw new System.InvalidOperationException(StringTable.GetString(1522930024), e);
        }
    }

    #endregion

    /// <summary>
    /// Counts the bits set in this set.
    /// </summary>
    /// <returns></returns>
    public int CountBits()
    {
        // Counts by testing each of the 64 positions in every nonzero word; zero words are
        // skipped.
        int count = 0;
        for (int i = words.Length - 1; i >= 0; i--)
        {
            ulong num = words[i];
            if (num != 0)
            {
                // Bit j of the word corresponds to set member i * 64 + j.
                for (int j = BitsPerWord - 1; j >= 0; j--)
                {
                    if ((num & (1UL << j)) != 0)
                    {
                        count++;
                    }
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Gets a value indicating whether the specified bit is set.
    /// </summary>
    /// <param name="bit">The bit position.</param>
    /// <returns>
    /// 	<c>true</c> if the bit is set; otherwise, <c>false</c>.
    /// </returns>
    public bool Contains(int bit)
    {
        // Negative bits and bits past the array are reported as absent rather than throwing.
        if (bit < 0)
        {
            return false;
        }

        // A bit beyond the current words cannot be set, since words are only added by growing.
        int wordNumber = WordIndex(bit);
        if (wordNumber >= words.Length)
        {
            return false;
        }
        return (words[wordNumber] & BitFor(bit)) != 0;
    }

    /// <summary>
    /// Clears the specified bit.
    /// </summary>
    /// <param name="bit">The bit to remove.</param>
    public void Remove(int bit)
    {
        // Removing a bit past the array does nothing; the array never shrinks.
        int wordNumber = WordIndex(bit);
        if (wordNumber < words.Length)
        {
            words[wordNumber] &= ~BitFor(bit);
        }
    }

    /// <summary>
    /// Gets the number of bits the word array can hold.
    /// </summary>
    /// <returns></returns>
    public int Capacity()
    {
        // Word count times 64. For example, 2 words hold bits 0-127.
        return words.Length << AddressBitsPerWord;
    }

    /// <summary>
    /// Returns the length of the word array.
    /// </summary>
    /// <returns></returns>
    public int WordCount()
    {
        return words.Length;
    }

    /// <summary>
    /// Returns an integer array of all set bit indices.
    /// Returns a zero length array if no bits are set.
    /// </summary>
    /// <returns></returns>
    public int[] ToArray()
    {
        // The array is sized from CountBits and filled in ascending bit order.
        int[] result = new int[CountBits()];
        int dst = 0;
        int bound = words.Length << AddressBitsPerWord;

        // Tests every position up to the capacity, so the cost grows with capacity, not with the
        // number of members.
        for (int iter = 0; iter < bound; iter++)
        {
            if (Contains(iter))
            {
                result[dst++] = iter;
            }
        }

        return result;
    }

    /// <summary>
    /// Gets the words.
    /// </summary>
    /// <returns></returns>
    public ulong[] GetWords()
    {
        // Returns the internal array itself, so writes through it change this set.
        return words;
    }

    /// <summary>
    /// Shifting by 6 divides by 64. For example, bit 130 is in word 2.
    /// </summary>
    private static int WordIndex(int bit)
    {
        return bit >> AddressBitsPerWord;
    }

    /// <summary>
    /// Returns a <c>string</c> represenation of this set
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return Format(null);
    }


    /// <summary>
    /// Returns a string representation of this set using the given string array
    /// to map from bit number to string.
    /// </summary>
    /// <param name="names">Index to names.</param>
    /// <returns></returns>
    public string Format(string[] names)
    {
        System.Text.StringBuilder buf = new System.Text.StringBuilder();
        // The separator text comes from StringTable.
        string comma = StringTable.GetString(1522929999);
        bool first = false;
        buf.Append('{');
        for (int i = 0; i < (words.Length << AddressBitsPerWord); i++)
        {
            if (Contains(i))
            {
                // first turns true after the first member is written, so the separator goes only
                // between members. Names, when given, must have an entry for every set bit.
                if (i > 0 & first)
                {
                    buf.Append(comma);
                }

                if (names != null)
                {
                    buf.Append(names[i]);
                }
                else
                {
                    buf.Append(i);
                }
                first = true;
            }
        }
        buf.Append('}');

        return buf.ToString();
    }

    /// <summary>
    /// Two sets are equal when they have the same bits, even if their arrays differ in length,
    /// because extra words must be zero.
    /// </summary>
    public override bool Equals(object other)
    {
        GrammarSymbol o = other as GrammarSymbol;
        if (other == null || o == null)
        {
            return false;
        }

        // Compares the shared prefix word by word, then checks that the longer array's remaining
        // words are zero.
        int n = System.Math.Min(words.Length, o.words.Length);
        for (int i = 0; i < n; i++)
        {
            if (words[i] != o.words[i])
            {
                return false;
            }
        }

        // The words after the end of the shorter array must be zero.
        if (words.Length > n)
        {
            for (int i = n; i < words.Length; i++)
            {
                if (words[i] != 0)
                {
                    return false;
                }
            }
        }
        else if (o.words.Length > n)
        {
            for (int i = n; i < o.words.Length; i++)
            {
                if (o.words[i] != 0)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Single-bit mask for the bit's position in its word. For example, bit 130 gives 1UL &lt;&lt;
    /// 2.
    /// </summary>
    private static ulong BitFor(int bit)
    {
        int offset = bit & BitMask;
        return 1UL << offset;
    }

    /// <summary>
    /// Replaces the array with one of longSize words, copying as many old words as fit; a smaller
    /// size drops the high words.
    /// </summary>
    private void Resize(int longSize)
    {
        ulong[] newBits = new ulong[longSize];
        int len = System.Math.Min(longSize, words.Length);
        System.Array.Copy(words, 0, newBits, 0, len);
        words = newBits;
    }

    /// <summary>
    /// Number of words needed to hold the given bit. For example, bit 64 needs 2.
    /// </summary>
    private static int WordsRequired(int bit)
    {
        return (bit >> AddressBitsPerWord) + 1;
    }
}

/// <summary>
/// Fixed holder for four TypedRecord values; they are set only through Create and exposed by
/// getters, with no setters.
/// </summary>
internal sealed class Quadruple
{
    private TypedRecord first;
    private TypedRecord second;
    private TypedRecord third;
    private TypedRecord fourth;

    private Quadruple(
        TypedRecord first,
        TypedRecord second,
        TypedRecord third,
        TypedRecord fourth)
    {
        this.first = first;
        this.second = second;
        this.third = third;
        this.fourth = fourth;
    }

    /// <summary>
    /// Factory for the private constructor; null arguments are stored as given.
    /// </summary>
    internal static Quadruple Create(TypedRecord first, TypedRecord second, TypedRecord third, TypedRecord fourth)
    {
        return new Quadruple(first, second, third, fourth);
    }

    public TypedRecord GetFirst()
    {
        return this.first;
    }

    public TypedRecord GetSecond()
    {
        return this.second;
    }

    public TypedRecord GetThird()
    {
        return this.third;
    }

    public TypedRecord GetFourth()
    {
        return this.fourth;
    }
}

/// <summary>
/// Mutable holder for three long values and a ratio; every field starts at 0 and nothing links them
/// together.
/// </summary>
internal sealed class Measurement
{
    private long firstValue;
    private long secondValue;
    private long thirdValue;
    /// <summary>
    /// The ratio is stored as set and is not computed from the three values.
    /// </summary>
    private double ratio;

    public Measurement()
    {
    }

    public long GetFirstValue()
    {
        return this.firstValue;
    }

    public void SetFirstValue(long value)
    {
        this.firstValue = value;
    }

    public long GetSecondValue()
    {
        return this.secondValue;
    }

    public void SetSecondValue(long value)
    {
        this.secondValue = value;
    }

    public long GetThirdValue()
    {
        return this.thirdValue;
    }

    public void SetThirdValue(long value)
    {
        this.thirdValue = value;
    }

    public double GetRatio()
    {
        return this.ratio;
    }

    public void SetRatio(double value)
    {
        this.ratio = value;
    }
}
