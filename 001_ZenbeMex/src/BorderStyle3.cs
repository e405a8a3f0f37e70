/// <summary>
/// Values run 0 to 3, then Bump jumps to 6.
/// </summary>
internal enum BorderStyle3 : int
{
    Flat = 0,
    Raised = 1,
    Sunken = 2,
    Etched = 3,
    Bump = 6
}
