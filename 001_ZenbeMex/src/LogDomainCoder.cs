/*
 * Turns decoded code-block data for the current tile and component into sign-magnitude integers in
 * a common fixed-point range, using per-tile and per-component guard bits, step sizes, and a grid
 * that selects one of three cases. DecodeBlock fetches either integer data or float data from
 * Source and copies the block geometry in the float case. It then derives a shift and a conversion
 * factor from the guard bits, Source's scale, and the band's level, gain exponent and norm.
 * ComputeExponent and the GetMaxBits helpers take the largest of the same per-band restart values
 * over a band tree, and UpdateWeight caches per-band weights in scratchValue.
 */
using System;
using ZenbeMex;

internal sealed class LogDomainCoder : DefaultOptions6
{
    /// <summary>
    /// IsFreeAt on this grid selects the floating case and IsBlankAt the scaled case; when neither
    /// holds, the step-and-norm case applies.
    /// </summary>
    private NotationGrid grid;
    private SpecStringParser stepSizes;
    private PageFormat guardBits;
    /// <summary>
    /// The float block is kept between calls so Source.InsertCell can be handed it again; its value
    /// is cleared when Source returns nothing.
    /// </summary>
    private FloatArrayValue2 floatBlock;

    public LogDomainCoder(ICellCollection2 source, DocumentLayoutSet layouts)
        : base(source)
    {
        grid = layouts.Grid;
        stepSizes = layouts.StepSizes;
        guardBits = layouts.GuardBits;
    }

    /// <summary>
    /// The low 11 bits of an encoded step hold the mantissa; MaxExponent masks the 5 exponent bits
    /// above them.
    /// </summary>
    public static readonly int MantissaMask = 2047;

    public static readonly int MaxExponent = 31;

    /// <summary>
    /// Natural log of 2, used to turn Math.Log results into base-2 logarithms.
    /// </summary>
    private static double Log2 = System.Math.Log(2d);

    public NotationGrid Quantizer()
    {
        return grid;
    }

    public override int ComputeShift(int tile, int component)
    {
        // The shift reported for a tile and component is its guard-bit count.
        return (int)guardBits.GetValue(tile, component);
    }

    public override bool IsFloatingCase(int tile, int component)
    {
        return grid.IsFreeAt(tile, component);
    }

    public override bool IsScaled(int tile, int component)
    {
        return grid.IsBlankAt(tile, component);
    }

    public override ListLevelBase DecodeInto(int component, ListLevelBase block)
    {
        return DecodeBlock(component, block);
    }

