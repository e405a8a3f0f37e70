/*
 * Resolves a FontDescriptor from data read through a ByteReader2.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal interface IFormatResolver
{
    FontDescriptor Resolve(ByteReader2 reader);
}
