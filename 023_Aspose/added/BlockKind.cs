/// <summary>
/// The values of BlockKind that its callers name; the members are those its uses name, None first as the zero value, the rest by name.
/// </summary>
internal enum BlockKind
{
    None,
    Basic,
    Default,
    Extended,
    Read,
}
