internal sealed class DoubleEvaluator : ValueCache
{
    public double Evaluate(int row, int column)
    {
        PointKey key = new PointKey(row, column);
        return (double)(object)GetOrCreateValue(key);
    }
}
