internal sealed class SpacingCalculator2
{
	public SpacingCalculator2(float size)
	{
		// The height follows from the size passed. With a size of 12, it becomes 1 / (8/12) · 12 =
		// 18.
		this.baseSize = size;
		this.height = this.factor / (this.width / this.baseSize) * this.baseSize;
	}

	private float baseSize = 12f;

	private float factor = 1f;

	private float width = 8f;

	private float height = 14f;
}
