/// <summary>
/// Declares measuring a substring given by start and length as a double, plus value, unit and label
/// getters.
/// </summary>
internal interface IMetricsSource
{
    double Measure(string text, int start, int length);
    double GetValue();
    double GetUnit();
    string GetLabel();
}
