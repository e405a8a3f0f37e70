/// <summary>
/// Holds two float scale factors and an integer mode behind plain accessors, all zero until set and
/// never validated.
/// </summary>
internal sealed class ScaleSettings2 : ArrayHolderBase
{
	private float scaleX;

	private float scaleY;

	private int mode;

	public float GetScaleX()
	{
		return this.scaleX;
	}

	public void SetScaleX(float value)
	{
		scaleX = value;
	}

	public float GetScaleY()
	{
		return this.scaleY;
	}

	public void SetScaleY(float value)
	{
		scaleY = value;
	}

	public int GetMode()
	{
		return this.mode;
	}

	public void SetMode(int value)
	{
		mode = value;
	}
}
