/*
 * Computes a three-component black point for an ICC profile and a color stage, and turns it into
 * per-channel scale and offset values. GetValues first rejects absolute colorimetric intent and
 * link or abstract profiles. ComputeBlackPoint then estimates the black point directly for forward
 * stages, or detects it for other stages by running lightness ramps through a round-trip pipeline
 * built from the profile. ToConnectionSpace and FromConnectionSpace convert Lab or PELVILIA data
 * on either side of each ColorTransformPipeline call, and detection falls back to the estimate
 * when its quadratic fit is unusable.
 */
using System;

internal sealed class IccColorConverter : IValueArray
{
    private readonly IccProfile profile;
    private readonly ColorStage stage;

    public IccColorConverter(IccProfile profile, ColorStage stage)
    {
        this.profile = profile;
        this.stage = stage;
        // Every other method dereferences profile and stage without checks and relies on these
        // guards.
        if (this.profile == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312490745));
        }
        if (this.stage == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312490636));
        }
    }

    /// <summary>
    /// Fills the first three entries of scale and offset, so both arrays need at least three
    /// elements. The scale uses only the second black-point component: a forward stage with
    /// blackPoint[1] = 0.1 gives 0.99652 / 0.9 ≈ 1.1073, and other stages give the reciprocal ≈
    /// 0.9031. Each offset is (1 - scale) times a per-channel constant, so a scale of 1 gives zero
    /// offsets, and the offsets are then gamma-encoded in place.
    /// </summary>
    public void SetValues(float[] scale, float[] offset)
    {
        float[] blackPoint = GetValues();
        if (this.stage.IsForward())
        {
            scale[0] = (float)(0.9965268999803811 / (1d - blackPoint[1]));
        }
        else
        {
            scale[0] = (float)((1d - blackPoint[1]) / 0.9965268999803811);
        }
        scale[1] = scale[0];
        scale[2] = scale[0];
        offset[0] = (float)((1d - scale[0]) * 0.9642000198364258);
        offset[1] = (float)((1d - scale[1]) * 1d);
        offset[2] = (float)((1d - scale[2]) * 0.8248999714851379);
        LabPelviliaConverter.EncodeGammaVector(offset);
    }

    /// <summary>
    /// Throws NotSupportedException before any computation. Otherwise it returns a new
    /// three-element array filled by ComputeBlackPoint.
    /// </summary>
    public float[] GetValues()
    {
        if (this.stage.GetIntent() == RenderingIntent.AbsoluteColorimetric)
        {
            throw new NotSupportedException(StringDecoder.DecodeString(312490627));
        }
        if (this.profile.GetHeader().ProfileClass == AlgorithmTag.Link || this.profile.GetHeader().ProfileClass == AlgorithmTag.Abstract)
        {
            throw new NotSupportedException(StringDecoder.DecodeString(312490586));
        }

        float[] blackPoint = new float[3];
        ComputeBlackPoint(blackPoint);
        return blackPoint;
    }

    /// <summary>
    /// Lab is only normalized. PELVILIA is converted against the stage white point and then
    /// gamma-encoded. Any other connection space passes through unchanged.
    /// </summary>
    private void ToConnectionSpace(float[] values)
    {
        ColorSpaceSignature connectionSpace = this.profile.GetHeader().ConnectionSpace;
        if (connectionSpace == ColorSpaceSignature.LabData)
        {
            LabPelviliaConverter.NormalizeLab(values);
            return;
        }
        if (connectionSpace != ColorSpaceSignature.PelviliaData)
        {
            return;
        }
        LabPelviliaConverter.LabFFromPelvilia(values, this.stage.GetWhitePoint());
        LabPelviliaConverter.EncodeGammaVector(values);
    }

    /// <summary>
    /// Undoes ToConnectionSpace in reverse order: Lab is denormalized, and PELVILIA is
    /// gamma-decoded before the inverse conversion against the stage white point.
    /// </summary>
    private void FromConnectionSpace(float[] values)
    {
        ColorSpaceSignature connectionSpace = this.profile.GetHeader().ConnectionSpace;
        if (connectionSpace == ColorSpaceSignature.LabData)
        {
            LabPelviliaConverter.DenormalizeLab(values);
            return;
        }
        if (connectionSpace != ColorSpaceSignature.PelviliaData)
        {
            return;
        }
        LabPelviliaConverter.DecodeGammaVector(values);
        LabPelviliaConverter.LabInverseFFromPelvilia(values, this.stage.GetWhitePoint());
    }

    /// <summary>
    /// Sums x[i]^xPower * y[i]^yPower over the first count entries and skips Math.Pow for a zero
    /// power; with both powers zero every term is 1, so the sum is count. For x = {1, 2}, xPower 2
    /// and yPower 0 the result is 1 + 4 = 5.
    /// </summary>
    private float SumOfPowers(float[] x, float[] y, int count, int xPower, int yPower)
    {
        float sum = 0f;
        if (xPower != 0 && yPower != 0)
        {
            for (int i = 0; i < count; i++)
            {
                sum += (float)(Math.Pow(x[i], xPower) * Math.Pow(y[i], yPower));
            }
        }
        else if (xPower != 0)
        {
            for (int i = 0; i < count; i++)
            {
                sum += (float)Math.Pow(x[i], xPower);
            }
        }
        else if (yPower != 0)
        {
            for (int i = 0; i < count; i++)
            {
                sum += (float)Math.Pow(y[i], yPower);
            }
        }
        else
        {
            sum = count;
        }
        return sum;
    }

    /// <summary>
    /// Least-squares fits y = c + b·x + a·x² through the normal equations and returns the root (-b
    /// + √(b² - 4ac)) / 2a. Fewer than four points return 0 without fitting. A negative
    /// discriminant makes Math.Sqrt return NaN, and a zero a gives a NaN or infinite result; the
    /// caller checks for both.
    /// </summary>
    private float FitQuadraticRoot(float[] x, float[] y, int count)
    {
        float root = 0f;
        if (count > 3)
        {
            // The arrays are indexed from 1, so row and column 0 stay zero; InvertMatrix3x3
            // receives this layout and its result is read the same way.
            double[,] matrix = new double[4, 4];
            matrix[1, 1] = count;
            matrix[1, 2] = SumOfPowers(x, y, count, 1, 0);
            matrix[1, 3] = SumOfPowers(x, y, count, 2, 0);
            matrix[2, 1] = SumOfPowers(x, y, count, 1, 0);
            matrix[2, 2] = SumOfPowers(x, y, count, 2, 0);
            matrix[2, 3] = SumOfPowers(x, y, count, 3, 0);
            matrix[3, 1] = SumOfPowers(x, y, count, 2, 0);
            matrix[3, 2] = SumOfPowers(x, y, count, 3, 0);
            matrix[3, 3] = SumOfPowers(x, y, count, 4, 0);

            double[,] inverse = ColorMath2.InvertMatrix3x3(matrix);
            double[] rightSide = new double[]
            {
                SumOfPowers(x, y, count, 0, 1),
                SumOfPowers(x, y, count, 1, 1),
                SumOfPowers(x, y, count, 2, 1)
            };

            double constant = inverse[1, 1] * rightSide[0] + inverse[1, 2] * rightSide[1] + inverse[1, 3] * rightSide[2];
            double linear = inverse[2, 1] * rightSide[0] + inverse[2, 2] * rightSide[1] + inverse[2, 3] * rightSide[2];
            double quadratic = inverse[3, 1] * rightSide[0] + inverse[3, 2] * rightSide[1] + inverse[3, 3] * rightSide[2];
            root = (float)((-1d * linear + Math.Sqrt(linear * linear - 4d * quadratic * constant)) / (2d * quadratic));
        }
        return root;
    }

    /// <summary>
    /// Builds a one-stage pipeline from the given space to an unknown output space and writes the
    /// transformed source into destination.
    /// </summary>
    private void Transform(float[] destination, float[] source, bool fromDevice, RenderingIntent intent, ColorSpaceSignature space)
    {
        ColorTransformPipeline pipeline = new ColorTransformPipeline(fromDevice, space, ColorSpaceSignature.UnknownData);
        pipeline.AddProfileStage(this.profile, intent, false, false);
        pipeline.Transform(source, destination);
    }

    /// <summary>
    /// Maps a device black through the profile into the connection space. For a CMYK output profile
    /// the device black is itself found by perceptually transforming a zero connection-space value
    /// into device values. Otherwise gray and RGB use zeros and CMYK uses all ones, and any other
    /// color space keeps a 16-element zero array.
    /// </summary>
    private void EstimateBlackPoint(float[] result)
    {
        float[] deviceBlack = new float[16];
        bool fromDevice;
        if (this.profile.GetHeader().ColorSpace == ColorSpaceSignature.CmykData && this.profile.GetHeader().ProfileClass == AlgorithmTag.Output)
        {
            fromDevice = !ColorMath2.IsPelviliaOrLab(this.profile.GetHeader().ConnectionSpace);
            deviceBlack = new float[4];
            result[2] = 0f;
            result[1] = 0f;
            result[0] = 0f;
            // result is zeroed first because it serves as the connection-space input here and is
            // overwritten by the second transform below.
            ToConnectionSpace(result);
            Transform(deviceBlack, result, fromDevice, RenderingIntent.Perceptual, this.profile.GetHeader().ConnectionSpace);
        }
        else
        {
            ColorSpaceSignature colorSpace = this.profile.GetHeader().ColorSpace;
            switch (colorSpace)
            {
                case ColorSpaceSignature.GrayData:
                    deviceBlack = new float[1];
                    deviceBlack[0] = 0f;
                    break;
                case ColorSpaceSignature.CmykData:
                    deviceBlack = new float[4];
                    int componentCount = ColorMath2.GetComponentCount(ColorSpaceSignature.CmykData);
                    for (int i = 0; i < componentCount; i++)
                    {
                        deviceBlack[i] = 1f;
                    }
                    break;
                case ColorSpaceSignature.RgbData:
                    deviceBlack = new float[3];
                    deviceBlack[0] = 0f;
                    deviceBlack[1] = 0f;
                    deviceBlack[2] = 0f;
                    break;
            }
        }

        fromDevice = !ColorMath2.IsPelviliaOrLab(this.profile.GetHeader().ColorSpace);
        Transform(result, deviceBlack, fromDevice, this.stage.GetIntent(), this.profile.GetHeader().ColorSpace);
        FromConnectionSpace(result);
        // Only for CMYK are the second and third components forced to zero.
        if (this.profile.GetHeader().ColorSpace == ColorSpaceSignature.CmykData)
        {
            result[1] = 0f;
            result[2] = 0f;
        }
        // The first component is capped at 50 in every space, so 62 becomes 50, before the
        // conversion with the stage white point.
        result[0] = Math.Min(50f, result[0]);
        LabPelviliaConverter.LabFFromPelvilia(result, this.stage.GetWhitePoint());
    }

    /// <summary>
    /// Only profiles with a BtoA0 tag and gray, RGB or CMYK data are detected; all others fall back
    /// to EstimateBlackPoint. Under relative colorimetric intent the second and third input
    /// components come from the estimate, converted back; otherwise they are zero.
    /// </summary>
    private void DetectOutputBlackPoint(float[] result)
    {
        RenderingIntent intent = this.stage.GetIntent();
        float[] output = new float[3];
        float[] input = new float[3];
        if (this.profile.FindTagData(TagSignature.BtoA0Tag) != null
            && (this.profile.GetHeader().ColorSpace == ColorSpaceSignature.GrayData
                || this.profile.GetHeader().ColorSpace == ColorSpaceSignature.RgbData
                || this.profile.GetHeader().ColorSpace == ColorSpaceSignature.CmykData))
        {
            ColorTransformPipeline roundTrip = CreateRoundTrip(intent);
            float[] initial = new float[3];
            if (intent == RenderingIntent.RelativeColorimetric)
            {
                EstimateBlackPoint(initial);
                LabPelviliaConverter.LabInverseFFromPelvilia(initial, this.stage.GetWhitePoint());
            }

            // Mapping inputs 0 and 100 through the round trip gives the lightness range that later
            // samples are normalized against.
            input[0] = 0f;
            input[1] = initial[1];
            input[2] = initial[2];
            ToConnectionSpace(input);
            roundTrip.Transform(input, output);
            FromConnectionSpace(output);
            float minLightness = output[0];

            input[0] = 100f;
            input[1] = initial[1];
            input[2] = initial[2];
            ToConnectionSpace(input);
            roundTrip.Transform(input, output);
            FromConnectionSpace(output);
            float maxLightness = output[0];

            // Under relative colorimetric intent the ramp 0, 1, …, 100 is checked. Any mapped
            // value above the lowest fifth of the range that differs from its input by more than 4
            // marks the curve as not straight, and a straight curve returns the estimate directly.
            bool nearlyStraight = false;
            if (intent == RenderingIntent.RelativeColorimetric)
            {
                EstimateBlackPoint(initial);
                LabPelviliaConverter.LabInverseFFromPelvilia(initial, this.stage.GetWhitePoint());
                nearlyStraight = true;
                for (float lightness = 0f; lightness < 100.1; lightness++)
                {
                    input[0] = lightness;
                    input[1] = initial[1];
                    input[2] = initial[2];
                    ToConnectionSpace(input);
                    roundTrip.Transform(input, output);
                    FromConnectionSpace(output);
                    float mapped = output[0];
                    if (mapped > minLightness + 0.2 * (maxLightness - minLightness) && Math.Abs(mapped - lightness) > 4d)
                    {
                        nearlyStraight = false;
                        break;
                    }
                }
            }

            if (nearlyStraight)
            {
                result[0] = initial[0];
                result[1] = initial[1];
                result[2] = initial[2];
                LabPelviliaConverter.LabFFromPelvilia(result, this.stage.GetWhitePoint());
                return;
            }

            float[] lightnessValues = new float[101];
            float[] normalizedValues = new float[101];
            // Only samples whose normalized value lies in [lowerLimit, upperLimit) feed the fit:
            // 0.03 to 0.25 by default, 0.1 to 0.5 for relative colorimetric.
            float lowerLimit = 0.03f;
            float upperLimit = 0.25f;
            if (intent == RenderingIntent.RelativeColorimetric)
            {
                lowerLimit = 0.1f;
                upperLimit = 0.5f;
            }

            for (int i = 0; i < lightnessValues.Length; i++)
            {
                lightnessValues[i] = i;
                input[0] = lightnessValues[i];
                input[1] = initial[1];
                input[2] = initial[2];
                ToConnectionSpace(input);
                roundTrip.Transform(input, output);
                FromConnectionSpace(output);
                // With min 2 and max 98, a mapped 26 normalizes to (26 - 2) / 96 = 0.25, which the
                // default upper limit excludes. Equal min and max produce NaN or infinite values
                // that fall in no band.
                normalizedValues[i] = (output[0] - minLightness) / (maxLightness - minLightness);
            }

            int count = 0;
            // Kept samples are compacted in place to the front of both arrays, so entries from
            // count onward are stale.
            for (int i = 0; i < normalizedValues.Length; i++)
            {
                if (normalizedValues[i] >= lowerLimit && normalizedValues[i] < upperLimit)
                {
                    lightnessValues[count] = lightnessValues[i];
                    normalizedValues[count] = normalizedValues[i];
                    count++;
                }
            }

            // An empty band, including the equal min and max case, throws ColorProfileException.
            if (count == 0)
            {
                throw new ColorProfileException(StringDecoder.DecodeString(312490514));
            }

            result[0] = FitQuadraticRoot(lightnessValues, normalizedValues, count);
            // A root that is not finite or lies above 50 lightness falls back to the estimated
            // black point.
            if (float.IsNaN(result[0]) || float.IsInfinity(result[0]) || result[0] > 50f)
            {
                EstimateBlackPoint(result);
                return;
            }
            // A negative root is clamped to 0, and the estimated second and third components are
            // restored before the final conversion.
            if (result[0] < 0d)
            {
                result[0] = 0f;
            }
            result[1] = initial[1];
            result[2] = initial[2];
            LabPelviliaConverter.LabFFromPelvilia(result, this.stage.GetWhitePoint());
            return;
        }

        EstimateBlackPoint(result);
    }

    /// <summary>
    /// Forward stages use the estimate directly; all others go through detection, which can still
    /// fall back to it.
    /// </summary>
    private void ComputeBlackPoint(float[] result)
    {
        if (this.stage.IsForward())
        {
            EstimateBlackPoint(result);
            return;
        }
        DetectOutputBlackPoint(result);
    }

    /// <summary>
    /// Starts from the connection space and adds the profile twice, first with the requested intent
    /// and then with relative colorimetric. DetectOutputBlackPoint therefore feeds it
    /// connection-space values and reads them back.
    /// </summary>
    private ColorTransformPipeline CreateRoundTrip(RenderingIntent intent)
    {
        ColorTransformPipeline pipeline = new ColorTransformPipeline(false, this.profile.GetHeader().ConnectionSpace, ColorSpaceSignature.UnknownData);
        pipeline.AddProfileStage(this.profile, intent, false, false);
        pipeline.AddProfileStage(this.profile, RenderingIntent.RelativeColorimetric, false, false);
        return pipeline;
    }
}
