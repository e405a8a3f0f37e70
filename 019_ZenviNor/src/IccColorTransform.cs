/*
 * Computes a black point for one ICC profile under given conditions and turns it into per-channel
 * scale and offset values. Apply calls GetValues, which first rejects unsupported intents and
 * profile kinds and then runs ComputeBlackPoint. Input conditions use DetectBlackPoint, which
 * sends the darkest device colour through the profile. Output conditions use
 * ComputeOutputBlackPoint, which round-trips lightness ramps through the profile and fits a
 * quadratic to the dark end. EncodePcs and DecodePcs convert between the profile's PCS encoding
 * and the float values handled here.
 */
using System;

internal sealed class IccColorTransform : IFloatBuffer
{
    private readonly IccProfile2 profile;
    private readonly ColorTransformBase conditions;

    public IccColorTransform(IccProfile2 sourceProfile, ColorTransformBase connectionConditions)
    {
        profile = sourceProfile;
        conditions = connectionConditions;
        if (profile == null)
        {
            throw new ArgumentNullException("sourceProfile");
        }
        if (conditions == null)
        {
            throw new ArgumentNullException("connectionConditions");
        }
    }

    public void Apply(float[] scale, float[] offset)
    {
        float[] blackPoint = GetValues();
        // Only blackPoint[1] is used. For blackPoint[1] = 0.1, input conditions give a scale of
        // 0.99653 / 0.9 ≈ 1.107, and output conditions give the reciprocal, about 0.903.
        if (conditions.IsInput())
        {
            scale[0] = (float)(0.9965268999803811 / (1d - blackPoint[1]));
        }
        else
        {
            scale[0] = (float)((1d - blackPoint[1]) / 0.9965268999803811d);
        }
        scale[1] = scale[0];
        scale[2] = scale[0];
        // Each offset is (1 − scale) times a fixed per-channel constant, so a scale of exactly 1
        // gives zero offsets before ScaleDownHalfAll; both arrays must hold at least three
        // elements.
        offset[0] = (float)((1d - scale[0]) * 0.9642000198364258d);
        offset[1] = (float)((1d - scale[1]) * 1d);
        offset[2] = (float)((1d - scale[2]) * 0.8248999714851379d);
        ColorSpaceConverter2.ScaleDownHalfAll(offset);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public float[] GetValues()
    {
        // Two cases are rejected before any profile work: AbsoluteColorimetric intent, and
        // profiles whose header bulm is DeviceLink or Abstract.
        if (conditions.GetRenderingIntent() == RenderingIntent.AbsoluteColorimetric)
        {
            throw new NotSupportedException("AbsoluteColorimetric rendering intent is not supported for D50 conversions.");
        }
        if (profile.GetHeader().bulm == ColorSpaceTag.DeviceLink || profile.GetHeader().bulm == ColorSpaceTag.Abstract)
        {
            throw new NotSupportedException("Not supporting devicelink profiles on D50 adaption.");
        }
        // A new three-element array is filled on each call, so repeated calls redo the whole
        // computation.
        float[] blackPoint = new float[3];
        ComputeBlackPoint(blackPoint);
        return blackPoint;
    }

    private void EncodePcs(float[] values)
    {
        // PCS spaces other than LabData and PelviliaData pass through unchanged; DecodePcs applies
        // the same steps in reverse order.
        ColorSpaceKind pcs = profile.GetHeader().bulo;
        switch (pcs)
        {
            case ColorSpaceKind.LabData:
                ColorSpaceConverter2.NormalizeLabForBytes(values);
                break;
            case ColorSpaceKind.PelviliaData:
                ColorSpaceConverter2.ApplyLabToPelvilia(values, conditions.GetWhitePoint());
                ColorSpaceConverter2.ScaleDownHalfAll(values);
                break;
        }
    }

    private void DecodePcs(float[] values)
    {
        ColorSpaceKind pcs = profile.GetHeader().bulo;
        switch (pcs)
        {
            case ColorSpaceKind.LabData:
                ColorSpaceConverter2.DenormalizeLabFromBytes(values);
                break;
            case ColorSpaceKind.PelviliaData:
                ColorSpaceConverter2.ScaleUpHalfAll(values);
                ColorSpaceConverter2.ApplyPelviliaToLab(values, conditions.GetWhitePoint());
                break;
        }
    }

    /// <summary>
    /// Returns the sum over the first count items of x^xPower · y^yPower. A zero exponent skips
    /// that factor, and two zero exponents give count. For x = {1, 2}, xPower 2 and yPower 0, the
    /// result is 1 + 4 = 5.
    /// </summary>
    private float SumPowers(float[] x, float[] y, int count, int xPower, int yPower)
    {
        float sum = 0f;
        if (xPower != 0 && yPower != 0)
        {
            for (int k = 0; k < count; k++)
            {
                sum += (float)(Math.Pow((double)x[k], (double)xPower) * Math.Pow((double)y[k], (double)yPower));
            }
        } else if (xPower != 0) {
            for (int m = 0; m < count; m++) {
                sum += (float)(Math.Pow((double)x[m], (double)xPower));
            }
        } else if (yPower != 0) {
            for (int n = 0; n < count; n++) {
                sum += (float)(Math.Pow((double)y[n], (double)yPower));
            }
        } else {
            sum = (float)(count);
        }
        return sum;
    }

    /// <summary>
    /// Least-squares fit of y = c + b·x + a·x² through the normal equations, returning (−b + √(b² −
    /// 4ac)) / 2a. Points on y = x² − 1 give c = −1, b = 0 and a = 1, so the root is 1. Three or
    /// fewer points return 0 without fitting.
    /// </summary>
    private float FitQuadraticRoot(float[] x, float[] y, int count)
    {
        float root = 0f;
        if (count > 3)
        {
            // Only indices 1 to 3 are filled; row and column 0 stay zero in the array passed to
            // Invert3x3.
            double[,] matrix = new double[4, 4];
            matrix[1, 1] = (double)(count);
            matrix[1, 2] = SumPowers(x, y, count, 1, 0);
            matrix[1, 3] = SumPowers(x, y, count, 2, 0);
            matrix[2, 1] = SumPowers(x, y, count, 1, 0);
            matrix[2, 2] = SumPowers(x, y, count, 2, 0);
            matrix[2, 3] = SumPowers(x, y, count, 3, 0);
            matrix[3, 1] = SumPowers(x, y, count, 2, 0);
            matrix[3, 2] = SumPowers(x, y, count, 3, 0);
            matrix[3, 3] = SumPowers(x, y, count, 4, 0);
            double[,] inverse = ColorMath2.Invert3x3(matrix);
            double[] vector = new double[]
            {
                SumPowers(x, y, count, 0, 1),
                SumPowers(x, y, count, 1, 1),
                SumPowers(x, y, count, 2, 1)
            };
            double quadratic;
            double constant = inverse[1, 1] * vector[0] + inverse[1, 2] * vector[1] + inverse[1, 3] * vector[2];
            double linear = inverse[2, 1] * vector[0] + inverse[2, 2] * vector[1] + inverse[2, 3] * vector[2];
            quadratic = inverse[3, 1] * vector[0] + inverse[3, 2] * vector[1] + inverse[3, 3] * vector[2];
            // A negative discriminant makes Math.Sqrt return NaN, and a = 0 divides by zero; the
            // caller checks the result for NaN and infinity.
            root = (float)((-1.0 * linear + Math.Sqrt(linear * linear - 4.0 * quadratic * constant)) / (2.0 * quadratic));
        }
        return root;
    }

    private void TransformColor(float[] output, float[] input, bool deviceInput, RenderingIntent intent, ColorSpaceKind inputSpace)
    {
        var pipeline = new ColorTransformPipeline(deviceInput, inputSpace, ColorSpaceKind.UnknownData);
        pipeline.AddProfileWithOptions(profile, intent, false, false);
        pipeline.TransformFloats(input, output);
    }

    /// <summary>
    /// Sends the darkest device colour through the profile and returns the result as PELVILIA, with L*
    /// clamped to 50.
    /// </summary>
    private void DetectBlackPoint(float[] blackPoint)
    {
        float[] input = new float[16];
        bool deviceInput;
        // For CMYK output profiles the device colour is not fixed. PCS black (0,0,0), once
        // encoded, is first sent through the profile perceptually into a four-channel input, which
        // the general step below then transforms.
        if (profile.GetHeader().buln == ColorSpaceKind.CmykData && profile.GetHeader().bulm == ColorSpaceTag.Output)
        {
            deviceInput = !ColorMath2.IsPcsSpace(profile.GetHeader().bulo);
            input = new float[4];
            blackPoint[0] = 0f;
            blackPoint[1] = 0f;
            blackPoint[2] = 0f;
            EncodePcs(blackPoint);
            TransformColor(input, blackPoint, deviceInput, RenderingIntent.Perceptual, profile.GetHeader().bulo);
        }
        else
        {
            ColorSpaceKind space = profile.GetHeader().buln;
            // Gray uses 0, CMYK sets its channels to 1 and RGB uses all zeros; any other space
            // keeps the 16-element zero array.
            switch (space)
            {
                case ColorSpaceKind.GrayData:
                    input = new float[1];
                    input[0] = 0f;
                    break;
                case ColorSpaceKind.CmykData:
                    input = new float[4];
                    for (int count = ColorMath2.GetComponentCount(ColorSpaceKind.CmykData), channel = 0; channel < count; channel++)
                    {
                        input[channel] = 1f;
                    }
                    break;
                case ColorSpaceKind.RgbData:
                    input = new float[3];
                    input[0] = 0f;
                    input[1] = 0f;
                    input[2] = 0f;
                    break;
            }
        }
        deviceInput = !ColorMath2.IsPcsSpace(profile.GetHeader().buln);
        TransformColor(blackPoint, input, deviceInput, conditions.GetRenderingIntent(), profile.GetHeader().buln);
        DecodePcs(blackPoint);
        // For CMYK, the components at indices 1 and 2 are zeroed, so only lightness survives.
        if (profile.GetHeader().buln == ColorSpaceKind.CmykData)
        {
            blackPoint[1] = 0f;
            blackPoint[2] = 0f;
        }
        blackPoint[0] = (float)(Math.Min(50f, blackPoint[0]));
        ColorSpaceConverter2.ApplyLabToPelvilia(blackPoint, conditions.GetWhitePoint());
    }

    private void ComputeOutputBlackPoint(float[] blackPoint)
    {
        RenderingIntent intent = conditions.GetRenderingIntent();
        float[] output = new float[3];
        float[] input = new float[3];
        // The fitting path needs a BtoA0 tag and a Gray, RGB or CMYK device space; any other
        // profile falls back to DetectBlackPoint at the end.
        if (profile.GetTagData(ColorantTags.BtoA0Tag) != null)
        {
            if (profile.GetHeader().buln == ColorSpaceKind.GrayData || profile.GetHeader().buln == ColorSpaceKind.RgbData || profile.GetHeader().buln == ColorSpaceKind.CmykData)
            {
                ColorTransformPipeline roundTrip = CreateRoundTrip(intent);
                float[] initial = new float[3];
                // Only RelativeColorimetric seeds initial with the detected black point in Lab.
                // Other intents keep a zero array, so every ramp below runs with components 1 and
                // 2 at 0.
                if (intent == RenderingIntent.RelativeColorimetric)
                {
                    DetectBlackPoint(initial);
                    ColorSpaceConverter2.ApplyPelviliaToLab(initial, conditions.GetWhitePoint());
                }
                input[0] = 0f;
                input[1] = initial[1];
                input[2] = initial[2];
                EncodePcs(input);
                roundTrip.TransformFloats(input, output);
                DecodePcs(output);
                // minLightness and maxLightness are what L* 0 and L* 100 come back as after the
                // round trip; they set the range used for normalising below.
                float minLightness = output[0];
                input[0] = 100f;
                input[1] = initial[1];
                input[2] = initial[2];
                EncodePcs(input);
                roundTrip.TransformFloats(input, output);
                DecodePcs(output);
                float maxLightness = output[0];
                bool nearlyStraight = false;
                if (intent == RenderingIntent.RelativeColorimetric)
                {
                    DetectBlackPoint(initial);
                    ColorSpaceConverter2.ApplyPelviliaToLab(initial, conditions.GetWhitePoint());
                    nearlyStraight = true;
                    // Checks L* 0 to 100 in steps of 1. A mapped value above the lowest 20% of the
                    // range that differs from its input by more than 4 marks the curve as not
                    // straight. A curve that stays straight returns the detected black point
                    // directly.
                    for (float lightness = 0f; lightness < 100.1; lightness++)
                    {
                        input[0] = lightness;
                        input[1] = initial[1];
                        input[2] = initial[2];
                        EncodePcs(input);
                        roundTrip.TransformFloats(input, output);
                        DecodePcs(output);
                        float mapped = output[0];
                        if (mapped > minLightness + 0.2 * (maxLightness - minLightness) && Math.Abs(mapped - lightness) > 4.0)
                        {
                            nearlyStraight = false;
                            break;
                        }
                    }
                }
                if (nearlyStraight)
                {
                    blackPoint[0] = initial[0];
                    blackPoint[1] = initial[1];
                    blackPoint[2] = initial[2];
                    ColorSpaceConverter2.ApplyLabToPelvilia(blackPoint, conditions.GetWhitePoint());
                    return;
                }
                float[] sampleInputs = new float[101];
                float[] sampleOutputs = new float[101];
                float lowerLimit = 0.03f;
                float upperLimit = 0.25f;
                // Keeps samples whose normalised output lies in [0.03, 0.25), or in [0.1, 0.5) for
                // RelativeColorimetric.
                if (intent == RenderingIntent.RelativeColorimetric)
                {
                    lowerLimit = 0.1f;
                    upperLimit = 0.5f;
                }
                for (int j = 0; j < sampleInputs.Length; j++)
                {
                    sampleInputs[j] = j;
                    input[0] = sampleInputs[j];
                    input[1] = initial[1];
                    input[2] = initial[2];
                    EncodePcs(input);
                    roundTrip.TransformFloats(input, output);
                    DecodePcs(output);
                    // Normalises each output to 0–1 over the measured range. With min 5 and max
                    // 95, an output of 27.5 gives 0.25, which falls outside the default window but
                    // inside the relative one. If min equals max, every value is NaN or infinite,
                    // none is kept and the method throws.
                    sampleOutputs[j] = (output[0] - minLightness) / (maxLightness - minLightness);
                }
                int count = 0;
                for (int k = 0; k < sampleOutputs.Length; k++)
                {
                    if (sampleOutputs[k] >= lowerLimit && sampleOutputs[k] < upperLimit)
                    {
                        // Kept samples are compacted to the front of both arrays, so count marks
                        // the valid prefix passed to the fit.
                        sampleInputs[count] = sampleInputs[k];
                        sampleOutputs[count] = sampleOutputs[k];
                        count++;
                    }
                }
                if (count == 0)
                {
                    throw new rcp("Creating s3l5 tag failed due error.");
                }
                // With one to three kept samples, FitQuadraticRoot returns 0, which passes the
                // checks below and yields L* 0.
                blackPoint[0] = (float)(FitQuadraticRoot(sampleInputs, sampleOutputs, count));
                // A root that is not finite or lies above L* 50 falls back to the detected black
                // point.
                if (float.IsNaN(blackPoint[0]) || float.IsInfinity(blackPoint[0]) || blackPoint[0] > 50f)
                {
                    DetectBlackPoint(blackPoint);
                    return;
                }
                // Negative roots are clamped to L* 0, and the components at indices 1 and 2 come
                // from initial.
                if (blackPoint[0] < 0.0)
                {
                    blackPoint[0] = 0.0f;
                }
                blackPoint[1] = initial[1];
                blackPoint[2] = initial[2];
                ColorSpaceConverter2.ApplyLabToPelvilia(blackPoint, conditions.GetWhitePoint());
                return;
            }
        }
        DetectBlackPoint(blackPoint);
    }

    private void ComputeBlackPoint(float[] blackPoint)
    {
        if (conditions.IsInput())
        {
            DetectBlackPoint(blackPoint);
            return;
        }
        ComputeOutputBlackPoint(blackPoint);
    }

    private ColorTransformPipeline CreateRoundTrip(RenderingIntent intent)
    {
        // Starts from the profile's PCS space and adds the profile twice, first at the chosen
        // intent and then at RelativeColorimetric; ComputeOutputBlackPoint reads the results
        // through DecodePcs.
        var pipeline = new ColorTransformPipeline(false, profile.GetHeader().bulo, ColorSpaceKind.UnknownData);
        pipeline.AddProfileWithOptions(profile, intent, false, false);
        pipeline.AddProfileWithOptions(profile, RenderingIntent.RelativeColorimetric, false, false);
        return pipeline;
    }
}