    public override ListLevelBase DecodeBlock(int component, ListLevelBase block)
    {
        FloatArrayValue2 source;
        int index;
        int value;
        int[] intData;
        CellRange band;
        int width;
        int height;
        float step;
        float factor;
        int sourceIndex;
        int shift;
        float baseStep;
        int guardCount;
        int lineStart;
        float[] floatData = null;
        guardCount = (int)guardBits.GetValue(CurrentTile, component);
        // A cell span of 3 selects the integer path, where Source fills the block's own integer
        // array; any other span goes through a float block and a converting copy.
        bool reversible = Source.GetCellSpan(CurrentTile, component) == 3;
        if (block == null)
        {
            // A missing block is created as an IntArrayValue so an integer array can be attached
            // to it below.
            block = new IntArrayValue();
        }

        source = floatBlock;
        if (reversible)
        {
            block = Source.SetCell(component, block);
            if (block == null)
            {
                return null;
            }

            intData = (int[])block.GetValue();
        }
        else
        {
            source = (FloatArrayValue2)Source.InsertCell(component, source);
            if (source == null)
            {
                // When there is no data, the cached float block's value is cleared and null is
                // returned.
                floatBlock?.SetValue(null);
                return null;
            }

            floatBlock = source;
            floatData = (float[])source.GetValue();
            intData = (int[])block.GetValue();
            // The integer buffer is reused when it is large enough; otherwise it is replaced with
            // one of exactly width * height entries.
            if (intData == null || intData.Length < source.Width * source.Height)
            {
                intData = new int[source.Width * source.Height];
                block.SetValue(intData);
            }

            block.Mode = source.Mode;
            block.textPosition = source.textPosition;
            block.Band = source.Band;
            block.OriginX = source.OriginX;
            block.OriginY = source.OriginY;
            block.Width = source.Width;
            block.Height = source.Height;
            block.Tag = source.Tag;
            // The integer block is packed, with offset 0 and stride equal to width, while the
            // float source may carry row padding.
            block.Offset = 0;
            block.Stride = block.Width;
        }

        width = block.Width;
        height = block.Height;
        band = block.Band;
        if (IsFloatingCase(CurrentTile, component))
        {
            // Floating case: restart = guard - 1 + scale + gain exponent, and every sample is
            // shifted left by 31 - restart. For guard 2, scale 8 and gain 1, restart is 10 and the
            // shift is 21.
            block.restart = guardCount - 1 + ((ICounterSet)Source).Scale(component) + band.GainExponent;
            shift = 31 - block.restart;
            block.ConversionFactor = 1 << shift;
            index = width * height - 1;
            for (; index >= 0; index--)
            {
                value = intData[index] << shift;
                // Negative results become sign-magnitude values, the magnitude with bit 31 set;
                // for example, -5 becomes int.MinValue | 5.
                intData[index] = value < 0 ? int.MinValue | -value : value;
            }
        }
        else
        {
            baseStep = (float)stepSizes.GetValue(CurrentTile, component);
            if (IsScaled(CurrentTile, component))
            {
                // Scaled case: restart adds the level and subtracts floor(log2 baseStep), and the
                // step is baseStep / 2^level. For guard 2, level 1 and baseStep 0.3, floor(log2
                // 0.3) is -2, so restart = 1 + 1 + 2 = 4 and the step is 0.15.
                block.restart = guardCount - 1 + band.Level - (int)System.Math.Floor(System.Math.Log((double)baseStep) / Log2);
                step = baseStep / (1 << band.Level);
            }
            else
            {
                // Otherwise the base step is first divided by norm * 2^gain, and the same
                // floor(log2) rule and step apply to that quotient.
                block.restart = guardCount - 1 - (int)System.Math.Floor(System.Math.Log((double)(baseStep / (band.Norm * (1 << band.GainExponent)))) / Log2);
                step = baseStep / (band.Norm * (1 << band.GainExponent));
            }

            shift = 31 - block.restart;
            // The step is round-tripped through the 11-bit-mantissa, 5-bit-exponent encoding, so
            // the factor is built from a value that encoding can represent.
            step = DecodeExponent(EncodeExponent(step));
            // factor = 2^(shift - cell index) / (2^(scale + gain) * step). Shifts bind more
            // loosely than + and -, so 1L << scale + gain means 1L << (scale + gain).
            factor = 1f / ((1L << ((ICounterSet)Source).Scale(component) + band.GainExponent) * step);
            factor *= 1 << shift - Source.GetCellIndex(component);
            block.ConversionFactor = factor;
            // StepSize is the factor's denominator, 2^(scale + gain) * step.
            block.StepSize = ((1L << ((ICounterSet)Source).Scale(component) + band.GainExponent) * step);
            if (reversible)
            {
                index = width * height - 1;
                for (; index >= 0; index--)
                {
                    // On the integer path, samples are scaled in place by factor and truncated
                    // toward zero by the int cast.
                    value = (int)(intData[index] * factor);
                    intData[index] = value < 0 ? int.MinValue | -value : value;
                }
            }
            else
            {
                index = width * height - 1;
                // The float path walks backwards from the last sample of the last row and skips
                // stride - width padding after each row. With width 4, stride 6, height 2 and
                // offset 0, indices 7..4 read source 9..6, then sourceIndex drops from 5 to 3 and
                // indices 3..0 read source 3..0.
                sourceIndex = source.Offset + (height - 1) * source.Stride + width - 1;
                lineStart = width * (height - 1);
                while (index >= 0)
                {
                    while (index >= lineStart)
                    {
                        value = (int)(floatData[sourceIndex] * factor);
                        intData[index] = value < 0 ? int.MinValue | -value : value;
                        sourceIndex--;
                        index--;
                    }

                    sourceIndex -= source.Stride - width;
                    lineStart -= width;
                }
            }
        }

        return block;
    }

    protected internal override void UpdateWeight(CellRange band, int component)
    {
        // A positive scratchValue marks a band as already weighted, so later calls return at once.
        // Parents are set to 1 after their children, which caches them as well.
        if (band.scratchValue > 0f)
        {
            return;
        }

        if (!band.HasChildren)
        {
            if (IsFloatingCase(CurrentTile, component))
            {
                // Floating-case leaf: 2^(-2 * scale) * norm^2, since << 1 doubles the scale.
                band.scratchValue = (float)Math.Pow(2d, -(((ICounterSet)Source).Scale(component) << 1)) * band.Norm * band.Norm;
                return;
            }

            float baseStep = (float)stepSizes.GetValue(CurrentTile, component);
            if (IsScaled(CurrentTile, component))
            {
                // Scaled leaf: baseStep^2 * 2^(2 * (gain - level)) * norm^2; the subtraction binds
                // before << 1.
                band.scratchValue = baseStep * baseStep * (float)Math.Pow(2d, band.GainExponent - band.Level << 1) * band.Norm * band.Norm;
                return;
            }

            // All other leaves get baseStep^2 alone.
            band.scratchValue = baseStep * baseStep;
            return;
        }

        UpdateWeight((CellRange)band.GetTopLeft(), component);
        UpdateWeight((CellRange)band.GetTopRight(), component);
        UpdateWeight((CellRange)band.GetBottomLeft(), component);
        UpdateWeight((CellRange)band.GetBottomRight(), component);
        band.scratchValue = 1f;
    }

