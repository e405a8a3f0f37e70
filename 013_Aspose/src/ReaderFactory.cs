/*
 * Picks a reader from the value of idx(). Only 0 is supported and yields a BlockReader2; any other
 * value throws NotSupportedException whose message is that value.
 */
using System;
using px = System.Int32;

internal static class ReaderFactory
{
    #region I/O

    public static ItemPool<T> CreateReader<T>(BlockMode imageDecoder, Chunk2<T>[] dataAccessors, px byteBufferLength)
    {
        switch (imageDecoder.idx())
        {
            case 0:
                return new BlockReader2<T>(imageDecoder, dataAccessors, byteBufferLength);
            default:
                throw new NotSupportedException($"{imageDecoder.idx()}");
        }
    }

    #endregion
}
