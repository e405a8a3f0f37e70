/*
 * Contract for turning a slice of long values, selected by offset, count and stride, into a long
 * array.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal interface IArrayTransformer
{
    long[] Transform(long[] values, int offset, int count, int stride);
}
