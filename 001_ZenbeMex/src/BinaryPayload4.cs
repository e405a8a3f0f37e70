/*
 * Wraps a byte array, returning it directly or as the single chunk of a one-element ByteSource3
 * array; the indexed constructor also hands the index to abz.
 */
using System.Collections.Generic;


internal sealed class BinaryPayload4 : abz
{
    public BinaryPayload4(byte[] objectBytes)
    {
        this.mData = objectBytes;
    }

    public BinaryPayload4(byte[] objectBytes, int index) : base(index)
    {
        this.mData = objectBytes;
    }

    public byte[] GetData()
    {
        return this.mData;
    }

    public override IEnumerable<IEmbeddedResource> GetChunks()
    {
        return new IEmbeddedResource[] { new ByteSource3(mData) };
    }

    private readonly byte[] mData;
}
