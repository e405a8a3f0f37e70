/*
 * Metafile version codes, with 0x100 and 0x300 as the only named values.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal enum MetaVersion : ushort
{
    METAVERSION100 = 0x100,
    METAVERSION300 = 0x300
}
