/// <summary>
/// Creates vectors with swapped coordinates and a transform mirroring x, then rotating 270 degrees.
/// </summary>
internal sealed class RotationTransformProvider : IVectorFactory
{
	public ToleranceValue CreateVector(float x, float y)
	{
		return new ToleranceValue(y, x);
	}

	public Transform2 GetBounds()
	{
		Transform2 obj = new Transform2(-1.0, 0.0, 0.0, 1.0, 0.0, 0.0);
		obj.Rotate(270.0);
		return obj;
	}
}
