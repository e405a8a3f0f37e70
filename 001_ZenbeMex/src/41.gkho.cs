/*
 * Looks up records by index, and also exposes raw bytes, a name, a BigNumber, node info and a
 * short count; Select returns another IRecordLookup.
 */
using ZenbeMex.Loading;
using ZenbeMex.Saving;

internal interface IRecordLookup
{
    /// <summary>
    /// Overloads differ by index width: Get(3) binds to this int version and returns an
    /// IByteTransform2, while Get((short)3) returns an IImageDecoder, and Has splits the same way.
    /// </summary>
    IByteTransform2 Get(int index32);

    IImageDecoder Get(short index16);

    IStreamSource3 Has(int index);

    byte[] Get();

    byte[] Get(ResourceKey2 p0);

    BigNumber Has();

    string Name();

    NodeBase2 GetInfo();

    short Count();

    bool Has(short index);

    bool Name(short index);

    IRecordLookup Select(int index);
}
