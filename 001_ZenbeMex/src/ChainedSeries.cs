/*
 * Produces a series by passing the stored source, cast to DataReference, and the given reference
 * as a two-item list to NumericOps.Select with the stored index.
 */
using System.Collections.Generic;

internal sealed class ChainedSeries : Aggregate2<float>, ICalculator<float>, CalculationEngine<float>
{
	private readonly int index;
	private readonly Tensor<float> source;

	public ChainedSeries(Tensor<float> source, int index)
	{
		this.index = index;
		this.source = source;
	}

	internal override Tensor<float> CreateSeries(DataReference reference)
	{
		var result = NumericOps.Select(new List<DataReference>{(DataReference)this.source, reference}, this.index);
		return result;
	}
}
