internal sealed class SpacingCalculator2
{
	public SpacingCalculator2(float size)
	{
		// The size argument is not used. With the field defaults, height becomes 1 / (8/12) · 12 =
		// 18.
		this.height = this.factor / (this.width / this.baseSize) * this.baseSize;
	}

	private float baseSize = 12f;

	private float factor = 1f;

	private float width = 8f;

	private float height = 14f;
}
