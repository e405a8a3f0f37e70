/// <summary>
/// Maps three doubles, a source, a factor and a darkness, to one double.
/// </summary>
internal interface ITernaryFunction
{
    double Apply(double source, double factor, double darkness);
}
