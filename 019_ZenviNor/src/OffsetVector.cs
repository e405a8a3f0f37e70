/// <summary>
/// Holds two floats that GetOptions passes to Scale on a new AffineMatrix8 on every call. Setter
/// changes therefore affect only matrices built afterwards, never one already returned.
/// </summary>
internal sealed class OffsetVector : OptionProvider
{
	private float offsetX;
	private float offsetY;
	public OffsetVector(float offsetX, float offsetY)
	{
		this.offsetX = offsetX;
		this.offsetY = offsetY;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override AffineMatrix8 GetOptions()
	{
		AffineMatrix8 matrix = new AffineMatrix8();
		matrix.Scale(GetOffsetX(), GetOffsetY());
		return matrix;
	}
	public float GetOffsetX()
	{
		return offsetX;
	}

	public void SetOffsetX(float value)
	{
		offsetX = value;
	}

	public float GetOffsetY()
	{
		return offsetY;
	}

	public void SetOffsetY(float value)
	{
		offsetY = value;
	}
}
