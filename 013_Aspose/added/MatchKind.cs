/// <summary>
/// How a signature was matched.
/// </summary>
internal enum MatchKind
{
    None,
    Standard,
    Alternate,
}
