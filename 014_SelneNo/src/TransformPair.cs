/*
 * Keeps two BufferCodec tables built from basis and key. Transform wraps the input bytes and
 * combines them through cbpa with the inverse table, then the forward table. It returns the cbot
 * bytes and calls cbox on both temporary codecs, leaving the two tables for reuse.
 */
using SelneNo;

internal sealed class TransformPair
{
    internal BufferCodec forwardTable;
    internal BufferCodec inverseTable;

    public TransformPair(byte[] basis, byte[] key)
    {
        this.forwardTable = new BufferCodec(basis);
        this.inverseTable = new BufferCodec(key);
    }

    public byte[] Transform(byte[] data)
    {
        BufferCodec input = new BufferCodec(data);
        BufferCodec result = input.cbpa(this.inverseTable, this.forwardTable);
        byte[] array = result.cbot();
        input.cbox();
        result.cbox();
        return array;
    }

    public BufferCodec GetForwardTable()
    {
        return this.forwardTable;
    }

    public BufferCodec GetInverseTable()
    {
        return this.inverseTable;
    }
}
