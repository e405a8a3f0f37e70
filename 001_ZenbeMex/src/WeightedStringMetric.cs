/*
 * String metric whose constructors use SpaceCostModel or SimilarCharacterScorer defaults for any
 * part that is not supplied, always with int.MaxValue as the third base argument. Its cost grows
 * with the product of the two lengths.
 */
using System.Runtime.CompilerServices;

internal sealed class WeightedStringMetric : MetricScorer17
{
	public WeightedStringMetric()
		: base(new SpaceCostModel(), new SimilarCharacterScorer(), int.MaxValue)
	{
	}

	public WeightedStringMetric(ParameterBase parameters)
		: base(parameters, new SimilarCharacterScorer(), int.MaxValue)
	{
	}

	public WeightedStringMetric(Measurement measurement)
		: base(new SpaceCostModel(), measurement, int.MaxValue)
	{
	}

	public WeightedStringMetric(ParameterBase parameters, Measurement measurement)
		: base(parameters, measurement, int.MaxValue)
	{
	}

	public override double ComputeCost(string first, string second)
	{
		if (first != null && second != null)
		{
			double num = first.Length;
			double num2 = second.Length;
			// Cost is m*n*(m+n)*2.2E-05; lengths 10 and 20 give 200*30*0.000022, about 0.132. The
			// constant is a float literal, so it carries float rounding.
			return (num * num2 * num + num * num2 * num2) * 2.2E-05f;
		}
		// A null string on either side gives a cost of zero.
		return 0.0;
	}

	[SpecialName]
	public override string Identifier()
	{
		return StringTable.GetString(1246198774);
	}

	[SpecialName]
	public override string Description()
	{
		return StringTable.GetString(1246198664);
	}
}
