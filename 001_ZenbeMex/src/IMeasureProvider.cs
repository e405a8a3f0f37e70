/// <summary>
/// Declares a double-valued calculation over two strings with indices, plus total, average and
/// summary getters.
/// </summary>
internal interface IMeasureProvider
{
    double Calculate(string first, int firstIndex, string second, int secondIndex);
    double GetTotal();
    double GetAverage();
    string GetSummary();
}
