/// <summary>
/// Mutable value type that holds four float components behind get and set methods, and Zero returns
/// all four as zero. Because it is a struct, a setter called on a copy leaves the original
/// unchanged.
/// </summary>
internal struct ColorModel
{
	public ColorModel(float x, float y, float z, float w)
	{
		this.x = x;
		this.y = y;
		this.z = z;
		this.w = w;
	}

	public static ColorModel Zero()
	{
		return new ColorModel(0f, 0f, 0f, 0f);
	}

	public float GetX()
	{
		return this.x;
	}

	public void SetX(float value)
	{
		this.x = value;
	}

	public float GetY()
	{
		return this.y;
	}

	public void SetY(float value)
	{
		this.y = value;
	}

	public float GetZ()
	{
		return this.z;
	}

	public void SetZ(float value)
	{
		this.z = value;
	}

	public float GetW()
	{
		return this.w;
	}

	public void SetW(float value)
	{
		this.w = value;
	}

	private float x;

	private float y;

	private float z;

	private float w;
}
