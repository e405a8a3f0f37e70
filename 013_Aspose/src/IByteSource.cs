/*
 * Contract for reading length bytes at an x, y position within a BlockRegion.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal interface IByteSource
{
    byte[] ReadBytes(int x, int y, int length, BlockRegion region);
}
