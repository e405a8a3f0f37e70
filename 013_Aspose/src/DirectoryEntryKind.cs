/*
 * Kind of a directory entry; no member is zero, so a default value matches neither name.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal enum DirectoryEntryKind : ushort
{
    Primary = 1,
    Secondary = 2
}
