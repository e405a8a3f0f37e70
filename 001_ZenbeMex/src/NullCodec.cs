/// <summary>
/// JPEG 2000 convolution 9x7 wavelet transform implementation.
/// <br />
/// ISO/IEC 15444-1
/// </summary>
internal sealed class NullCodec : FloatBlockTransformBase
{
	/// <summary>
	/// Combines a low and a high sample sequence into one interleaved output with a scaling step
	/// and four weighted lifting passes, for the Cdf97 kind. Both transform methods take an offset
	/// and a spacing for each array, so the same code can walk rows or columns of a larger buffer.
	/// Each pass updates either the even or the odd output positions from their two neighbours. At
	/// the ends the missing neighbour is replaced by the existing one, so every edge weight is
	/// twice its interior weight (0.44350687 × 2 = 0.88701373). The remaining getters return fixed
	/// constants, and IsValidBlock limits block sizes per level.
	/// </summary>
	public NullCodec()
	{
	}


	/// <summary>
	/// Each getter pair returns the same value for the left and right side: 4 for overlap and span,
	/// 3 for taps and reach.
	/// </summary>
	public override int LeftOverlap()
	{
		return 4;
	}

	public override int RightOverlap()
	{
		return 4;
	}

	public override int LeftTaps()
	{
		return 3;
	}

	public override int RightTaps()
	{
		return 3;
	}

	public override int LeftReach()
	{
		return 3;
	}

	public override int RightReach()
	{
		return 3;
	}

	public override int LeftSpan()
	{
		return 4;
	}

	public override int RightSpan()
	{
		return 4;
	}

	public override int Kind()
	{
		return WaveletKinds.Cdf97;
	}

	public override bool IsSymmetric()
	{
		return false;
	}


	/// <summary>
	/// end is the total sample count; low-derived values go to even output positions and
	/// high-derived values to odd ones, each stepping by outputSpacing.
	/// </summary>
	public override void ForwardTransform(float[] lowData, int lowOffset, int numberOfLowSamples, int lowSpacing, float[] highData, int highOffset, int numberOfHighSamples, int highSpacing, float[] output, int outputOffset, int outputSpacing)
	{
		int end = numberOfLowSamples + numberOfHighSamples;
		int doubleSpacing = 2 * outputSpacing;
		int lowIndex = lowOffset;
		int highIndex = highOffset;
		int outIndex = outputOffset;
		// The first even sample has only one high neighbour, so that neighbour gets the doubled
		// weight; with a single sample the low value is copied unscaled.
		if (end > 1)
			output[outIndex] = lowData[lowIndex] / 0.8128931f - 0.88701373f * highData[highIndex] / 1.2301741f;
		else
			output[outIndex] = lowData[lowIndex];

		lowIndex += lowSpacing;
		highIndex += highSpacing;
		outIndex += doubleSpacing;
		// n steps over output positions two at a time and stops before the last sample, which is
		// handled after the loop according to parity.
		int n = 2;
		while (n < end - 1)
		{
			output[outIndex] = lowData[lowIndex] / 0.8128931f - 0.44350687f * (highData[highIndex - highSpacing] + highData[highIndex]) / 1.2301741f;
			n += 2;
			outIndex += doubleSpacing;
			lowIndex += lowSpacing;
			highIndex += highSpacing;
		}

		// With an odd total above two, the last position is even and has only its left high
		// neighbour; for example, end = 5 leaves position 4 to this line.
		if (end % 2 == 1 && end > 2)
			output[outIndex] = lowData[lowIndex] / 0.8128931f - 0.88701373f * highData[highIndex - highSpacing] / 1.2301741f;

		// Odd positions are computed from the high samples and the even values just written, so
		// this pass must run after the first.
		lowIndex = lowOffset;
		highIndex = highOffset;
		outIndex = outputOffset + outputSpacing;

		n = 1;
		while (n < end - 1)
		{
			output[outIndex] = highData[highIndex] / 1.2301741f - 0.8829111f * (output[outIndex - outputSpacing] + output[outIndex + outputSpacing]);
			n += 2;
			outIndex += doubleSpacing;
			highIndex += highSpacing;
			lowIndex += lowSpacing;
		}
		// With an even total the last position is odd and has no right neighbour: for end = 4 the
		// loop runs only at n = 1 and leaves outIndex on position 3.
		if (end % 2 == 0)
			output[outIndex] = highData[highIndex] / 1.2301741f - 1.7658222f * output[outIndex - outputSpacing];

		// The third and fourth passes refine even and then odd positions in place; subtracting a
		// negative weight adds the weighted neighbour sum.
		outIndex = outputOffset;
		if (end > 1)
			output[outIndex] -= -0.105960235f * output[outIndex + outputSpacing];

		outIndex += doubleSpacing;
		n = 2;
		while (n < end - 1)
		{
			output[outIndex] -= -0.052980117f * (output[outIndex - outputSpacing] + output[outIndex + outputSpacing]);
			n += 2;
			outIndex += doubleSpacing;
		}
		if (end % 2 == 1 && end > 2)
			output[outIndex] -= -0.105960235f * output[outIndex - outputSpacing];

		outIndex = outputOffset + outputSpacing;
		n = 1;
		while (n < end - 1)
		{
			output[outIndex] -= -1.5861343f * (output[outIndex - outputSpacing] + output[outIndex + outputSpacing]);
			n += 2;
			outIndex += doubleSpacing;
		}

		if (end % 2 == 0)
			output[outIndex] -= -3.1722686f * output[outIndex - outputSpacing];
	}

