/*
 * Image flag values; the enum is not marked [Flags], and Reversed (24) shares bits with Planar and
 * Premultiplied (8 + 16).
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal enum ImageFlags : ushort
{
    None = 0,
    Compressed = 1,
    Tiled = 4,
    Planar = 8,
    Premultiplied = 16,
    Reversed = 24,
    Signed = 32
}
