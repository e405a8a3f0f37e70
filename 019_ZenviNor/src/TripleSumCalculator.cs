/// <summary>
/// Produces a lit color. Each ComputeSum negates and normalizes the stored direction as the light
/// vector and normalizes target minus origin as the view vector. It hands both to SurfaceMaterial
/// lighting and adds the three terms that come back. The overloads differ in taking a record or one
/// uniform color.
/// </summary>
internal sealed class TripleSumCalculator : SurfaceMaterial
{
	/// <summary>
	/// The constructor always replaces this default.
	/// </summary>
	public Vector33 direction = -Vector33.UnitZ();
	public TripleSumCalculator(Vector33 direction)
	{
		this.direction = direction;
	}
	public static Vector33 ComputeSum(TripleSumCalculator calculator, NamedSlotRecord record, Vector33 normal, Vector33 origin, Vector33 target)
	{
		Vector33 lightDirection = (-calculator.direction).SafeNormalized();
		Vector33 viewDirection = (target - origin).SafeNormalized();
		Vector33 first, second, third;
		SurfaceMaterial.EvaluateLighting(calculator, record, normal, lightDirection, viewDirection, out first, out second, out third);
		return first + second + third;
	}
	public static Vector33 ComputeSum(TripleSumCalculator calculator, Vector33 color, Vector33 normal, Vector33 origin, Vector33 target)
	{
		Vector33 lightDirection = (-calculator.direction).SafeNormalized();
		Vector33 viewDirection = (target - origin).SafeNormalized();
		Vector33 first, second, third;
		SurfaceMaterial.EvaluateUniformLighting(calculator, color, normal, lightDirection, viewDirection, out first, out second, out third);
		return first + second + third;
	}
}
