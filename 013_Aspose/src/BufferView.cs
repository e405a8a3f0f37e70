/*
 * Pairs a raw byte pointer with a count and a one-byte flag; the pointer does not keep its memory
 * alive.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal struct BufferView
{
    internal int Count;
    internal unsafe byte* Data;
    internal byte Flag;
}