	/// <summary>
	/// Scales lowData and highData in place before lifting, so the caller's arrays hold the scaled
	/// values afterwards; here low samples feed odd output positions and high samples feed even
	/// ones.
	/// </summary>
	public override void InverseTransform(float[] lowData, int lowOffset, int numberOfLowSamples, int lowSpacing, float[] highData, int highOffset, int numberOfHighSamples, int highSpacing, float[] output, int outputOffset, int outputSpacing)
	{
		int n;
		int end = numberOfLowSamples + numberOfHighSamples;
		int doubleSpacing = 2 * outputSpacing;
		int lowIndex = lowOffset;
		int highIndex = highOffset;
		int outIndex;

		// With one sample only the first high value is halved, and that value later becomes the
		// whole output.
		if (end == 1)
		{
			highData[highOffset] /= 2;
		}
		else
		{
			// end >> 1 low and high pairs are scaled, plus one extra high value for an odd total;
			// for example, end = 5 scales two low and three high values.
			int limit = end >> 1;
			for (n = 0; n < limit; n++)
			{
				lowData[lowIndex] /= 0.8128931f;
				highData[highIndex] /= 1.2301741f;
				lowIndex += lowSpacing;
				highIndex += highSpacing;
			}
			if (end % 2 == 1)
				highData[highIndex] /= 1.2301741f;
		}

		lowIndex = lowOffset;
		highIndex = highOffset;
		outIndex = outputOffset + outputSpacing;
		// Odd positions are built first, each from one low value and the two high values around
		// it.
		for (n = 1; n < end - 1; n += 2)
		{
			output[outIndex] = lowData[lowIndex] - 0.44350687f * (highData[highIndex] + highData[highIndex + highSpacing]);
			outIndex += doubleSpacing;
			lowIndex += lowSpacing;
			highIndex += highSpacing;
		}
		if (end % 2 == 0 && end > 1)
			output[outIndex] = lowData[lowIndex] - 0.88701373f * highData[highIndex];

		// Even positions are then built from high values and the odd results, so this pass depends
		// on the one before it.
		highIndex = highOffset;
		outIndex = outputOffset;
		if (end > 1)
			output[outIndex] = highData[highIndex] - 1.7658222f * output[outIndex + outputSpacing];
		else
			output[outIndex] = highData[highIndex];

		outIndex += doubleSpacing;
		highIndex += highSpacing;
		for (n = 2; n < end - 1; n += 2)
		{
			output[outIndex] = highData[highIndex] - 0.8829111f * (output[outIndex - outputSpacing] + output[outIndex + outputSpacing]);
			outIndex += doubleSpacing;
			highIndex += highSpacing;
		}
		if (end % 2 == 1 && end > 1)
			output[outIndex] = highData[highIndex] - 1.7658222f * output[outIndex - outputSpacing];

		// The last two passes update odd and then even positions, again with doubled weights where
		// a neighbour is missing at the end.
		outIndex = outputOffset + outputSpacing;
		for (n = 1; n < end - 1; n += 2)
		{
			output[outIndex] -= -0.052980117f * (output[outIndex - outputSpacing] + output[outIndex + outputSpacing]);
			outIndex += doubleSpacing;
		}

		if (end % 2 == 0 && end > 1)
			output[outIndex] -= -0.105960235f * output[outIndex - outputSpacing];

		outIndex = outputOffset;
		if (end > 1)
			output[outIndex] -= -3.1722686f * output[outIndex + outputSpacing];

		outIndex += doubleSpacing;
		for (n = 2; n < end - 1; n += 2)
		{
			output[outIndex] -= -1.5861343f * (output[outIndex - outputSpacing] + output[outIndex + outputSpacing]);
			outIndex += doubleSpacing;
		}
		if (end % 2 == 1 && end > 1)
			output[outIndex] -= -3.1722686f * output[outIndex - outputSpacing];
	}


	/// <summary>
	/// &amp;&amp; binds tighter than ||, so even levels need numX &gt;= 2 and numY &gt;= 1 while
	/// odd levels need both to be at least 2; a 2×1 block passes at level 0 but fails at level 1.
	/// </summary>
	public override bool IsValidBlock(int numX, int numY, int lvlNo)
	{
		if (lvlNo % 2 == 0 && numX >= 2 && numY >= 1 || lvlNo % 2 == 1 && numX >= 2 && numY >= 2)
			return true;

		return false;
	}


	public override string ToString()
	{
		return StringTable2.Lookup(-2076538515);
	}
}
