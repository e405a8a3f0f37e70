/// <summary>
/// Byte-sized enum naming the code kinds of CCITT fax coding: pass, horizontal and three vertical
/// modes, extension, terminating and make-up run codes for white and black, and end of line, with
/// Null as 0 and therefore as the value of any unset field.
/// </summary>
internal enum CcittMode : byte
{
    Null = 0,
    Pass = 1,
    Horiz = 2,
    V0 = 3,
    VR = 4,
    VL = 5,
    Ext = 6,
    TermW = 7,
    TermB = 8,
    MakeUpW = 9,
    MakeUpB = 10,
    MakeUp = 11,
    EOL = 12,
}
