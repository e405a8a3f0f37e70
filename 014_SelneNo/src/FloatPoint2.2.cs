/// <summary>
/// Holds a pair of float values, x and y, as an EffectBase2 with plain get and set accessors.
/// </summary>
internal sealed class FloatPoint2 : EffectBase2
{
	float x;
	float y;

	public FloatPoint2(){}

	public float GetX()
	{
		return this.x;
	}

	public void SetX(float a)
	{
		this.x = a;
	}

	public float GetY()
	{
		return this.y;
	}

	public void SetY(float a)
	{
		this.y = a;
	}
}
