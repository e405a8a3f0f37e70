/// <summary>
/// A range that can test whether x lies inside it and map x.
/// </summary>
internal interface IRange2
{
    bool Contains(double x);
    double Evaluate(double x);
}