    public static int EncodeExponent(float step)
    {
        // For 0 < step <= 1, exponent = ceil(-log2 step), so step * 2^exponent lies in [1, 2) and
        // its rounded fraction becomes the mantissa. For step 0.75, the exponent is 1, 0.75 * 2 =
        // 1.5, the mantissa is round(0.5 * 2048) = 1024, and the encoding is 1 << 11 | 1024 =
        // 3072.
        int exponent = (int)Math.Ceiling(-Math.Log((double)step) / Log2);
        if (exponent > MaxExponent)
        {
            // Exponents above 31 do not fit in 5 bits, so they clamp to 31 with a mantissa of 0.
            return MaxExponent << 11;
        }

        // -step * (-1 << exponent) equals step * 2^exponent.
        return exponent << 11 | (int)((-step * (-1 << exponent) - 1f) * 2048f + 0.5f);
    }

    private static float DecodeExponent(int encoded)
    {
        // Inverse of EncodeExponent: (1 + mantissa / 2048) / 2^exponent, written with both signs
        // negated. 3072 decodes to (1 + 0.5) / 2 = 0.75.
        return (-1f - (encoded & MantissaMask) / 2048f) / (-1 << (encoded >> 11 & MaxExponent));
    }

    public override int ComputeExponent(int component)
    {
        // Makes the same case choice as DecodeBlock and returns the largest restart value any leaf
        // band would get.
        BlockInfo root = GetBlockInfo(CurrentTile, component);
        if (IsFloatingCase(CurrentTile, component))
        {
            return GetMaxBitsReversible(root, component);
        }

        if (IsScaled(CurrentTile, component))
        {
            return GetMaxBitsDerived(root, CurrentTile, component);
        }

        return GetMaxBitsExpounded(root, CurrentTile, component);
    }

    private int GetMaxBitsReversible(BlockInfo band, int component)
    {
        int max = 0;
        int guardCount = (int)guardBits.GetValue(CurrentTile, component);
        if (!band.HasChildren)
        {
            // The leaf value matches DecodeBlock's floating-case restart.
            return guardCount - 1 + ((ICounterSet)Source).Scale(component) + band.GainExponent;
        }

        // The initial 0 in max is overwritten by the top-left result, so the maximum can be
        // negative. Children are compared in the order top-left, bottom-left, top-right,
        // bottom-right.
        max = GetMaxBitsReversible(band.GetTopLeft(), component);
        int candidate = GetMaxBitsReversible(band.GetBottomLeft(), component);
        if (candidate > max)
        {
            max = candidate;
        }

        candidate = GetMaxBitsReversible(band.GetTopRight(), component);
        if (candidate > max)
        {
            max = candidate;
        }

        candidate = GetMaxBitsReversible(band.GetBottomRight(), component);
        if (candidate > max)
        {
            max = candidate;
        }

        return max;
    }

    private int GetMaxBitsDerived(BlockInfo band, int tile, int component)
    {
        int max = 0;
        int guardCount = (int)guardBits.GetValue(tile, component);
        float baseStep;
        if (!band.HasChildren)
        {
            baseStep = (float)stepSizes.GetValue(tile, component);
            // The leaf value matches DecodeBlock's scaled-case restart.
            return guardCount - 1 + band.Level - (int)System.Math.Floor(System.Math.Log((double)baseStep) / Log2);
        }

        max = GetMaxBitsDerived(band.GetTopLeft(), tile, component);
        int candidate = GetMaxBitsDerived(band.GetBottomLeft(), tile, component);
        if (candidate > max)
        {
            max = candidate;
        }

        candidate = GetMaxBitsDerived(band.GetTopRight(), tile, component);
        if (candidate > max)
        {
            max = candidate;
        }

        candidate = GetMaxBitsDerived(band.GetBottomRight(), tile, component);
        if (candidate > max)
        {
            max = candidate;
        }

        return max;
    }

    private int GetMaxBitsExpounded(BlockInfo band, int tile, int component)
    {
        int max = 0;
        int guardCount = (int)guardBits.GetValue(tile, component);
        float baseStep;
        if (!band.HasChildren)
        {
            baseStep = (float)stepSizes.GetValue(tile, component);
            // The leaf value matches DecodeBlock's step-and-norm restart; the band is cast to
            // CellRange to read Norm.
            return guardCount - 1 - (int)System.Math.Floor(System.Math.Log((double)(baseStep / (((CellRange)band).Norm * (1 << band.GainExponent)))) / Log2);
        }

        max = GetMaxBitsExpounded(band.GetTopLeft(), tile, component);
        int candidate = GetMaxBitsExpounded(band.GetBottomLeft(), tile, component);
        if (candidate > max)
        {
            max = candidate;
        }

        candidate = GetMaxBitsExpounded(band.GetTopRight(), tile, component);
        if (candidate > max)
        {
            max = candidate;
        }

        candidate = GetMaxBitsExpounded(band.GetBottomRight(), tile, component);
        if (candidate > max)
        {
            max = candidate;
        }

        return max;
    }
}
