/// <summary>
/// Holds a fixed start and length, plus an origin, span and offset that can be adjusted and start
/// out equal to the start and length. IsInRange accepts values between start and start plus length,
/// widened by a threshold, in either direction. Clamp adds the offset and pulls the result back
/// just inside the range from origin to origin plus span by an epsilon, including when the span is
/// negative.
/// </summary>
internal sealed class SliderRange : IRangeCheck, IDocumentItem
{
	private double start;

	private double length;

	private double origin;

	private double span;

	private double offset;

	public double GetStart()
	{
		return this.start;
	}

	public double GetLength()
	{
		return this.length;
	}

	public double GetOrigin()
	{
		return this.origin;
	}

	public void SetOrigin(double value)
	{
		this.origin = value;
	}

	public double GetOffset()
	{
		return this.offset;
	}

	public void SetOffset(double value)
	{
		this.offset = value;
	}

	public double GetSpan()
	{
		return this.span;
	}

	public void SetSpan(double value)
	{
		this.span = value;
	}

	public SliderRange(double start, double length)
	{
		this.start = start;
		this.length = length;
		this.origin = start;
		this.span = length;
	}

	public bool IsInRange(double value)
	{
		// The second test handles a negative length. With start 10, length -5 and threshold 0.1,
		// the first test can never pass, and the second accepts values from 4.9 to 10.1.
		return (value >= this.start - ProcessingOptions.GetInstance().GetThreshold() && value <= this.start + this.length + ProcessingOptions.GetInstance().GetThreshold()) || (value <= this.start + ProcessingOptions.GetInstance().GetThreshold() && value >= this.start + this.length - ProcessingOptions.GetInstance().GetThreshold());
	}

	public double Clamp(double value)
	{
		// For example, with origin 0, span 10 and offset 2, the value 9.5 becomes 11.5, which is
		// above 10, so the result is 10 minus epsilon.
		double result = value + this.offset;
		if (span > 0.0)
		{
			if (result > origin + span)
			{
				result = origin + span - ProcessingOptions.GetInstance().GetEpsilon();
			}
			else if (result < origin)
			{
				result = origin + ProcessingOptions.GetInstance().GetEpsilon();
			}
		}
		else
		{
			// For a negative span, the allowed range runs from origin plus span up to origin. With
			// origin 10 and span -4, the value 5 becomes 6 plus epsilon.
			if (result < origin + span)
			{
				result = origin + span + ProcessingOptions.GetInstance().GetEpsilon();
			}
			if (result > origin)
			{
				result = origin - ProcessingOptions.GetInstance().GetEpsilon();
			}
		}
		return result;
	}
}
