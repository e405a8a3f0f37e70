/// <summary>
/// Four consecutive phases numbered 0 through 3; Phase0 is the default.
/// </summary>
internal enum Phase
{
    Phase0 = 0,
    Phase1 = 1,
    Phase2 = 2,
    Phase3 = 3,
}
