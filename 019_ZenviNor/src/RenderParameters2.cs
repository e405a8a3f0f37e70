/// <summary>
/// Bundles rendering parameters and offers three ways to build them: a plain copy, a copy scaled by
/// a factor, and a constructor that takes every field. Both copy constructors rebuild negGain as
/// minus gain and limit as threshold instead of copying them. The fields are internal and writable,
/// so the getters are not the only access.
/// </summary>
internal sealed class RenderParameters2
{
	public RenderParameters2(RenderParameters2 source)
	{
		this.gain = source.GetGain();
		this.channels = source.GetChannels();
		// GetCoefficients returns the field itself, so the copy uses the same array as the source,
		// not a separate one.
		this.coefficients = source.GetCoefficients();
		this.offset = source.GetOffset();
		this.bias = source.GetBias();
		this.opacity = source.GetOpacity();
		this.sampleCount = source.GetSampleCount();
		this.offsetX = source.GetOffsetX();
		this.scaleX = source.GetScaleX();
		this.scaleY = source.GetScaleY();
		this.threshold = source.GetThreshold();
		// Example: a gain of 2 and a threshold of 5 give negGain -2 and limit 5, even if the
		// source held other values.
		this.negGain = -this.gain;
		this.limit = this.threshold;
	}

	public RenderParameters2(RenderParameters2 source, float factor)
	{
		// Example with factor 0.5: gain 4 becomes 2, threshold 10 becomes 5, and then negGain is
		// -2 and limit is 5.
		this.gain = source.GetGain() * factor;
		this.channels = source.GetChannels();
		this.coefficients = source.GetCoefficients();
		// The loop scales the elements of the array shared with the source in place.
		for (int i = 0; i < this.coefficients.Length; i++)
		{
			this.coefficients[i] *= factor;
		}
		this.offset = source.GetOffset() * factor;
		this.bias = source.GetBias() * factor;
		// Opacity, channels and sampleCount are not scaled.
		this.opacity = source.GetOpacity();
		this.sampleCount = source.GetSampleCount();
		this.offsetX = source.GetOffsetX() * factor;
		this.scaleX = source.GetScaleX() * factor;
		this.scaleY = source.GetScaleY() * factor;
		this.threshold = source.GetThreshold() * factor;
		this.negGain = -this.gain;
		this.limit = this.threshold;
	}

	/// <summary>
	/// negGain and limit are taken as given here, so they need not equal minus gain and the
	/// threshold.
	/// </summary>
	public RenderParameters2(float gain, int channels, float[] coefficients, float offset, float bias, float opacity, int sampleCount, float offsetX, float scaleX, float scaleY, float threshold, float negGain, float limit)
	{
		this.gain = gain;
		this.channels = channels;
		this.coefficients = coefficients;
		this.offset = offset;
		this.bias = bias;
		this.opacity = opacity;
		this.sampleCount = sampleCount;
		this.offsetX = offsetX;
		this.scaleX = scaleX;
		this.scaleY = scaleY;
		this.threshold = threshold;
		this.negGain = negGain;
		this.limit = limit;
	}

	public float GetGain()
	{
		return this.gain;
	}

	public int GetChannels()
	{
		return this.channels;
	}

	public float[] GetCoefficients()
	{
		return this.coefficients;
	}

	public float GetOffset()
	{
		return this.offset;
	}

	public float GetBias()
	{
		return this.bias;
	}

	public float GetScaleY()
	{
		return this.scaleY;
	}

	public float GetThreshold()
	{
		return this.threshold;
	}

	public float GetNegGain()
	{
		return this.negGain;
	}

	public float GetLimit()
	{
		return this.limit;
	}

	public float GetOpacity()
	{
		return this.opacity;
	}

	public int GetSampleCount()
	{
		return this.sampleCount;
	}

	public float GetOffsetX()
	{
		return this.offsetX;
	}

	public float GetScaleX()
	{
		return this.scaleX;
	}

	internal float opacity;

	internal int sampleCount;

	internal float offsetX;

	internal float gain;

	internal int channels;

	internal float[] coefficients;

	internal float offset;

	internal float bias;

	internal float scaleX;

	internal float scaleY;

	internal float threshold;

	internal float negGain;

	internal float limit;
}
