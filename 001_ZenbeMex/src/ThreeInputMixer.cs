/*
 * Combines three fixed tensors with two inputs into one result, then optionally passes it through
 * a vector transform.
 */
using System;

internal sealed class ThreeInputMixer : ExpressionCalculator<float>, IVectorCalculator<float>, IDifferentiable<float>
{
    private readonly Tensor<float> first;
    private readonly Tensor<float> second;
    private readonly Tensor<float> third;
    private readonly IVectorTransform transform;
    private readonly bool firstFlag;
    private readonly bool secondFlag;

    internal ThreeInputMixer(Tensor<float> d, Tensor<float> e, Tensor<float> x, IVectorTransform y, bool flagA, bool flagB)
    {
        // The three tensors are required and a null throws ArgumentNullException; the transform
        // may be null, and Combine then returns the product untransformed.
        first = d ?? throw new ArgumentNullException(StringTable2.Lookup(-2076919473));
        second = e ?? throw new ArgumentNullException(StringTable2.Lookup(-2076919484));
        third = x ?? throw new ArgumentNullException(StringTable2.Lookup(-2076919439));
        transform = y;
        firstFlag = flagA;
        secondFlag = flagB;
    }

    internal Tensor<float> Combine(Tensor<float> d, Tensor<float> e)
    {
        // Multiplies TensorOps.Subtract(first, d) by second, then by TensorOps.Subtract(third, e),
        // innermost calls first.
        Tensor<float> result = TensorOps.Multiply(TensorOps.Multiply(TensorOps.Subtract(first, d), second), TensorOps.Subtract(third, e));
        if (transform != null)
        {
            result = transform.Transform(result, SignalSourceFactory.Default);
        }

        return result;
    }
}
