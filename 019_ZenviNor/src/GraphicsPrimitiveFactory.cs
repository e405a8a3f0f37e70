/// <summary>
/// Builds ToleranceValue vectors from two floats and returns one fixed six-number Transform2.
/// </summary>
internal sealed class GraphicsPrimitiveFactory : IVectorFactory
{
	public ToleranceValue CreateVector(float x, float y)
	{
		return new ToleranceValue(x, y);
	}

	public Transform2 GetBounds()
	{
		return new Transform2(-1.0, 0.0, 0.0, 1.0, 0.0, 0.0);
	}
}
