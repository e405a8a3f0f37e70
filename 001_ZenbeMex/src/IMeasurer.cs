/// <summary>
/// Measures a string and returns the result as a double.
/// </summary>
internal interface IMeasurer
{
    double MeasureText(string text);
}
