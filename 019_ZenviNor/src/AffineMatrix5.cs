/// <summary>
/// Holds the six numbers of a 2D affine transform: four linear coefficients plus an X and a Y
/// offset, each behind a get/set pair. ToArray and FromArray convert to and from a flat array in
/// the fixed order m11, m12, m21, m22, offsetX, offsetY, so the two round-trip. FromArray reads
/// indexes 0 to 5 and needs at least six entries. KeyNames holds six strings fetched from the
/// resource table, matching the array in count.
/// </summary>
internal sealed class AffineMatrix5
{
	public double GetM11()
	{
		return this.m11;
	}

	public void SetM11(double value)
	{
		this.m11 = value;
	}

	public double GetM12()
	{
		return this.m12;
	}

	public void SetM12(double value)
	{
		this.m12 = value;
	}

	public double GetM21()
	{
		return this.m21;
	}

	public void SetM21(double value)
	{
		this.m21 = value;
	}

	public double GetM22()
	{
		return this.m22;
	}

	public void SetM22(double value)
	{
		this.m22 = value;
	}

	public double GetOffsetX()
	{
		return this.offsetX;
	}

	public void SetOffsetX(double value)
	{
		this.offsetX = value;
	}

	public double GetOffsetY()
	{
		return this.offsetY;
	}

	public void SetOffsetY(double value)
	{
		this.offsetY = value;
	}

	internal double[] ToArray()
	{
		return new double[]
		{
			this.GetM11(),
			this.GetM12(),
			this.GetM21(),
			this.GetM22(),
			this.GetOffsetX(),
			this.GetOffsetY()
		};
	}

	internal void FromArray(double[] values)
	{
		this.SetM11(values[0]);
		this.SetM12(values[1]);
		this.SetM21(values[2]);
		this.SetM22(values[3]);
		this.SetOffsetX(values[4]);
		this.SetOffsetY(values[5]);
	}

	internal static readonly string[] KeyNames = new string[]
	{
		ResourceStrings2.GetString(-923692237),
		ResourceStrings2.GetString(-923692230),
		ResourceStrings2.GetString(-923692287),
		ResourceStrings2.GetString(-923692280),
		ResourceStrings2.GetString(-923692257),
		ResourceStrings2.GetString(-923691802)
	};

	private double m11;

	private double m12;

	private double m21;

	private double m22;

	private double offsetX;

	private double offsetY;
}
