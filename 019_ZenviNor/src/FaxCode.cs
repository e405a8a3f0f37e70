/// <summary>
/// Byte-sized fax codes: coding modes, white and black terminating and make-up runs, and end of
/// line.
/// </summary>
internal enum FaxCode : byte
{
    Null = 0,
    Pass = 1,
    Horiz = 2,
    Vertical0 = 3,
    VerticalRight = 4,
    VerticalLeft = 5,
    Extension = 6,
    TermW = 7,
    TermB = 8,
    MakeUpW = 9,
    MakeUpB = 10,
    MakeUp = 11,
    EndOfLine = 12
}
