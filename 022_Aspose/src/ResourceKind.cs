/// <summary>
/// Resource kinds numbered zero to four, with None as the zero default.
/// </summary>
internal enum ResourceKind : int
{
    None = 0,
    Font = 1,
    Pattern = 2,
    ExtGState = 3,
    XObject = 4,
}
