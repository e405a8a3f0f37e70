/*
 * Encodes a region's data between a source and a target color buffer; the second overload also
 * takes a ConfigBase of options.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal interface IBufferEncoder
{
    void Encode(BlockRegion region, byte[] data, ColorBuffer source, ColorBuffer target);
    void Encode(BlockRegion region, byte[] data, ColorBuffer source, ColorBuffer target, ConfigBase options);
}
