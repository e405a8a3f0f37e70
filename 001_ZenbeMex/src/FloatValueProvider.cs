/*
 * Supplies the float tensor given at construction: GetValueSource returns that same tensor and
 * ignores the references passed in.
 */
using System.Collections.Generic;

internal sealed class FloatValueProvider : Aggregate2<float>, IListCalculator<float>, CalculationEngine<float>
{
    private readonly Tensor<float> mValues;

    internal FloatValueProvider(Tensor<float> values)
    {
        mValues = values;
    }

    internal override Tensor<float> GetValueSource(List<DataReference> references)
    {
        return mValues;
    }
}
