/// <summary>
/// Lists error codes as unsigned 32-bit values with the high bit set; they run upward from
/// 0x80000000 but skip 0x80000009, so Code9 is 0x8000000A.
/// </summary>
internal enum ErrorCode2 : uint
{
    Code0 = 0x80000000,
    Code1 = 0x80000001,
    Code2 = 0x80000002,
    Code3 = 0x80000003,
    Code4 = 0x80000004,
    Code5 = 0x80000005,
    Code6 = 0x80000006,
    Code7 = 0x80000007,
    Code8 = 0x80000008,
    Code9 = 0x8000000A,
    Code10 = 0x8000000B,
    Code11 = 0x8000000C,
    Code12 = 0x8000000D,
    Code13 = 0x8000000E,
    Code14 = 0x8000000F,
    Code15 = 0x80000010,
    Code16 = 0x80000011,
    Code17 = 0x80000012,
    Code18 = 0x80000013,
}
