/*
 * Polygon fill rule choices numbered from 1, so the default zero value names no rule.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal enum FillMode2 : uint
{
    ALTERNATE = 1,
    WINDING = 2
}
