/// <summary>
/// Softens the edge of a binary ImageMask into an ImageGrayscaleMask. Feather checks the settings
/// and either converts the mask directly or builds an instance whose BuildFeatheredMask scans a
/// region around the selection. For pixels just outside the mask, it asks ComputeOpacity for a
/// value. ComputeOpacity sums neighbour opacities over a weighted disc of offsets from BuildDeltas,
/// which Accumulate collects into a FeatherAccumulator passed by ref.
/// </summary>
internal sealed class FeatherMaskBuilder
{
    private readonly SelneNo.MagicWand.ImageMasks.ImageMask _mask;
    private readonly SelneNo.MagicWand.ImageMasks.FeatheringMode _mode;
    private readonly int _size;

    private FeatherMaskBuilder(SelneNo.MagicWand.ImageMasks.ImageMask mask, SelneNo.MagicWand.ImageMasks.FeatheringSettings settings)
    {
        this._mask = mask;
        this._mode = settings.Mode;
        this._size = settings.Size;
    }

    /// <summary>
    /// Null settings fall back to defaults and a negative Size throws. Mode None or Size 0 returns
    /// the mask converted as is, so only a positive Size with another mode reaches
    /// BuildFeatheredMask.
    /// </summary>
    public static SelneNo.MagicWand.ImageMasks.ImageGrayscaleMask Feather(SelneNo.MagicWand.ImageMasks.ImageMask mask, SelneNo.MagicWand.ImageMasks.FeatheringSettings settings)
    {
        if (settings == null)
        {
            settings = new SelneNo.MagicWand.ImageMasks.FeatheringSettings();
        }

        if (settings.Size < 0) throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312910819), new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312910739)));
        if (settings.Mode == SelneNo.MagicWand.ImageMasks.FeatheringMode.None || settings.Size == 0) return SelneNo.MagicWand.ImageMasks.ImageGrayscaleMask.FromImageMask(mask);

        FeatherMaskBuilder builder = new FeatherMaskBuilder(mask, settings);
        return builder.BuildFeatheredMask();
    }
    private SelneNo.MagicWand.ImageMasks.ImageGrayscaleMask BuildFeatheredMask()
    {
        // Pixels opaque in the source mask become 255. Pixels outside it but inside the inflated
        // copy get a computed opacity, and all others keep the value FromMask produced.
        SelneNo.MagicWand.ImageMasks.ImageGrayscaleMask result = SelneNo.MagicWand.ImageMasks.ImageGrayscaleMask.FromMask(this._mask);
        SelneNo.MagicWand.ImageMasks.ImageMask inflatedMask = this._mask.Clone() as SelneNo.MagicWand.ImageMasks.ImageMask;
        SelneNo.Rectangle rectangle = this.GetProcessingBounds(this._size);
        System.Collections.Generic.List<WeightedOffset> distSortedDeltas = this.BuildDeltas(this._size);
        // The copy grows by size * 1.4142 rounded, e.g. size 5 gives Convert.ToInt32(7.071) = 7,
        // and this decides which non-opaque pixels get computed.
        inflatedMask.Inflate(System.Convert.ToInt32((double)this._size * 1.4142));
        for (int i = rectangle.Top; i < rectangle.Bottom; i++)
        {
            for (int j = rectangle.Left; j < rectangle.Right; j++)
            {
                if (this._mask.IsOpaque(j, i))
                {
                    result[j, i] = byte.MaxValue;
                }
                else
                {
                    if (inflatedMask.IsOpaque(j, i))
                    {
                        result[j, i] = this.ComputeOpacity(j, i, distSortedDeltas);
                    }
                }
            }
        }

        return result;
    }
    /// <summary>
    /// Grows the selection bounds by size on each side and clips them to the mask bounds, so the
    /// scan stops size pixels past the selection even where the inflated copy reaches farther.
    /// </summary>
    private SelneNo.Rectangle GetProcessingBounds(int size)
    {
        SelneNo.Rectangle selectionBounds = this._mask.SelectionBounds;
        selectionBounds.Inflate(size, size);
        selectionBounds.Intersect(this._mask.Bounds);
        return selectionBounds;
    }
    /// <summary>
    /// MathematicallyCorrect returns the plain mean of the sampled opacities. Other modes take the
    /// larger of twice the plain mean and twice the weighted mean, capped at 255: sums of 300 over
    /// 4 samples give 150 and 1000 over weight 10 give 200, so 200 is returned.
    /// </summary>
    private byte ComputeOpacity(int x, int y, System.Collections.Generic.List<WeightedOffset> distSortedDeltas)
    {
        FeatherMaskBuilder.FeatherAccumulator accumulator;
        accumulator.X = x;
        accumulator.Owner = this;
        accumulator.Y = y;
        accumulator.OpacitySum = 0;
        accumulator.SampleCount = 0;
        accumulator.WeightedOpacity = 0;
        accumulator.WeightTotal = 0;
        this.Accumulate(distSortedDeltas, ref accumulator);
        if (this._mode == SelneNo.MagicWand.ImageMasks.FeatheringMode.MathematicallyCorrect)
        {
            return (byte)(accumulator.OpacitySum / accumulator.SampleCount);
        }

        int num4 = 2 * accumulator.OpacitySum / accumulator.SampleCount > 2 * accumulator.WeightedOpacity / accumulator.WeightTotal ? (2 * accumulator.OpacitySum / accumulator.SampleCount) : (2 * accumulator.WeightedOpacity / accumulator.WeightTotal);
        return (byte)((num4 <= 255) ? num4 : 255);
    }
    /// <summary>
    /// Offsets fill a disc of radius maxLength, since row i spans columns plus or minus
    /// floor(sqrt(maxLength^2 - i^2)). For maxLength 3, row 0 has 7 columns and rows plus or minus
    /// 3 have only column 0. Weight follows max(|i|,|j|): 10*maxLength at 1, 5*maxLength at 2,
    /// otherwise maxLength + 1 - distance, so the centre gets 4 and distance 3 gets 1.
    /// </summary>
    private System.Collections.Generic.List<WeightedOffset> BuildDeltas(int maxLength)
    {
        System.Collections.Generic.List<WeightedOffset> list = new System.Collections.Generic.List<WeightedOffset>();
        for (int i = -1 * maxLength; i <= maxLength; i++)
        {
            int num = (int)System.Math.Sqrt((double)(maxLength * maxLength - i * i));
            for (int j = -1 * num; j <= num; j++)
            {
                int distance = System.Math.Abs(i) > System.Math.Abs(j) ? System.Math.Abs(i) : System.Math.Abs(j);
                switch (distance)
                {
                case 1:
                    list.Add(new WeightedOffset(j, i, 10 * maxLength));
                    break;
                case 2:
                    list.Add(new WeightedOffset(j, i, 5 * maxLength));
                    break;
                default:
                    list.Add(new WeightedOffset(j, i, maxLength + 1 - distance));
                    break;
                }
            }
        }

        return list;
    }
    /// <summary>
    /// Neighbours outside 0..Width-1 or 0..Height-1 are skipped, and opacity is read from the
    /// original mask, not the inflated one. Each offset only adds to the sums, so list order does
    /// not change the result.
    /// </summary>
    private void Accumulate(System.Collections.Generic.List<WeightedOffset> distSortedDeltas, ref FeatherMaskBuilder.FeatherAccumulator arg)
    {
        foreach (WeightedOffset current in distSortedDeltas)
        {
            if (arg.X + current.qyv < 0)
            {
                continue;
            }
            if (arg.X + current.qyv >= this._mask.Width || arg.Y + current.qyw < 0 || arg.Y + current.qyw >= this._mask.Height)
            {
                continue;
            }

            byte byteOpacity = this._mask.GetByteOpacity(arg.X + current.qyv, arg.Y + current.qyw);
            arg.WeightedOpacity = arg.WeightedOpacity + current.qyx * byteOpacity;
            arg.WeightTotal = arg.WeightTotal + current.qyx;
            arg.OpacitySum = arg.OpacitySum + byteOpacity;
            arg.SampleCount = arg.SampleCount + 1;
        }
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    private struct FeatherAccumulator
    {
        public int X;
        public FeatherMaskBuilder Owner;
        public int Y;
        public int WeightedOpacity;
        public int WeightTotal;
        public int OpacitySum;
        public int SampleCount;
    }
}
