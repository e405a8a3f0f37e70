/// <summary>
/// Contract for a function that maps two doubles to one double.
/// </summary>
internal interface IBinaryFunction
{
    double Apply(double first, double second);
}
