/*
 * Describes a region by kind and level bytes plus an int offset and length.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal struct ReadRegion
{
    public byte Kind;
    public byte Level;
    public int Offset;
    public int Length;
}
