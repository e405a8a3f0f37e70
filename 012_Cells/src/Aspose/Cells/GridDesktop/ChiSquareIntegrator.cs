/*
 * Supplies Integrator with an integrand: StudentTFunctions.StudentTDensity evaluated at x with the
 * stored degrees of freedom.
 */
namespace Aspose.Cells.GridDesktop;

internal sealed class ChiSquareIntegrator : Integrator
{
	private double degreesOfFreedom;

	public ChiSquareIntegrator(double degreesOfFreedom)
	{
		this.degreesOfFreedom = degreesOfFreedom;
	}

	public override double Evaluate(double x)
	{
		return StudentTFunctions.StudentTDensity(x, degreesOfFreedom);
	}
}
