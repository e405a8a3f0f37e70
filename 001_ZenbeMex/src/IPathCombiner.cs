/// <summary>
/// Joins two path strings and returns one combined string.
/// </summary>
internal interface IPathCombiner
{
    string Combine(string first, string second);
}
