/// <summary>
/// Evaluate fills result[0] with GuardedEvaluator's value at x for the stored shape and scale minus
/// target, so it is zero where the value equals target, and fills result[1] with the negated slope;
/// result needs at least two slots.
/// </summary>
internal sealed class ResidualFunction : FunctionBase3
{
    private readonly double shape;

    private readonly double scale;

    private readonly double target;

    public ResidualFunction(double shape, double scale, double target)
    {
        this.shape = shape;
        this.scale = scale;
        this.target = target;
    }

    protected override void Evaluate(double x, double[] result)
    {
        result[0] = GuardedEvaluator.ComputeValue(x, shape, scale) - target;
        result[1] = -GuardedEvaluator.ComputeSlope(x, shape, scale);
    }
}
