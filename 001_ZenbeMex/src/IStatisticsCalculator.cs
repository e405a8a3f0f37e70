/// <summary>
/// Computes a ratio, label, count, average and total for a pair of strings, and gives default ratio
/// and average strings.
/// </summary>
internal interface IStatisticsCalculator
{
    double GetRatio(string first, string second);

    string GetLabel(string first, string second);

    long GetCount(string first, string second);

    double GetAverage(string first, string second);

    double GetTotal(string first, string second);

    string GetDefaultRatio();

    string GetDefaultAverage();
}
