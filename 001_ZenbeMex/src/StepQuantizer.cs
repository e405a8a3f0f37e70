/*
 * Rounds values down to a 0.05 step and, for each source, keeps the part cut off by its latest
 * call.
 */
using System.Collections.Generic;

internal sealed class StepQuantizer : IMeasurer
{
	private readonly Dictionary<ContentSource2, float> remainders;

	public StepQuantizer()
	{
		remainders = new Dictionary<ContentSource2, float>();
	}

	public float Measure(float value, ContentSource2 source)
	{
		if (source == null)
		{
			return value;
		}
		// Example: 1.234 becomes about 1.2 with a remainder of about 0.034, and -0.01 becomes
		// -0.05 because Floor rounds toward negative infinity.
		float quantized = (float)System.Math.Floor(value / 0.05f) * 0.05f;
		float remainder = value - quantized;
		remainders[source] = remainder;
		return quantized;
	}
}
