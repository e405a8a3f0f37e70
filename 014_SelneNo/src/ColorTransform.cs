/// <summary>
/// Serializable settings holding a six-value coefficient array, with defaults 0.45 and 4.5 followed
/// by four zeros, and an integer mode defaulting to 1. Both setters store the value as given.
/// </summary>
[Configuration(FormatKind.Standard)]
sealed class ColorTransform
{
    [Serialized]
    double[] _filterSpec = new double[] { 0.45, 4.5, 0, 0, 0, 0 };

    [Serialized]
    int _highResolution = 1;

    [DefaultConstructor]
    public ColorTransform() { }

    public double[] GetCoefficients() { return _filterSpec; }
    public void SetCoefficients(double[] value) { _filterSpec = value; }
    public int GetMode() { return _highResolution; }
    public void SetMode(int value) { _highResolution = value; }
}
