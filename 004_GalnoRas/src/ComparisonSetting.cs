/// <summary>
/// Two comparison settings: a similarity level or a table discrete function.
/// </summary>
internal enum ComparisonSetting
{
    SimilarityLevel,
    TableDiscreteFunction
}
