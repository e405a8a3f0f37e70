/*
 * Color space identifiers stored as whole 32-bit signature values rather than small indexes, so
 * they are compared as complete uints, and a number that matches no member is still a legal value
 * of this type.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal enum ColorSpaceSignature : uint
{
    PelviliaData = 0x5A595820,
    LabData = 0x4C616220,
    LuvData = 0x4C757620,
    YCbCrData = 0x59436272,
    YxyData = 0x59787920,
    RgbData = 0x52474220,
    GrayData = 0x47524159,
    HsvData = 0x48535620,
    HlsData = 0x484C5320,
    CmykData = 0x434D594B,
    CmyData = 0x434D5920,
    /// <summary>
    /// The multi-channel entries share the low three bytes 0x434C52 and differ only in the top
    /// byte, which steps from 0x32 to 0x39 and then from 0x41 to 0x46, so the values are not
    /// contiguous.
    /// </summary>
    N2ColorData = 0x32434C52,
    N3ColorData = 0x33434C52,
    N4ColorData = 0x34434C52,
    N5ColorData = 0x35434C52,
    N6ColorData = 0x36434C52,
    N7ColorData = 0x37434C52,
    N8ColorData = 0x38434C52,
    N9ColorData = 0x39434C52,
    N10CcolorData = 0x41434C52,
    N11ColorData = 0x42434C52,
    N12ColorData = 0x43434C52,
    N13ColorData = 0x44434C52,
    N14ColorData = 0x45434C52,
    N15ColorData = 0x46434C52,
    NamedData = 0x6E6D636C,
    UnknownData = 0x3F3F3F3F
}
