/*
 * Wraps a fixed float tensor as a calculator whose CalculateList ignores its sources and returns
 * that same tensor.
 */
using System.Collections.Generic;

internal sealed class FloatProvider : ExpressionCalculator<float>, IAggregator<float>, IDifferentiable<float>
{
    internal FloatProvider(Tensor<float> tensor)
    {
        this.tensor = tensor;
    }

    internal override Tensor<float> CalculateList(List<IDimensionSource> sources)
    {
        return tensor;
    }

    private readonly Tensor<float> tensor;
}
