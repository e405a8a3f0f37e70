/// <summary>
/// Curve adjustment read from a layer descriptor. It holds input levels, an output range, two
/// enable flags and a curve sampler, and MapValue uses these to map a value into curve samples.
/// </summary>
internal sealed class CurveAdjustment : LayerSourceBinding
{
    private float[] inputLevels;

    private float[] outputLevels;

    private CurveSampler curveSampler;

    private bool[] enabledFlags;

    public CurveAdjustment(NamedChildren descriptor, ResourceRegistry structure) : base(descriptor, structure)
    {
        resource = adl.Curves;
        LoadSettings();
    }
    internal float[] InputLevels()
    {
        return inputLevels;
    }
    internal float[] OutputLevels()
    {
        return outputLevels;
    }
    internal bool[] GetEnabledFlags()
    {
        return enabledFlags;
    }
    private void LoadSettings()
    {
        ArrayObject result;
        // Each array is created only when its child is present, so a missing child leaves it null.
        // Entries that are not of the expected type stay 0 or false.
        if (document.TryGetChild(StringTable.DecodeString(2109498517), out result))
        {
            this.inputLevels = new float[6];

            for (int i = 0; i < result.aifi().Length; i++)
            {
                if (result.aifi()[i] is NumericValue3)
                {
                    this.inputLevels[i] = (float)((NumericValue3)result.aifi()[i]).GetValue();
                }
            }
        }
        ArrayObject result2;
        if (document.TryGetChild(StringTable.DecodeString(2109498502), out result2))
        {
            this.outputLevels = new float[2];

            for (int i = 0; i < result2.aifi().Length; i++)
            {
                if (result2.aifi()[i] is NumericValue3)
                {
                    this.outputLevels[i] = (float)((NumericValue3)result2.aifi()[i]).GetValue();
                }
            }
        }
        ArrayObject result3;
        if (document.TryGetChild(StringTable.DecodeString(2109498547), out result3))
        {
            this.enabledFlags = new bool[2];

            for (int i = 0; i < result3.aifi().Length; i++)
            {
                if (result3.aifi()[i] is FlagOption)
                {
                    this.enabledFlags[i] = ((FlagOption)result3.aifi()[i]).Enabled();
                }
            }
        }
        IndexPairKey result4;
        if (document.TryGetChild(StringTable.DecodeString(2109498556), out result4))
        {
            // The key is resolved through the context and the result is cast to NamedChildren,
            // which gives null for any other type, before the sampler is built from it.
            NamedChildren start = context.Resolve(result4.ToKey()).arxm() as NamedChildren;
            this.curveSampler = TransformFactory.CreateTransform(start, this.context, null);
        }
    }
    /// <summary>
    /// Needs outputLevels, enabledFlags and curveSampler to have been loaded. Returns null when x
    /// lies outside the output range on a side whose flag is false.
    /// </summary>
    internal double[] MapValue(double x, int solidColorSegmentsCount)
    {
        // Below the range, the sampler is given the normalized start 0.
        if (x < outputLevels[0])
        {
            if (enabledFlags[0] == false)
                return null;
            else
                return curveSampler.acnb(0.0, solidColorSegmentsCount);
        }
        if (x > outputLevels[1])
        {
            if (enabledFlags[1] == false)
                return null;
            else
                return curveSampler.acnb(1.0, solidColorSegmentsCount);
        }
        // Inside the range, x is scaled to 0..1: with levels 10 and 60, x = 35 gives 25 / 50 =
        // 0.5.
        double y = (x - outputLevels[0]) / (outputLevels[1] - outputLevels[0]);
        return curveSampler.acnb(y, solidColorSegmentsCount);
    }
}
