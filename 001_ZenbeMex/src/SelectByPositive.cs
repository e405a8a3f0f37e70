/// <summary>
/// Returns v for positive b; zero, negative or NaN give m.
/// </summary>
internal sealed class SelectByPositive : ITernaryFunction
{
    public SelectByPositive()
    {
    }

    public double Apply(double b, double v, double m)
    {
        if (b > 0d)
        {
            return v;
        }
        return m;
    }
}
