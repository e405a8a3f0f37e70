/*
 * Evaluates the Mitchell–Netravali cubic filter kernel for parameters B and C. It is symmetric in
 * x and zero for |x| > 2.
 */
using System;

internal sealed class MitchellFilter : ScaledLookupTable
{
	private readonly float bParameter;
	private readonly float cParameter;
	public MitchellFilter(float bParameter, float cParameter, float radius = 2f) : base(radius)
	{
		this.bParameter = bParameter;
		this.cParameter = cParameter;
	}
	public override float Evaluate(float x)
	{
		x = (float)Math.Abs((double)x);
		if (x > 2f)
		{
			return 0f;
		}
		float num;
		if (x > 1f)
		{
			num = (-bParameter - 6f * cParameter) * x * x * x + (6f * bParameter + 30f * cParameter) * x * x + (-12f * bParameter - 48f * cParameter) * x + (8f * bParameter + 24f * cParameter);
		}
		else
		{
			// At x = 0 this reduces to 6 - 2B. With B = 1/3 that gives 5.333, and 0.889 after the
			// division by six.
			num = (12f - 9f * bParameter - 6f * cParameter) * x * x * x + (-18f + 12f * bParameter + 6f * cParameter) * x * x + (6f - 2f * bParameter);
		}
		return num * 0.16666667f;
	}
}
