/*
 * Computes a three-component black point for a profile and turns it into a uniform scale and a
 * per-channel offset. Transform calls ToArray, which rejects absolute colorimetric intent and
 * DeviceLink or Abstract profiles, then calls ComputeBlackPoint. An inverse transform uses the
 * input black point, where device black is converted through the profile. A forward transform uses
 * the output black point, which probes a round-trip transform with lightness values 0 to 100 and
 * fits a quadratic to part of the response. If the fit is unusable it falls back to the input
 * black point. Both paths use EncodeLab and DecodeLab, which branch on header field aivo, and end
 * by applying ColorConversions.jxo with the transform's reference white.
 */
using System;

internal sealed class BlackPointCompensator : IFloatBuffer
{
    /// <summary>
    /// Header field aivm is compared with profile classes (Output, DeviceLink, Abstract) and aivn
    /// with device spaces (Gray, RGB, CMYK); aivo is the space the probes are encoded for and the
    /// transforms start from.
    /// </summary>
    private readonly IccProfile2 profile;
    /// <summary>
    /// Supplies the rendering intent, the IsInverse flag that selects the input or output
    /// computation, and the reference white for every jxo and jxp call.
    /// </summary>
    private readonly IccColorTransform colorTransform;
    public BlackPointCompensator(IccProfile2 profile, IccColorTransform colorTransform)
    {
        this.profile = profile;
        this.colorTransform = colorTransform;
        if (this.profile == null)
        {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109573430));
        }
        if (this.colorTransform == null)
        {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109573437));
        }
    }

    /// <summary>
    /// Both arrays need at least three elements. ToArray reruns the whole black-point computation,
    /// including every transform probe, on each call. Only blackPoint[1] (b) is used: forward scale
    /// is (1 − b) / 0.9965268999803811 and inverse is its reciprocal. The same scale is used for
    /// all three channels, and each offset is (1 − scale) times a fixed per-channel factor before
    /// offset is passed to ColorConversions.jxq. Example: b = 0.1 forward gives scale ≈ 0.9031 and
    /// offsets ≈ 0.0934, 0.0969, 0.0799.
    /// </summary>
    public void Transform(float[] scale, float[] offset)
    {
        float[] blackPoint = ToArray();
        // Inverse example: b = 0.1 gives scale ≈ 1.1073, so offset[0] ≈ −0.1034 and the offsets
        // turn negative.
        if (colorTransform.IsInverse())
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
        offset[1] = (float)((1d - scale[1]) * 1.0);
        offset[2] = (float)((1d - scale[2]) * 0.8248999714851379);
        ColorConversions.jxq(offset);
    }

    /// <summary>
    /// Both checks run before any computation and throw NotSupportedException, so no partial result
    /// is produced; each successful call returns a new three-element array.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public float[] ToArray()
    {
        if (colorTransform.GetRenderingIntent() == RenderingIntent.AbsoluteColorimetric)
        {
            throw new System.NotSupportedException(StringTable.DecodeString(2109573416));
        }
        if (profile.GetHeader().aivm == SignatureValue.DeviceLink || profile.GetHeader().aivm == SignatureValue.Abstract)
        {
            throw new System.NotSupportedException(StringTable.DecodeString(2109573267));
        }
        float[] blackPoint = new float[3];
        ComputeBlackPoint(blackPoint);
        return blackPoint;
    }

    /// <summary>
    /// Encodes only when the connection space is Lab or PELVILIA. For any other space the values pass
    /// through unchanged.
    /// </summary>
    private void EncodeLab(float[] values)
    {
        switch (profile.GetHeader().aivo)
        {
            case ColorSpace2.LabData:
                ColorConversions.jxo(values);
                return;
            case ColorSpace2.PelviliaData:
                ColorConversions.jxo(values, colorTransform.GetReferenceWhite());
                ColorConversions.jxq(values);
                return;
        }
    }

    /// <summary>
    /// Counterpart of EncodeLab: the PelviliaData branch calls jxr before jxp, the reverse of
    /// EncodeLab's jxo-then-jxq order, and other connection spaces pass through unchanged.
    /// </summary>
    private void DecodeLab(float[] values)
    {
        switch (profile.GetHeader().aivo)
        {
            case ColorSpace2.LabData:
                ColorConversions.jxp(values);
                return;
            case ColorSpace2.PelviliaData:
                ColorConversions.jxr(values);
                ColorConversions.jxp(values, colorTransform.GetReferenceWhite());
                return;
        }
    }
