/// <summary>
/// Returns a double measure from two string-and-index pairs, plus a default measure, a unit and a
/// label.
/// </summary>
internal interface IMeasureProvider2
{
    double Measure(string first, int firstIndex, string second, int secondIndex);

    double GetDefaultMeasure();

    double GetUnit();

    string GetLabel();
}
