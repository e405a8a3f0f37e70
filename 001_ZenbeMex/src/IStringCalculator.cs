/// <summary>
/// Declares pairwise string operations that return double, long or string results, plus prefix and
/// suffix getters.
/// </summary>
internal interface IStringCalculator
{
    double Distance(string first, string second);
    string Concatenate(string first, string second);
    long CountMatches(string first, string second);
    double Score(string first, string second);
    double Ratio(string first, string second);
    string GetPrefix();
    string GetSuffix();
}
