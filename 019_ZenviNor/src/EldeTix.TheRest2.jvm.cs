/*
 * Bisection over [0,1] finds a parameter whose Evaluate value reaches a target, and it assumes
 * Evaluate does not decrease.
 */
using System;

internal abstract class RootFinder : DecoderBase
{
	protected float[] Samples = default(float[]);

	public float FindRoot(float target)
	{
		return FindRoot(target, 0f, Evaluate(0f), 1f, Evaluate(1f));
	}

	private float FindRoot(float target, float low, float lowValue, float high, float highValue)
	{
		// Targets outside the sampled range clamp to the nearest end.
		if (target <= lowValue)
		{
			return low;
		}
		if (target >= highValue)
		{
			return high;
		}
		// Once the interval is 1e-5 or narrower, the nearer end is returned and ties go to high.
		// With Evaluate(x)=x and target 0.5, the first split gives [0,0.5], whose upper value
		// already reaches 0.5, so 0.5 is returned.
		if (high - low <= 1E-05)
		{
			float distanceToLow = Math.Abs(target - lowValue);
			float distanceToHigh = Math.Abs(highValue - target);
			if (distanceToLow >= distanceToHigh)
			{
				return high;
			}
			return low;
		}
		float middle = (low + high) / 2f;
		float middleValue = Evaluate(middle);
		if (target <= middleValue)
		{
			return FindRoot(target, low, lowValue, middle, middleValue);
		}
		return FindRoot(target, middle, middleValue, high, highValue);
	}

	public float[] GetSamples()
	{
		return Samples;
	}

	public void SetSamples(float[] samples)
	{
		this.Samples = samples;
	}

	public abstract float Evaluate(float p0);

	public abstract bool IsConverged();

	public virtual void OnStep()
	{
	}
}
