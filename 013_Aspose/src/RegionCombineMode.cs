/// <summary>
/// Region combine modes numbered 1 to 5 as unsigned 32-bit values.
/// </summary>
internal enum RegionCombineMode : uint
{
    RGN_AND = 1,
    RGN_OR = 2,
    RGN_XOR = 3,
    RGN_DIFF = 4,
    RGN_COPY = 5,
}
