/*
 * How content is scaled, with Stretch as the zero default.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal enum ScaleMode : ushort
{
    Stretch = 0,
    Fit = 1,
    Fill = 2
}