/// <summary>
/// Sums x[i]^xPower · y[i]^yPower over the first count pairs and leaves out any factor whose power
/// is zero; with both powers zero it returns count. Each term is narrowed to float as it is added.
/// Example: x = {1, 2}, y = {3, 4}, powers 1 and 1 give 1·3 + 2·4 = 11.
/// </summary>
private float SumPowers(float[] x, float[] y, int count, int xPower, int yPower)
		{
			float sum = 0f;
			if (xPower != 0 && yPower != 0)
			{
				for (int i = 0; i < count; i++)
				{
					sum += (float)(System.Math.Pow((double)x[i], (double)xPower) * System.Math.Pow((double)y[i], (double)yPower));
				}
			}
			else if (xPower != 0)
			{
				for (int i = 0; i < count; i++)
				{
					sum += (float)System.Math.Pow((double)x[i], (double)xPower);
				}
			}
			else if (yPower != 0)
			{
				for (int i = 0; i < count; i++)
				{
					sum += (float)System.Math.Pow((double)y[i], (double)yPower);
				}
			}
			else
			{
				sum = (float)count;
			}
			return sum;
		}

		/// <summary>
		/// Builds the sums of x⁰ to x⁴ and of y, x·y and x²·y for the curve y ≈ c0 + c1·x + c2·x².
		/// It returns the x where that curve equals zero, using the + root of the quadratic
		/// formula. With three or fewer samples it returns 0 without fitting, and the caller
		/// accepts that as lightness 0.
		/// </summary>
		private float EstimateBlackLightness(float[] x, float[] y, int count)
		{
			float result = 0f;
			if (count > 3)
			{
				// Row and column 0 are never used; the 3×3 moment matrix sits at indices 1 to 3,
				// matching the indexing of the matrix ColorMath3.inq returns.
				double[,] sums = new double[4, 4];
				sums[1, 1] = (double)count;
				sums[1, 2] = (double)this.SumPowers(x, y, count, 1, 0);
				sums[1, 3] = (double)this.SumPowers(x, y, count, 2, 0);
				sums[2, 1] = (double)this.SumPowers(x, y, count, 1, 0);
				sums[2, 2] = (double)this.SumPowers(x, y, count, 2, 0);
				sums[2, 3] = (double)this.SumPowers(x, y, count, 3, 0);
				sums[3, 1] = (double)this.SumPowers(x, y, count, 2, 0);
				sums[3, 2] = (double)this.SumPowers(x, y, count, 3, 0);
				sums[3, 3] = (double)this.SumPowers(x, y, count, 4, 0);
				double[,] matrix = ColorMath3.inq(sums);
				double[] vector = new double[]
				{
					(double)this.SumPowers(x, y, count, 0, 1),
					(double)this.SumPowers(x, y, count, 1, 1),
					(double)this.SumPowers(x, y, count, 2, 1)
				};
				// c0, c1 and c2 are the rows of the matrix from ColorMath3.inq times the vector
				// (Σy, Σxy, Σx²y).
				double c0 = matrix[1, 1] * vector[0] + matrix[1, 2] * vector[1] + matrix[1, 3] * vector[2];
				double c1 = matrix[2, 1] * vector[0] + matrix[2, 2] * vector[1] + matrix[2, 3] * vector[2];
				double c2 = matrix[3, 1] * vector[0] + matrix[3, 2] * vector[1] + matrix[3, 3] * vector[2];
				// Example: c0 = −0.2, c1 = 0.02, c2 = 0.001 gives (−0.02 + √0.0012) / 0.002 ≈
				// 7.32. A negative discriminant yields NaN and c2 = 0 an infinite or NaN value;
				// ComputeOutputBlackPoint falls back to the input black point for both.
				result = (float)((-1.0 * c1 + Math.Sqrt(c1 * c1 - 4.0 * c2 * c0)) / (2.0 * c2));
			}
			return result;
		}private void ConvertWithProfile(float[] output, float[] input, bool isFloatData, RenderingIntent intent, ColorSpace2 space)
		{
			// Converts input from space through this profile alone with the given intent; output
			// must already have the right length, because the transform writes into it.
			ColorTransform transform = new ColorTransform(isFloatData, space, ColorSpace2.UnknownData);
			transform.AddProfileWithIntent(profile, intent, false, false);
			transform.TransformFloats(input, output);
		}private void ComputeInputBlackPoint(float[] blackPoint)
		{
			// Sixteen zeros is the device black for any device space other than gray, RGB or CMYK;
			// the branches below replace it with an array sized for the space. The result is
			// constrained afterwards and ends with jxo, the same final step as
			// ComputeOutputBlackPoint.
			float[] deviceBlack = new float[16];
			// For a CMYK Output-class profile, device black is itself derived: a zero value passed
			// through EncodeLab is converted with perceptual intent into four device values. Those
			// values then go back through the profile below.
			if (profile.GetHeader().aivn == ColorSpace2.CmykData && profile.GetHeader().aivm == SignatureValue.Output)
			{
				bool isFloatConnection = !ColorMath3.inq(profile.GetHeader().aivo);
				deviceBlack = new float[4];
				// blackPoint is borrowed as the zero input here; the conversion at the end of the
				// method overwrites it.
				blackPoint[0] = (blackPoint[1] = (blackPoint[2] = 0f));
				this.EncodeLab(blackPoint);
				this.ConvertWithProfile(deviceBlack, blackPoint, isFloatConnection, RenderingIntent.Perceptual, profile.GetHeader().aivo);
			}
			else
			{
				switch (profile.GetHeader().aivn)
				{
					case ColorSpace2.GrayData:
						deviceBlack = new float[1];
						deviceBlack[0] = 0f;
						break;
					case ColorSpace2.RgbData:
						deviceBlack = new float[3];
						break;
					case ColorSpace2.CmykData:
					{
						// Plain CMYK black sets every channel, as many as ColorMath3.apfn reports,
						// to 1.
						deviceBlack = new float[4];
						int channelCount = ColorMath3.apfn(ColorSpace2.CmykData);
						for (int i = 0; i < channelCount; i++)
						{
							deviceBlack[i] = 1f;
						}
						break;
					}
				}
			}
			// The return conversion starts from the device space and uses the transform's own
			// intent; DecodeLab then takes the result out of the connection encoding.
			bool isFloatData = !ColorMath3.inq(profile.GetHeader().aivn);
			this.ConvertWithProfile(blackPoint, deviceBlack, isFloatData, colorTransform.GetRenderingIntent(), profile.GetHeader().aivn);
			this.DecodeLab(blackPoint);
			// For CMYK, components 1 and 2 are zeroed so that only component 0 is kept.
			if (profile.GetHeader().aivn == ColorSpace2.CmykData)
			{
				blackPoint[1] = (blackPoint[2] = 0f);
			}
			// Component 0 is capped at 50: 62 becomes 50, while 12 is kept.
			blackPoint[0] = Math.Min(50f, blackPoint[0]);
			ColorConversions.jxo(blackPoint, colorTransform.GetReferenceWhite());
		}private void ComputeOutputBlackPoint(float[] blackPoint)
		{
			// Probing needs a BtoA0 tag and a gray, RGB or CMYK device space; any other profile
			// takes the input black point on the last line.
			RenderingIntent intent = colorTransform.GetRenderingIntent();
			float[] result = new float[3];
			float[] probe = new float[3];
			if (profile.GetTag(ProfileTagSignature.BtoA0Tag) != null && (profile.GetHeader().aivn == ColorSpace2.GrayData || profile.GetHeader().aivn == ColorSpace2.RgbData || profile.GetHeader().aivn == ColorSpace2.CmykData))
			{
				ColorTransform transform = this.CreateRoundTripTransform(intent);
				// initialBlack stays all zero unless the intent is relative colorimetric. In that
				// case it holds the input black point after jxp with the reference white, and its
				// components 1 and 2 are the fixed second and third values of every probe.
				float[] initialBlack = new float[3];
				if (intent == RenderingIntent.RelativeColorimetric)
				{
					this.ComputeInputBlackPoint(initialBlack);
					ColorConversions.jxp(initialBlack, colorTransform.GetReferenceWhite());
				}
				// Probing lightness 0 and 100 gives the mapped range (minLightness to
				// maxLightness) that normalizes all later samples.
				probe[0] = 0f;
				probe[1] = initialBlack[1];
				probe[2] = initialBlack[2];
				this.EncodeLab(probe);
				transform.TransformFloats(probe, result);
				this.DecodeLab(result);
				float minLightness = result[0];
				probe[0] = 100f;
				probe[1] = initialBlack[1];
				probe[2] = initialBlack[2];
				this.EncodeLab(probe);
				transform.TransformFloats(probe, result);
				this.DecodeLab(result);
				float maxLightness = result[0];
				// Relative colorimetric only: the input black point is used unchanged when the
				// round trip stays close to identity. Lightness 0 to 100 is probed in steps of 1.
				// A sample fails when its mapped lightness is above min + 20% of the range and
				// differs from the probe by more than 4. Example: min 5 and max 95 give a
				// threshold of 23, so probe 30 mapped to 35 fails.
				bool nearlyStraight = false;
				if (intent == RenderingIntent.RelativeColorimetric)
				{
					this.ComputeInputBlackPoint(initialBlack);
					ColorConversions.jxp(initialBlack, colorTransform.GetReferenceWhite());
					nearlyStraight = true;
					for (float lightness = 0f; lightness < 100.1f; lightness += 1f)
					{
						probe[0] = lightness;
						probe[1] = initialBlack[1];
						probe[2] = initialBlack[2];
						this.EncodeLab(probe);
						transform.TransformFloats(probe, result);
						this.DecodeLab(result);
						float mappedLightness = result[0];
						if ((double)mappedLightness > (double)minLightness + 0.2 * (double)(maxLightness - minLightness) && Math.Abs(mappedLightness - lightness) > 4.0)
						{
							nearlyStraight = false;
							break;
						}
					}
				}
				if (nearlyStraight)
				{
					// The accepted input black point gets jxo with the reference white again,
					// matching how ComputeInputBlackPoint ends.
					blackPoint[0] = initialBlack[0];
					blackPoint[1] = initialBlack[1];
					blackPoint[2] = initialBlack[2];
					ColorConversions.jxo(blackPoint, this.colorTransform.GetReferenceWhite());
					return;
				}
				// Every lightness 0 to 100 is sampled and normalized as (mapped − min) / (max −
				// min); min 2, max 98 and mapped 14 give 0.125. If max equals min, each response
				// is NaN or infinite, none passes the window test, and the exception below is
				// thrown.
				float[] lightnessValues = new float[101];
				float[] responses = new float[101];
				// Only responses in [lowLimit, highLimit) feed the fit: 0.03 to 0.25 by default,
				// 0.1 to 0.5 for relative colorimetric.
				float lowLimit = 0.03f;
				float highLimit = 0.25f;
				if (intent == RenderingIntent.RelativeColorimetric)
				{
					lowLimit = 0.1f;
					highLimit = 0.5f;
				}
				for (int i = 0; i < lightnessValues.Length; i++)
				{
					lightnessValues[i] = (float)i;
					probe[0] = lightnessValues[i];
					probe[1] = initialBlack[1];
					probe[2] = initialBlack[2];
					this.EncodeLab(probe);
					transform.TransformFloats(probe, result);
					this.DecodeLab(result);
					responses[i] = (result[0] - minLightness) / (maxLightness - minLightness);
				}
				// Matching samples are moved to the front of both arrays. count never exceeds i,
				// so no unread entry is overwritten; entries at count and beyond are ignored by
				// the fit.
				int count = 0;
				for (int i = 0; i < responses.Length; i++)
				{
					if ((double)responses[i] >= (double)lowLimit && (double)responses[i] < (double)highLimit)
					{
						lightnessValues[count] = lightnessValues[i];
						responses[count] = responses[i];
						count++;
					}
				}
				if (count == 0)
				{
					throw new ml(StringTable.DecodeString(2109573339));
				}
				blackPoint[0] = this.EstimateBlackLightness(lightnessValues, responses, count);
				// A fitted lightness that is not finite or lies above 50 falls back to the input
				// black point.
				if (float.IsNaN(blackPoint[0]) || float.IsInfinity(blackPoint[0]) || blackPoint[0] > 50f)
				{
					this.ComputeInputBlackPoint(blackPoint);
					return;
				}
				// A negative fitted lightness is clamped to 0; components 1 and 2 come from
				// initialBlack and jxo is applied as on the other exits.
				if ((double)blackPoint[0] < 0.0)
				{
					blackPoint[0] = 0f;
				}
				blackPoint[1] = initialBlack[1];
				blackPoint[2] = initialBlack[2];
				ColorConversions.jxo(blackPoint, this.colorTransform.GetReferenceWhite());
				return;
			}
			this.ComputeInputBlackPoint(blackPoint);
		}private void ComputeBlackPoint(float[] blackPoint)
		{
			// Forward transforms take the probing output path, which can still fall back to the
			// input black point.
			if (this.colorTransform.IsInverse())
			{
				this.ComputeInputBlackPoint(blackPoint);
				return;
			}
			this.ComputeOutputBlackPoint(blackPoint);
		}private ColorTransform CreateRoundTripTransform(RenderingIntent intent)
		{
			// Starts from the profile's aivo space and adds the same profile twice, first with the
			// requested intent and then with relative colorimetric. Its results are read with
			// DecodeLab, like probes prepared by EncodeLab.
			ColorTransform transform = new ColorTransform(false, profile.GetHeader().aivo, ColorSpace2.UnknownData);
			transform.AddProfileWithIntent(profile, intent, false, false);
			transform.AddProfileWithIntent(profile, RenderingIntent.RelativeColorimetric, false, false);
			return transform;
		}
	}
