/// <summary>
/// Values are stored as a single byte, so new modes must stay within 0 to 255.
/// </summary>
internal enum CombineMode : byte
{
    //
    // Summary:
    //      Specifies that the combine mode is set to Replace
    //      Obs Replace (Source = Region)
    CombineModeReplace = 0,
    //
    // Summary:
    //      Specifies that the combine mode is set to intersect
    //      Obs Intersect (Source &= Region)
    CombineModeIntersect = 1,
    //
    // Summary:
    //      Specifies that the combine mode is set to union
    //      Obs Union (Source |= Region)
    CombineModeUnion = 2,
    //
    // Summary:
    //      Specifies that the combine mode is set to xor
    //      Obs Xor (Source ^= Region)
    CombineModeXor = 3,
    //
    // Summary:
    //      Specifies that the combine mode is set to exclude
    //      Obs Exclude (Source &= ~Region)
    CombineModeExclude = 4,
    //
    // Summary:
    //      Specifies that the combine mode is set to complement
    //      Obs Complement (Source = Region &amp; ~Source)
    CombineModeComplement = 5
}
