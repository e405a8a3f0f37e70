/*
 * Platform identifiers held as 32-bit signatures; Unknown is zero, so a default value reads as
 * Unknown.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal enum PlatformSignature : uint
{
    Macintosh = 0x4150504C,
    Microsoft = 0x4D534654,
    Solaris = 0x53554E57,
    Sgi = 0x53474920,
    Taligent = 0x54474E54,
    Unknown = 0
}
