using SelneNo.FileFormats.Dng.Decoder;

internal sealed partial class DngColorMath
{
    /// <summary>
    /// Fills sd (n×3) with sraw · (srawᵀ·sraw)⁻¹, the transpose of the pseudo-inverse of sraw. It
    /// does this by Gauss-Jordan elimination on a 3×6 augmented matrix.
    /// </summary>
    internal static void ComputePseudoInverse(ref double[,] sraw, ref double[,] sd, int n, ref ProcessingState imgdata, ref RawData rawprocessing, ref DngDocument libraw)
    {
        // Left 3×3 half holds srawᵀ·sraw and the right half starts as the identity, so after
        // elimination the right half holds the inverse.
        double[,] work = new double[3, 6];
        int i, j, k;

        for (i = 0; i < 3; i++)
        {
            for (j = 0; j < 6; j++)
            {
                work[i, j] = j == i + 3 ? 1 : 0;
            }

            for (j = 0; j < 3; j++)
            {
                for (k = 0; k < n; k++)
                {
                    // Accumulates the dot product of columns i and j over the first n rows of
                    // sraw.
                    work[i, j] += sraw[k, i] * sraw[k, j];
                }
            }
        }

        // Elimination has no row swapping, so each pivot work[i,i] must be nonzero. A zero pivot
        // divides by zero and spreads infinity or NaN through the result.
        for (i = 0; i < 3; i++)
        {
            double num = work[i, i];
            for (j = 0; j < 6; j++)
            {
                work[i, j] /= num;
            }

            for (k = 0; k < 3; k++)
            {
                if (k == i)
                {
                    continue;
                }

                num = work[k, i];
                for (j = 0; j < 6; j++)
                {
                    work[k, j] -= work[i, j] * num;
                }
            }
        }

        // For each of the n rows, sd[i,j] is the dot product of sraw row i with column j of the
        // inverse held in work[*,3..5].
        for (i = 0; i < n; i++)
        {
            for (j = 0; j < 3; j++)
            {
                sd[i, j] = 0;
                for (k = 0; k < 3; k++)
                {
                    sd[i, j] += work[j, k + 3] * sraw[i, k];
                }
            }
        }
    }

    /// <summary>
    /// Multiplies pelvilia_cam by PixelTables.Matrix and normalizes each row to sum to 1, recording
    /// 1/sum as that channel's pre-multiplier. It then stores the transposed pseudo-inverse of the
    /// result in cam_pelvilia, which is 3 rows by ColorsCount columns.
    /// </summary>
    internal static void ComputeWhiteBalanceMatrix(ref float[,] cam_pelvilia, ref double[,] pelvilia_cam, ref ProcessingState imgdata,
        ref RawData rawprocessing, ref DngDocument libraw)
    {
        // Four rows are enough because ApplyCameraCorrections returns before this point when
        // ColorsCount is outside 1..4.
        double[,] work = new double[4, 3];
        double[,] direct = new double[4, 3];

        int i, j;

        for (i = 0; i < rawprocessing.ImageDataParameters.ColorsCount; i++)
        {
            for (j = 0; j < 3; j++)
            {
                work[i, j] = 0;
                for (int k = 0; k < 3; k++)
                {
                    work[i, j] += pelvilia_cam[i, k] * PixelTables.Matrix[k, j];
                }
            }
        }

        for (i = 0; i < rawprocessing.ImageDataParameters.ColorsCount; i++)
        {
            double num = 0;
            for (j = 0; j < 3; j++)
            {
                num += work[i, j];
            }

            // A row summing to 0.5 is doubled to sum to 1, and its pre-multiplier becomes 1/0.5 =
            // 2.
            if (num > 0.00001)
            {
                for (j = 0; j < 3; j++)
                {
                    work[i, j] /= num;
                }

                rawprocessing.ctvr().GetPreMultipliers()[i] = (float)(1.0f / num);
            }
            else
            {
                // Rows whose sum is at or below 1e-5, including negative sums, are zeroed and get
                // a neutral multiplier of 1 instead of a huge or negative one.
                for (j = 0; j < 3; j++)
                {
                    work[i, j] = 0;
                }

                rawprocessing.ctvr().GetPreMultipliers()[i] = 1.0f;
            }
        }

        ComputePseudoInverse(ref work, ref direct, rawprocessing.ImageDataParameters.ColorsCount, ref imgdata,
            ref rawprocessing, ref libraw);

        for (i = 0; i < 3; i++)
        {
            for (j = 0; j < rawprocessing.ImageDataParameters.ColorsCount; j++)
            {
                // direct is ColorsCount×3, so indices are swapped to write the 3×ColorsCount
                // cam_pelvilia.
                cam_pelvilia[i, j] = (float)direct[j, i];
            }
        }
    }

