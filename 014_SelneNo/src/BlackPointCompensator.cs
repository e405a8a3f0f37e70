/*
 * Estimates a profile's black point and turns it into a per-channel scale and offset. Transform
 * asks GetValues for the point, which rejects absolute colorimetric intent and device-link or
 * abstract profiles. ComputeForDirection then picks a path. Input transforms map the device's
 * darkest colour straight through the profile in ComputeBlackPoint. Output transforms in
 * ComputeOutputBlackPoint push a lightness ramp through a round-trip pipeline and fit a quadratic
 * to find where the response reaches zero. EncodePcs and DecodePcs wrap every pipeline call, and
 * every result leaves through ApplyLabToPelvilia with the transform's white point.
 */
using System;

internal sealed class BlackPointCompensator : IMatrixSource
{
    /// <summary>
    /// Supplies the header (colour space, connection space, device class), the tag lookup and the
    /// profile loaded into every pipeline built here.
    /// </summary>
    private readonly IccProfile profile;
    /// <summary>
    /// Supplies the direction, the rendering intent and the white point used in every Lab
    /// conversion.
    /// </summary>
    private readonly ProfileColorTransform transform;

    /// <summary>
    /// Throws ArgumentNullException when either argument is null, so later methods need no null
    /// checks on these fields.
    /// </summary>
    public BlackPointCompensator(IccProfile profile, ProfileColorTransform transform)
    {
        this.profile = profile;
        this.transform = transform;
        if (this.profile == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522886390));
        }

        if (this.transform == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522886395));
        }
    }

    /// <summary>
    /// scale and offset must each hold at least three elements. All three scale entries get one
    /// value derived from the black point's second component b. The input direction divides the
    /// constant by (1 - b) and the output direction divides (1 - b) by it, so the two results are
    /// reciprocals. Example: b = 0 in the input direction gives scale 0.99653 and offset[1] =
    /// 0.00347.
    /// </summary>
    public void Transform(float[] scale, float[] offset)
    {
        float[] blackPoint = GetValues();
        if (transform.IsInput())
        {
            scale[0] = (float)(0.9965268999803811 / (1d - blackPoint[1]));
        }
        else
        {
            scale[0] = (float)((1d - blackPoint[1]) / 0.9965268999803811);
        }

        scale[1] = scale[0];
        scale[2] = scale[0];
        // The first and third offsets scale (1 - scale) by fixed per-channel constants. The
        // finished offsets then go through the same half-array encoding that EncodePcs applies for
        // the non-Lab connection space.
        offset[0] = (float)((1d - scale[0]) * 0.9642000198364258);
        offset[1] = (float)(1d - scale[1]);
        offset[2] = (float)((1d - scale[2]) * 0.8248999714851379);
        LabPelviliaConverter.EncodeHalfArray(offset);
    }

    /// <summary>
    /// Every call recomputes the point into a new three-element array. The intent and device-class
    /// checks come first and throw NotSupportedException before any pipeline is built.
    /// </summary>
    public float[] GetValues()
    {
        if (transform.Intent() == RenderingIntent.AbsoluteColorimetric)
        {
            throw new NotSupportedException(StringTable.GetString(1522886380));
        }

        if (profile.GetHeader().DeviceClass == ProfileClass.DeviceLink || profile.GetHeader().DeviceClass == ProfileClass.Abstract)
        {
            throw new NotSupportedException(StringTable.GetString(1522886293));
        }

        float[] blackPoint = new float[3];
        ComputeForDirection(blackPoint);
        return blackPoint;
    }

    /// <summary>
    /// Converts Lab values in place to the profile's connection-space encoding. Lab is normalised;
    /// the other space is converted with the transform's white point and then half-array encoded.
    /// Any other connection space leaves the values unchanged.
    /// </summary>
    private void EncodePcs(float[] values)
    {
        switch (profile.GetHeader().ConnectionSpace)
        {
            case ColorSpaceKind.LabData:
                LabPelviliaConverter.NormalizeLab(values);
                return;
            case ColorSpaceKind.PelviliaData:
                LabPelviliaConverter.ApplyLabToPelvilia(values, transform.WhitePoint());
                LabPelviliaConverter.EncodeHalfArray(values);
                return;
        }
    }

    /// <summary>
    /// Undoes EncodePcs by running the inverse steps in reverse order, so an encode/decode pair
    /// around a pipeline call returns to Lab.
    /// </summary>
    private void DecodePcs(float[] values)
    {
        switch (profile.GetHeader().ConnectionSpace)
        {
            case ColorSpaceKind.LabData:
                LabPelviliaConverter.DenormalizeLab(values);
                return;
            case ColorSpaceKind.PelviliaData:
                LabPelviliaConverter.DecodeHalfArray(values);
                LabPelviliaConverter.ApplyPelviliaToLab(values, transform.WhitePoint());
                return;
        }
    }

    /// <summary>
    /// Returns the sum over the first count entries of x^xPower * y^yPower. A factor whose power is
    /// zero is dropped, and count itself is returned when both powers are zero. Each term is
    /// computed in double and accumulated in float. Example: x = {1, 2}, y = {3, 4} and powers (1,
    /// 1) give 1*3 + 2*4 = 11.
    /// </summary>
    private float SumPowers(float[] xValues, float[] yValues, int count, int xPower, int yPower)
    {
        float sum = 0f;
        if (xPower != 0 && yPower != 0)
        {
            for (int i = 0; i < count; i++)
            {
                sum += (float)(Math.Pow(xValues[i], xPower) * Math.Pow(yValues[i], yPower));
            }
        }
        else if (xPower != 0)
        {
            for (int i = 0; i < count; i++)
            {
                sum += (float)Math.Pow(xValues[i], xPower);
            }
        }
        else if (yPower != 0)
        {
            for (int i = 0; i < count; i++)
            {
                sum += (float)Math.Pow(yValues[i], yPower);
            }
        }
        else
        {
            sum = count;
        }

        return sum;
    }

    /// <summary>
    /// Fits y = c + b*x + a*x^2 by least squares through the normal equations, then returns the
    /// root (-b + sqrt(b^2 - 4ac)) / 2a. The 3x3 system sits in rows and columns 1 to 3 of a
    /// zero-padded 4x4 matrix, and only those entries of the inverse are read. Three or fewer
    /// points give 0. A negative discriminant gives NaN, which ComputeOutputBlackPoint checks for.
    /// </summary>
    private float FitQuadraticRoot(float[] xValues, float[] yValues, int count)
    {
        float root = 0f;
        if (count > 3)
        {
            double[,] inverse = ColorMath.Invert(new double[,]
            {
                { 0d, 0d, 0d, 0d },
                { 0d, count, SumPowers(xValues, yValues, count, 1, 0), SumPowers(xValues, yValues, count, 2, 0) },
                { 0d, SumPowers(xValues, yValues, count, 1, 0), SumPowers(xValues, yValues, count, 2, 0), SumPowers(xValues, yValues, count, 3, 0) },
                { 0d, SumPowers(xValues, yValues, count, 2, 0), SumPowers(xValues, yValues, count, 3, 0), SumPowers(xValues, yValues, count, 4, 0) }
            });
            double[] moments = new double[]
            {
                SumPowers(xValues, yValues, count, 0, 1),
                SumPowers(xValues, yValues, count, 1, 1),
                SumPowers(xValues, yValues, count, 2, 1)
            };
            double constant = inverse[1, 1] * moments[0] + inverse[1, 2] * moments[1] + inverse[1, 3] * moments[2];
            double linear = inverse[2, 1] * moments[0] + inverse[2, 2] * moments[1] + inverse[2, 3] * moments[2];
            double quadratic = inverse[3, 1] * moments[0] + inverse[3, 2] * moments[1] + inverse[3, 3] * moments[2];
            root = (float)((-1d * linear + Math.Sqrt(linear * linear - 4d * quadratic * constant)) / (2d * quadratic));
        }

        return root;
    }

    /// <summary>
    /// Builds a new pipeline in the given direction from the given source space, loads the profile
    /// with the given intent and transforms input into output in one pass.
    /// </summary>
    private void TransformWithProfile(float[] output, float[] input, bool isInput, RenderingIntent intent, ColorSpaceKind space)
    {
        ColorTransformPipeline pipeline = new ColorTransformPipeline(isInput, space, ColorSpaceKind.UnknownData);
        pipeline.Load(profile, intent, false, false);
        pipeline.Transform(input, output);
    }

    /// <summary>
    /// Finds the device's darkest colour, maps it through the profile to Lab and then to the output
    /// encoding.
    /// </summary>
    private void ComputeBlackPoint(float[] blackPoint)
    {
        float[] deviceBlack = new float[16];
        bool isInput;
        // For output-class CMYK profiles, the darkest colour is found by mapping Lab (0, 0, 0)
        // through the profile with perceptual intent. Here blackPoint serves as scratch input and
        // is overwritten by the next transform.
        if (profile.GetHeader().ColorSpace == ColorSpaceKind.CmykData && profile.GetHeader().DeviceClass == ProfileClass.OutputDevice)
        {
            isInput = !ColorMath.IsConnectionSpace(profile.GetHeader().ConnectionSpace);
            deviceBlack = new float[4];
            blackPoint[0] = blackPoint[1] = blackPoint[2] = 0f;
            EncodePcs(blackPoint);
            TransformWithProfile(deviceBlack, blackPoint, isInput, RenderingIntent.Perceptual, profile.GetHeader().ConnectionSpace);
        }
        else
        {
            // Otherwise gray and RGB use all-zero device values and CMYK uses full ink on every
            // channel. Any other colour space keeps the sixteen zeros allocated above.
            switch (profile.GetHeader().ColorSpace)
            {
                case ColorSpaceKind.GrayData:
                    deviceBlack = new float[1];
                    break;
                case ColorSpaceKind.CmykData:
                    deviceBlack = new float[4];
                    int channelCount = ColorMath.GetChannelCount(ColorSpaceKind.CmykData);
                    for (int channel = 0; channel < channelCount; channel++)
                    {
                        deviceBlack[channel] = 1f;
                    }

                    break;
                case ColorSpaceKind.RgbData:
                    deviceBlack = new float[3];
                    break;
            }
        }

        // Maps device values to the connection space, this time with the transform's own intent.
        isInput = !ColorMath.IsConnectionSpace(profile.GetHeader().ColorSpace);
        TransformWithProfile(blackPoint, deviceBlack, isInput, transform.Intent(), profile.GetHeader().ColorSpace);
        DecodePcs(blackPoint);
        // CMYK results are forced neutral by zeroing the a and b components.
        if (profile.GetHeader().ColorSpace == ColorSpaceKind.CmykData)
        {
            blackPoint[1] = 0f;
            blackPoint[2] = 0f;
        }

        // Lightness is capped at 50: a result of 62 becomes 50, while 3.1 stays 3.1.
        blackPoint[0] = Math.Min(50f, blackPoint[0]);
        LabPelviliaConverter.ApplyLabToPelvilia(blackPoint, transform.WhitePoint());
    }

    /// <summary>
    /// Estimates the output-direction black point from how a round trip through the profile maps
    /// lightness. It needs a BtoA0 tag and a gray, RGB or CMYK colour space. Otherwise, and
    /// whenever the fit fails, it falls back to ComputeBlackPoint.
    /// </summary>
    private void ComputeOutputBlackPoint(float[] blackPoint)
    {
        RenderingIntent intent = transform.Intent();
        float[] output = new float[3];
        float[] input = new float[3];
        if (profile.GetTagData(ProfileTag.BtoA0Tag) != null)
        {
            ColorSpaceKind colorSpace = profile.GetHeader().ColorSpace;
            if (colorSpace == ColorSpaceKind.GrayData || colorSpace == ColorSpaceKind.RgbData || colorSpace == ColorSpaceKind.CmykData)
            {
                ColorTransformPipeline roundTrip = CreateRoundTrip(intent);
                // Stays (0, 0, 0) except under relative colorimetric intent, where it holds the
                // input-style black point in Lab. Its a and b then set the chroma of every sample.
                float[] initialLab = new float[3];
                if (intent == RenderingIntent.RelativeColorimetric)
                {
                    ComputeBlackPoint(initialLab);
                    LabPelviliaConverter.ApplyPelviliaToLab(initialLab, transform.WhitePoint());
                }

                // The round-trip lightness of L = 0 and of L = 100 bound the range that responses
                // are normalised against.
                input[0] = 0f;
                input[1] = initialLab[1];
                input[2] = initialLab[2];
                EncodePcs(input);
                roundTrip.Transform(input, output);
                DecodePcs(output);
                float minLightness = output[0];

                input[0] = 100f;
                input[1] = initialLab[1];
                input[2] = initialLab[2];
                EncodePcs(input);
                roundTrip.Transform(input, output);
                DecodePcs(output);
                float maxLightness = output[0];

                bool nearlyStraight = false;
                if (intent == RenderingIntent.RelativeColorimetric)
                {
                    ComputeBlackPoint(initialLab);
                    LabPelviliaConverter.ApplyPelviliaToLab(initialLab, transform.WhitePoint());
                    nearlyStraight = true;
                    // Samples L = 0 to 100 in steps of 1; the 100.1 bound keeps L = 100 in the
                    // loop. Among outputs above 20% of the range, any output more than 4 off its
                    // input marks the curve as not straight. Example: min 2 and max 98 give a
                    // threshold of 21.2, so L = 50 mapped to 55.5 (off by 5.5) fails.
                    for (float lightness = 0f; lightness < 100.1; lightness++)
                    {
                        input[0] = lightness;
                        input[1] = initialLab[1];
                        input[2] = initialLab[2];
                        EncodePcs(input);
                        roundTrip.Transform(input, output);
                        DecodePcs(output);
                        float mapped = output[0];
                        if (mapped > minLightness + 0.2 * (maxLightness - minLightness) && Math.Abs(mapped - lightness) > 4d)
                        {
                            nearlyStraight = false;
                            break;
                        }
                    }
                }

                // A nearly straight round trip keeps the input black point, so that point is used
                // as is.
                if (nearlyStraight)
                {
                    blackPoint[0] = initialLab[0];
                    blackPoint[1] = initialLab[1];
                    blackPoint[2] = initialLab[2];
                    LabPelviliaConverter.ApplyLabToPelvilia(blackPoint, transform.WhitePoint());
                    return;
                }

                // The 101 samples are normalised as (mapped - min) / (max - min). Equal min and
                // max make these non-finite, so no window accepts them and the exception below is
                // raised.
                float[] lightnessValues = new float[101];
                float[] responses = new float[101];
                // Only responses in [0.03, 0.25), or in [0.1, 0.5) for relative colorimetric, take
                // part in the fit.
                float lowLimit = 0.03f;
                float highLimit = 0.25f;
                if (intent == RenderingIntent.RelativeColorimetric)
                {
                    lowLimit = 0.1f;
                    highLimit = 0.5f;
                }

                for (int i = 0; i < lightnessValues.Length; i++)
                {
                    lightnessValues[i] = i;
                    input[0] = lightnessValues[i];
                    input[1] = initialLab[1];
                    input[2] = initialLab[2];
                    EncodePcs(input);
                    roundTrip.Transform(input, output);
                    DecodePcs(output);
                    responses[i] = (output[0] - minLightness) / (maxLightness - minLightness);
                }

                // Compacts the kept pairs to the front in place; this works because count never
                // passes i.
                int count = 0;
                for (int i = 0; i < responses.Length; i++)
                {
                    if (responses[i] >= lowLimit && responses[i] < highLimit)
                    {
                        lightnessValues[count] = lightnessValues[i];
                        responses[count] = responses[i];
                        count++;
                    }
                }

                if (count == 0)
                {
                    throw new ValidationException2(StringTable.GetString(1522884957));
                }

                // The fitted curve's root is the lightness where the response reaches zero. A
                // non-finite root, or one above 50, discards the fit and recomputes the whole
                // point. A negative root, such as -1.3, is clamped to 0.
                blackPoint[0] = FitQuadraticRoot(lightnessValues, responses, count);
                if (float.IsNaN(blackPoint[0]) || float.IsInfinity(blackPoint[0]) || blackPoint[0] > 50f)
                {
                    ComputeBlackPoint(blackPoint);
                    return;
                }

                if (blackPoint[0] < 0d)
                {
                    blackPoint[0] = 0f;
                }

                blackPoint[1] = initialLab[1];
                blackPoint[2] = initialLab[2];
                LabPelviliaConverter.ApplyLabToPelvilia(blackPoint, transform.WhitePoint());
                return;
            }
        }

        ComputeBlackPoint(blackPoint);
    }

    /// <summary>
    /// Input transforms take the device black directly; output transforms use the round-trip
    /// estimate.
    /// </summary>
    private void ComputeForDirection(float[] blackPoint)
    {
        if (transform.IsInput())
        {
            ComputeBlackPoint(blackPoint);
            return;
        }

        ComputeOutputBlackPoint(blackPoint);
    }

    /// <summary>
    /// Loads the profile twice, first with the requested intent and then with relative
    /// colorimetric. Callers encode connection-space values before it and decode its output as
    /// connection-space values, so it works as a round trip.
    /// </summary>
    private ColorTransformPipeline CreateRoundTrip(RenderingIntent intent)
    {
        ColorTransformPipeline pipeline = new ColorTransformPipeline(false, profile.GetHeader().ConnectionSpace, ColorSpaceKind.UnknownData);
        pipeline.Load(profile, intent, false, false);
        pipeline.Load(profile, RenderingIntent.RelativeColorimetric, false, false);
        return pipeline;
    }
}
