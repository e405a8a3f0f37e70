/// <summary>
/// Creates ToleranceValue pairs, and from GetBounds a new Transform2 with coefficients 1,0,0,1 and
/// zero offsets.
/// </summary>
internal sealed class TransformFactory2 : IVectorFactory
{
	public ToleranceValue CreateVector(float par1, float par2)
	{
		return new ToleranceValue(par1, par2);
	}

	public Transform2 GetBounds()
	{
		return new Transform2(1.0, 0.0, 0.0, 1.0, 0.0, 0.0);
	}
}
