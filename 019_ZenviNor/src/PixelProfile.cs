/// <summary>
/// Abstract styled element holding a mode byte, an extended flag and four float arrays, with a copy
/// constructor that takes over each value from another profile. The arrays are assigned by
/// reference, so a copy shares them with its source, and a change to an element shows in both.
/// </summary>
internal abstract class PixelProfile : StyledElement
{
	private bool extended;

	private float[] coefficients;

	private float[] bias;

	private float[] scale;

	private float[] matrix;

	private byte mode;

	protected PixelProfile(PixelProfile other) : base(other)
	{
		this.SetMatrix(other.GetMatrix());
		this.SetScale(other.GetScale());
		this.SetMode(other.GetMode());
		this.SetExtended(other.GetExtended());
		this.SetBias(other.GetBias());
		this.SetCoefficients(other.GetCoefficients());
	}

	internal bool GetExtended()
	{
		return this.extended;
	}

	internal void SetExtended(bool value)
	{
		this.extended = value;
	}

	internal float[] GetCoefficients()
	{
		return this.coefficients;
	}

	internal void SetCoefficients(float[] value)
	{
		this.coefficients = value;
	}

	internal float[] GetBias()
	{
		return this.bias;
	}

	internal void SetBias(float[] value)
	{
		this.bias = value;
	}

	internal float[] GetScale()
	{
		return this.scale;
	}

	internal void SetScale(float[] value)
	{
		this.scale = value;
	}

	internal float[] GetMatrix()
	{
		return this.matrix;
	}

	internal void SetMatrix(float[] value)
	{
		this.matrix = value;
	}

	internal byte GetMode()
	{
		return this.mode;
	}

	internal void SetMode(byte value)
	{
		this.mode = value;
	}
}
