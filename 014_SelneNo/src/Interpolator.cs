/// <summary>
/// Resolves a value between a start and an end, and accumulates a value into path data at an index.
/// </summary>
internal abstract class Interpolator
{
    public abstract double ResolveValue(double start, double end);
    public abstract void AccumulateValue(PathData path, int index, double value);
}