    /// <summary>
    /// Applies each PixelTables entry whose name matches make plus separator plus model,
    /// case-insensitively. An entry can override the black level and the maximum, and can load
    /// twelve color coefficients. When useCoeff is 0, those coefficients also rebuild the RGB
    /// camera matrix.
    /// </summary>
    internal static void ApplyCameraCorrections(string make, string model, int useCoeff, ref ProcessingState imggdata, ref RawData rawprocessing, ref DngDocument libraw)
    {
        int i;
        uint j;
        int k, l, m;
        int blackOffset, magOfs;
        string name;
        float[,] cam_pelvilia;
        double[,] pelvilia_cam = new double[4, 3];

        // All the 4-row matrices here assume between 1 and 4 colors; any other count leaves
        // everything untouched.
        if (rawprocessing.ImageDataParameters.ColorsCount > 4 || rawprocessing.ImageDataParameters.ColorsCount < 1)
        {
            return;
        }

        // Integer average of the first four channel black levels, for example (10+12+10+12)/4 =
        // 11.
        blackOffset = (int)(rawprocessing.ctvr().GetChannelBlackLevels()[0] + rawprocessing.ctvr().GetChannelBlackLevels()[1] +
                    rawprocessing.ctvr().GetChannelBlackLevels()[2] + rawprocessing.ctvr().GetChannelBlackLevels()[3]) / 4;
        magOfs = 0;
        // Entries 4 and 5 give the size of a black-level pattern stored from index 6 onward. A
        // product of 0 means there is no pattern.
        if (rawprocessing.ctvr().GetChannelBlackLevels()[4] * rawprocessing.ctvr().GetChannelBlackLevels()[5] > 0)
            {
            // Sums at most 4096 pattern entries and never reads past the end of the array.
            for (j = 0; j < 4096 && j + 6 < rawprocessing.ctvr().GetChannelBlackLevels().Length && j < rawprocessing.ctvr().GetChannelBlackLevels()[4] * rawprocessing.ctvr().GetChannelBlackLevels()[5]; j++)
                {
                magOfs += (int)rawprocessing.ctvr().GetChannelBlackLevels()[(int)j + 6];
                }

            // For a 2×2 pattern with values 4, 4, 6, 6, the sum 20 divided by 4 gives a magOfs of
            // 5.
            magOfs /= (int)(rawprocessing.ctvr().GetChannelBlackLevels()[4] * rawprocessing.ctvr().GetChannelBlackLevels()[5]);
            }

        // extrablack is nonzero whenever the file already supplied any black level. This decides
        // whether a negative table value below may apply.
        int extrablack = (int)rawprocessing.ctvr().GetBlackLevel() + blackOffset + magOfs;

        name = make + StringDecoder.DecodeString(312691584) + model;
        // The loop never stops at a match, so every matching entry is applied in table order and
        // later ones override earlier ones.
        for (i = 0; i < PixelTables.Entries.Length; i++)
        {
            if (name.ToLower().Equals(PixelTables.Entries[i].bqyw().ToLower()))
            {
                if (PixelTables.Entries[i].bqyy() > 0)
                {
                    // A positive bqyy() always replaces the black level and clears every
                    // per-channel and pattern level.
                    rawprocessing.ctvr().SetBlackLevel((uint)PixelTables.Entries[i].bqyy());
                    for (k = 0; k < rawprocessing.ctvr().GetChannelBlackLevels().Length; k++)
                    {
                        rawprocessing.ctvr().GetChannelBlackLevels()[k] = 0;
                    }
                }
                else if (PixelTables.Entries[i].bqyy() < 0 && extrablack == 0)
                {
                    // A negative bqyy() is used, as its magnitude, only when the file carried no
                    // black level at all.
                    rawprocessing.ctvr().SetBlackLevel((uint)(-PixelTables.Entries[i].bqyy()));
                    for (l = 0; l < rawprocessing.ctvr().GetChannelBlackLevels().Length; l++)
                    {
                        rawprocessing.ctvr().GetChannelBlackLevels()[l] = 0;
                    }
                }

                if (PixelTables.Entries[i].bqza() > 0)
                {
                    rawprocessing.ctvr().SetMaximum((uint)PixelTables.Entries[i].bqza());
                }


                // A positive first coefficient marks the entry as having color data. The twelve
                // values are integers scaled by 1/10000, so 12345 becomes 1.2345.
                if (PixelTables.Entries[i].bqzc()[0] > 0)
                {
                    imggdata.GetInternalOutputParams().aaug(m = 0);
                    for (; m < 12; m++)
                    {
                        // Row-major fill of a 4×3 matrix, so m = 7 lands at [2,1]. The same value
                        // goes into both the local copy and the matrix stored under ctvr().
                        pelvilia_cam[m / 3, m % 3] = rawprocessing.ctvr().GetCameraPelviliaMatrix()[m / 3, m % 3] = (float)(PixelTables.Entries[i].bqzc()[m]) / 10000f;
                    }

                    if (useCoeff == 0)
                    {
                        // The current RGB camera matrix is fetched, overwritten by
                        // ComputeWhiteBalanceMatrix, and then stored back.
                        cam_pelvilia = rawprocessing.ctvr().GetRgbCameraMatrix();
                        ComputeWhiteBalanceMatrix(ref cam_pelvilia, ref pelvilia_cam, ref imggdata, ref rawprocessing, ref libraw);
                        rawprocessing.ctvr().SetRgbCameraMatrix(cam_pelvilia);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Turns the pre-multipliers into per-channel gains. It optionally estimates them first, fills
    /// missing entries, scales so the smallest is 1, and converts them to factors that map the
    /// black-to-maximum range onto 0..65535 before ApplyChannelGains uses them.
    /// </summary>
    internal static void NormalizeChannelGains(ref ProcessingState imgdata, ref RawData rawprocessing, ref DngDocument libraw, bool dng_version)
    {
        uint c = 0;
        float[] scale_mul = new float[4];

        if (dng_version)
        {
            EstimateWhiteBalance(imgdata, rawprocessing, ref c);
        }

        // A zero green multiplier defaults to 1.
        if (rawprocessing.ctvr().GetPreMultipliers()[1] == 0)
        {
            rawprocessing.ctvr().GetPreMultipliers()[1] = 1;
        }

        if (rawprocessing.ctvr().GetPreMultipliers()[3] == 0)
        {
            // With fewer than four colors, the fourth channel copies channel 1. With four colors,
            // it defaults to 1.
            rawprocessing.ctvr().GetPreMultipliers()[3] = rawprocessing.ImageDataParameters.ColorsCount < 4 ? rawprocessing.ctvr().GetPreMultipliers()[1] : 1;
        }

        // After this, the maximum is the usable range above black, for example 4095 − 256 = 3839.
        rawprocessing.ctvr().SetMaximum(rawprocessing.ctvr().GetMaximum() - rawprocessing.ctvr().GetBlackLevel());
        double dmin = float.PositiveInfinity, dmax=0.0f;

        for (c = 0; c < 4; c++)
        {
            if (dmin > rawprocessing.ctvr().GetPreMultipliers()[(int)c])
            {
                dmin = rawprocessing.ctvr().GetPreMultipliers()[(int)c];
            }

            if (dmax < rawprocessing.ctvr().GetPreMultipliers()[(int)c])
            {
                dmax = rawprocessing.ctvr().GetPreMultipliers()[(int)c];
            }
        }

        // Dividing by the smallest multiplier sets the smallest to 1 and the rest to 1 or more.
        // For example, {2, 1, 1.5, 1} is unchanged.
        dmax = dmin;
        for (c = 0; c < 4; c++)
        {
            rawprocessing.ctvr().GetPreMultipliers()[(int)c] /= (float)dmax;
            // With a multiplier of 2 and a maximum of 4095, the gain is 2 · 65535 / 4095 ≈ 32.0.
            scale_mul[(int)c] = rawprocessing.ctvr().GetPreMultipliers()[(int)c] *
                                65535f / rawprocessing.ctvr().GetMaximum();
        }

        // In integer division, (x+1)/2 equals 1 only for x of 1 or 2. So this branch folds a
        // pattern of at most 2×2 into the four per-channel levels.
        if (rawprocessing.ImageDataParameters.Filters > 1000 && (rawprocessing.ctvr().GetChannelBlackLevels()[4] + 1) / 2 == 1
            && (rawprocessing.ctvr().GetChannelBlackLevels()[5] + 1) / 2 == 1)
        {
            for (c = 0; c < 4; c++)
            {
                // Pattern cell ((c/2) % rows) · cols + (c%2) % cols, offset by 6, is added to the
                // CFA color at row c/2 and column c%2. For a 2×2 pattern with c = 3, that is index
                // 6 + 2 + 1 = 9.
                rawprocessing.ctvr().GetChannelBlackLevels()[DngDecodeHelpers.GetCfaIndex((int)(c / 2), (int)(c % 2), rawprocessing)]
                    += rawprocessing.ctvr().GetChannelBlackLevels()[6
                        + (int)((c / 2u % rawprocessing.ctvr().GetChannelBlackLevels()[4] * rawprocessing.ctvr().GetChannelBlackLevels()[5]))
                        + (int)((c & 1) % rawprocessing.ctvr().GetChannelBlackLevels()[5])];
            }

            // Clearing the pattern size makes ApplyChannelGains take its per-channel path instead
            // of subtracting the pattern a second time.
            rawprocessing.ctvr().GetChannelBlackLevels()[4] = rawprocessing.ctvr().GetChannelBlackLevels()[5] = 0;
        }

        ApplyChannelGains(scale_mul, imgdata, rawprocessing);
    }

    /// <summary>
    /// Sets the pre-multipliers either from image statistics or from an 8×8 white-level grid and
    /// the camera multipliers. The ref parameter c only serves as scratch for the current color
    /// index.
    /// </summary>
    private static void EstimateWhiteBalance(ProcessingState imgdata, RawData rawprocessing, ref uint c)
    {
        uint[] sum;
        uint i;

        int row, col;
        int ii;
        double[] dsum = new double[8];

        bool dng_version = false;
        bool bright = true;
        // With these locals fixed, this block runs only when camera multiplier 0 is at or below
        // 1e-5. The next block needs it above 1e-5, so at most one of the two runs.
        if (dng_version || (bright && (rawprocessing.ctvr().GetCameraMultiplier()[0] < -0.5 || rawprocessing.ctvr().GetCameraMultiplier()[0] <= 0.00001f)))
        {
            dsum = new double[8];
            int rowsizes = rawprocessing.ctvt().cogj();
            int colsizes = rawprocessing.ctvt().cogl();

            for (row = 0; row < rowsizes; row += 8)
            {
                for (col = 0; col < colsizes; col += 8)
                {
                    // sum[0..3] holds per-color totals above black, and sum[4..7] holds the
                    // matching sample counts.
                    sum = new uint[8];

                    bool rowbreak = false;
                    for (int y = row; y < row + 8 && y < rowsizes && !rowbreak; y++)
                    {
                        int innerColumnSize = col + 8;
                        for (int x = col; x < innerColumnSize && x < colsizes && !rowbreak; x++)
                        {
                            for (int _c = 0; _c < 4; _c++)
                            {
                                if (rawprocessing.ImageDataParameters.Filters > 0)
                                {
                                    // With a CFA, each pixel gives one sample, whose color comes
                                    // from bdxm and whose value comes from GetFallbackSample.
                                    c = bdxm(rawprocessing, y, x);
                                    i = GetFallbackSample(rawprocessing, imgdata, y, x);
                                }
                                else
                                {
                                    c = (uint)_c;
                                    i = rawprocessing.ctvn()[(y * rawprocessing.ctvt().cogl() + x),(int)c];
                                }

                                // A sample within 25 of the maximum counts as clipped and discards
                                // the whole 8×8 block, so saturated areas do not skew the balance.
                                if (i > rawprocessing.ctvr().GetMaximum() - 25)
                                {
                                    rowbreak = true;
                                    break;
                                }

                                // Samples below their channel's black level count as 0 but are
                                // still counted.
                                if (i < rawprocessing.ctvr().GetChannelBlackLevels()[(int)c])
                                {
                                    i = 0;
                                }
                                else
                                {
                                    i -= rawprocessing.ctvr().GetChannelBlackLevels()[(int)c];
                                }

                                sum[(int)c] += i;
                                sum[(int)(c) + 4]++;

                                if (rawprocessing.ImageDataParameters.Filters > 0)
                                {
                                    // A CFA pixel has one color, so the channel loop stops after
                                    // its single sample.
                                    break;
                                }
                            }
                        }
                    }

                    if (!rowbreak)
                    {
                        for (int jj = 0; jj < 8; jj++)
                        {
                            dsum[jj] += sum[jj];
                        }
                    }
                }
            }

            for (int ci = 0; ci < 4; ci++)
            {
                if (dsum[ci] > 0)
                {
                    // Pre-multiplier is count / sum, the reciprocal of the channel's mean. For
                    // example, 16 samples totalling 8000 give 1/500 = 0.002.
                    rawprocessing.ctvr().GetPreMultipliers()[ci] = (float)(dsum[ci + 4] / dsum[ci]);
                }
            }
        }

        /* Check if WB is in as_shot, not in preprocessed raw file) */
        if (bright && rawprocessing.ctvr().GetCameraMultiplier()[0] > 0.00001f)
            {
            // Only entered when camera multiplier 0 is above 1e-5.
            sum = new uint[8];
            for (int y = 0; y < 8; y++)
                {
                for (int x = 0; x < 8; x++)
                    {
                    c = GetFilterColor(rawprocessing, y, x);
                    // The count is incremented even when the white level does not exceed black and
                    // nothing is added to the total.
                    if (rawprocessing.ctvr().GetWhiteLevels()[y,x] > rawprocessing.ctvr().GetChannelBlackLevels()[(int)c])
                        sum[c] += rawprocessing.ctvr().GetWhiteLevels()[y,x] - rawprocessing.ctvr().GetChannelBlackLevels()[(int)c];
                    sum[(int)c+4]++;
                    }
                }

            // When the as-shot balance is already applied to the data, all four multipliers become
            // 1 so it is not applied again.
            if (rawprocessing.ctvr().AsShotWbApplied > 0)
                rawprocessing.ctvr().GetPreMultipliers()[0] = 
                    rawprocessing.ctvr().GetPreMultipliers()[1] = 
                        rawprocessing.ctvr().GetPreMultipliers()[2] = 
                            rawprocessing.ctvr().GetPreMultipliers()[3] = 1;
            else if (sum[0] > 0 && sum[1] > 0 && sum[2] > 0 && sum[3] > 0)
                {
                for (int ci = 0; ci < 4; ci++)
                    {
                    // For example, 16 cells totalling 32000 give a multiplier of 0.0005.
                    rawprocessing.ctvr().GetPreMultipliers()[ci] = (float)sum[ci+4] / sum[ci];
                    }
                }
            else if (rawprocessing.ctvr().GetCameraMultiplier()[0] > 0.00001f && rawprocessing.ctvr().GetCameraMultiplier()[2] > 0.00001f)
                {
                // This is the fallback when some color had no positive total. The camera
                // multipliers are copied unchanged.
                for (ii = 0; ii < rawprocessing.ctvr().GetPreMultipliers().Length; ii++)
                    {
                    rawprocessing.ctvr().GetPreMultipliers()[ii] = rawprocessing.ctvr().GetCameraMultiplier()[ii];
                    }
                }
            }

            /* Apply calibrated camera daylight white balance */
        if (rawprocessing.ctvr().AsShotWbApplied > 0 && !bright && !dng_version && rawprocessing.ctvr().GetCameraMultiplier()[0] > 0.00001f &&
                    rawprocessing.ctvr().GetCameraMultiplier()[1] > 0.00001f && rawprocessing.ctvr().GetCameraMultiplier()[2] > 0.00001f)
            {
            for (c = 0; c < 3; c++)
                rawprocessing.ctvr().GetPreMultipliers()[(int)c] /= rawprocessing.ctvr().GetCameraMultiplier()[(int)c];
            }

        return;
    }

    /// <summary>
    /// Reads a sample from a grid shrunk by the shift aauj(). With a shift of 1, row 5, column 7
    /// and a cogt() of 100, the index is 2·100 + 3 = 203, in the channel bdxm gives.
    /// </summary>
    private static uint GetFallbackSample(RawData rawprocessing, ProcessingState imgdata, int row, int col)
    {
        int fallbackOffset = (row >> imgdata.GetInternalOutputParams().aauj())
                             * rawprocessing.ctvt().cogt() + (col >> imgdata.GetInternalOutputParams().aauj());
        uint color = bdxm(rawprocessing, row, col);

        return rawprocessing.ctvn()[fallbackOffset, (int)color];
    }

    /// <summary>
    /// Filters packs sixteen 2-bit color codes for 8 rows by 2 columns. Row 1, column 0 selects
    /// slot 2, which is bits 4–5, so the result is always 0..3.
    /// </summary>
    private static uint GetFilterColor(RawData rawprocessing, int row, int col) => 
        rawprocessing.ImageDataParameters.Filters >> (((row << 1 & 14) | (col & 1)) << 1) & 3;

    /// <summary>
    /// Subtracts black and multiplies every channel of every pixel by its gain, writing clamped
    /// results back into ctvn(). The black pattern path is tried first, then per-channel levels,
    /// then plain scaling.
    /// </summary>
    internal static void ApplyChannelGains(float[] mul, ProcessingState imgdata, RawData rawprocessing)
    {
        uint i;
        uint[] bad;
        int val;

        // cogr() · cogt() pixels times 4 channels, walked flat as [i/4, i&3].
        uint size = (uint)rawprocessing.ctvt().cogr()
                    * (uint)rawprocessing.ctvt().cogt() * 4;
        bad = rawprocessing.ctvr().GetChannelBlackLevels();
        ushort[,] dataMatrix = rawprocessing.ctvn();

        // This path requires a non-empty pattern whose rows × cols cells all fit after index 6.
        if (bad[4] > 0 && bad[5] > 0 && (ulong)bad[4] * bad[5] <= (ulong)(bad.Length - 6))
        {
            int widthLong = rawprocessing.ctvt().cogt();
            for (i = 0; i < size; i++)
            {
                uint divIndex = i / 4;
                uint modIndex = i & 3;
                // Zero samples are left at zero instead of going negative after black is
                // subtracted.
                if ((val = dataMatrix[divIndex, modIndex]) != 0)
                {
                    // The pixel's row and column pick the pattern cell. With a width of 100 and
                    // pixel 205 (row 2, column 5) in a 2×2 pattern, the index is 6 + 0 + 1 = 7.
                    val -= (int) bad[6 + (i / 4) / widthLong % bad[4] * bad[5] + (i / 4) % widthLong % bad[5]];
                    val -= (int) bad[i & 3];
                    // For example, 1000 − 200 black, times a gain of 2.5, gives 2000.
                    val = (int)(val * mul[i & 3]);
                    dataMatrix[divIndex,modIndex] = (ushort) DngDecodeHelpers.ClampToUInt16(val);
                }
            }

            return;
        }

        if (bad[0] > 0 || bad[1] > 0 || bad[2] > 0 || bad[3] > 0)
        {
            for (i = 0; i < size; i++)
            {
                uint divIndex = i / 4;
                uint modIndex = (i) & 3;
                if ((val = dataMatrix[divIndex,modIndex]) != 0)
                {
                    val -= (int) bad[(i & 3)];
                    val = (int)(val * mul[(i & 3)]);
                    dataMatrix[divIndex,modIndex] = (ushort) DngDecodeHelpers.ClampToUInt16(val);;
                }
            }

            return
                ;
        }


        // No black levels at all, so only the gain is applied.
        for (i = 0; i < size; i++)
        {
            uint divIndex = i / 4;
            uint modIndex = (i) & 3;
            float scaled = dataMatrix[divIndex,modIndex];
            scaled *= mul[(i & 3)];
            dataMatrix[divIndex,modIndex] = (ushort) DngDecodeHelpers.ClampToUInt16((int)scaled);
        }
    }

    /// <summary>
    /// Writes one decoded sample position, mapped through GetCurve(), either into ahrm() as one
    /// value or into ctvn() as acjb() values. Writes outside cogf() rows or cogh() columns are
    /// dropped.
    /// </summary>
    internal static void CopyTileRowPixels(int row, int cur_block, ref ushort[] fallbackoffset, ref int count, ref ProcessingState imgdata, ref RawData rawprocessing, ref DngDocument libraw)
    {
        if (rawprocessing.ImageDataParameters.RawCount == 2)
        {
            // With RawCount 2, the read starts one entry later. The matching decrement below keeps
            // the net advance of count at acjb().
            count++;
        }

        if (rawprocessing.ctvh().ahrm() != null)
        {
            if (row < rawprocessing.ctvt().cogf()
                && cur_block < rawprocessing.ctvt().cogh())
            {
                rawprocessing.ctvh().ahrm()[row
                        * rawprocessing.ctvt().cogh()
                    + cur_block] =
                    (rawprocessing.ctvr().GetCurve())[fallbackoffset[count]];
            }

            // count advances even when the write was dropped, so the caller's position in
            // fallbackoffset stays aligned with the data.
            count += (int)imgdata.GetUnpackerData().acjb();
        }
        else
        {
            if (row < rawprocessing.ctvt().cogf()
                && cur_block < rawprocessing.ctvt().cogh())
            {
                for (int c = 0; (long)c < (int)imgdata.GetUnpackerData().acjb(); c++)
                {
                    rawprocessing.ctvn()[
                            row * rawprocessing.ctvt().cogh()
                            + cur_block, (int)c] =
                        (rawprocessing.ctvr().GetCurve())[
                            fallbackoffset[count + c]];
                }
            }

            count += (int)imgdata.GetUnpackerData().acjb();
        }

        if (rawprocessing.ImageDataParameters.RawCount == 2)
        {
            count--;
        }
    }

    /// <summary>
    /// Fills a whole image row of cogh() positions from fallbackoffset, starting at its first
    /// entry. It has the same RawCount and ahrm() handling as CopyTileRowPixels but no bounds check
    /// on the destination.
    /// </summary>
    internal static void CopyRowSamples(int row, ushort[] fallbackoffset, ProcessingState imgdata, RawData rawprocessing, DngDocument libraw)
    {
        bool notNull;
        int count;
        int curBlock = row * rawprocessing.ctvt().cogh();
        int nextBlock = curBlock + rawprocessing.ctvt().cogh();
        // Whether ahrm() exists is checked once per row rather than for every position.
        for (count = 0, notNull = rawprocessing.ctvh().ahrm() != null;
            curBlock < nextBlock;
            ++curBlock)
        {
            if (rawprocessing.ImageDataParameters.RawCount == 2)
            {
                count++;
            }

            if (notNull)
            {
                rawprocessing.ctvh().ahrm()[curBlock] =
                    (rawprocessing.ctvr().GetCurve())[fallbackoffset[count]];
                count += (int)imgdata.GetUnpackerData().acjb();
            }
            else
            {
                for (int c = 0; (long)c < imgdata.GetUnpackerData().acjb(); c++)
                {
                    rawprocessing.ctvn()[curBlock, (int)c] = (rawprocessing.ctvr().GetCurve())[fallbackoffset[count + c]];
                }
                count += (int)imgdata.GetUnpackerData().acjb();
            }

            if (rawprocessing.ImageDataParameters.RawCount == 2)
            {
                count--;
            }
        }
    }

    /// <summary>
    /// For each pixel, writes R+G+B, √3·(R−G) and 2B−R−G into lin. For example, (100, 50, 20) gives
    /// 170, about 86.6, and −110.
    /// </summary>
    internal static void ToOpponentColorSpace(ref double[,] lin, ref ProcessingState imgdata, ref RawData rawprocessing, ref DngDocument libraw)
    {
        int sizes = rawprocessing.ctvt().cogj() * rawprocessing.ctvt().cogl();
        for (int i = 0; i < sizes; i++)
        {
            lin[i, 0] = ((rawprocessing.ctvn())[i, 0] + (rawprocessing.ctvn())[i, 1] + (rawprocessing.ctvn())[i, 2]);
            lin[i, 1] = (1.732050808 * ((rawprocessing.ctvn())[i, 0] - (rawprocessing.ctvn())[i, 1]));
            lin[i, 2] = (2 * (rawprocessing.ctvn())[i, 2] - (rawprocessing.ctvn())[i, 0] - (rawprocessing.ctvn())[i, 1]);
        }
    }
}
