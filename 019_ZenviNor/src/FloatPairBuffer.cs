/// <summary>
/// Holds two float arrays that start with equal length, one element by default. The setters replace
/// either array by reference with no length check, so the two arrays can later differ in size.
/// </summary>
internal sealed class FloatPairBuffer
{
	private float[] primary;

	private float[] secondary;

	public FloatPairBuffer()
	{
		primary = new float[1];
		secondary = new float[1];
	}

	public FloatPairBuffer(int count)
	{
		primary = new float[count];
		secondary = new float[count];
	}

	public float[] GetPrimary()
	{
		return primary;
	}

	public void SetPrimary(float[] value)
	{
		primary = value;
	}

	public float[] GetSecondary()
	{
		return secondary;
	}

	public void SetSecondary(float[] value)
	{
		secondary = value;
	}
}
