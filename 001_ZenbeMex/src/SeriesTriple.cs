/// <summary>
/// Holds three float tensors for the expression, vector and differentiable calculator roles. The
/// constructor checks first, then second, then third, and throws ArgumentNullException at the first
/// null.
/// </summary>
internal sealed class SeriesTriple : ExpressionCalculator<float>, IVectorCalculator<float>, IDifferentiable<float>
{
    private readonly Tensor<float> first;
    private readonly Tensor<float> second;
    private readonly Tensor<float> third;

    internal SeriesTriple(Tensor<float> first, Tensor<float> second, Tensor<float> third)
    {
        this.first = first ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2076933342));
        this.second = second ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2076933281));
        this.third = third ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2076933292));
    }
}
