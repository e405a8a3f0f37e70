/// <summary>
/// Kinds of entry or match a lookup gives.
/// </summary>
internal enum ValueKind
{
    DE,
    DynamicEntry,
    Eighth,
    Fifth,
    First,
    Fourth,
    Matched,
    Ninth,
    None,
    Second,
    Seventh,
    Sixth,
    StaticEntry,
    Third,
    Unmatched
}
