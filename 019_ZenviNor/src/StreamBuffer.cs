/*
 * Decompresses a stream block by block into one byte array and tracks how many bytes hold data.
 * The array is created only in Allocate, which also resets the Inflater, so Allocate must run
 * before Fill. WriteBytes inflates straight into a caller's array.
 */
using System;
using System.Linq;

/// <summary>
/// Buffer for data read from a compressed stream
/// </summary>
internal sealed class StreamBuffer
{
    private readonly Inflater mParserReader;
    private Byte[] mParsingBuffer;
    private Int32 mDataLength;
    private Boolean mEndOfData;
    private Int32 mParsingBufferLength;

    public StreamBuffer(ZenviNor.StreamContainer sourceContainer)
    {
        mParserReader = new Inflater(sourceContainer);
    }

    internal Byte[] GetBuffer() => mParsingBuffer;

    private void SetBuffer(Byte[] value)
    {
        mParsingBuffer = value;
    }

    internal Boolean GetHasMore() => mEndOfData;

    private void SetHasMore(Boolean value)
    {
        mEndOfData = value;
    }

    internal Int32 GetCapacity() => mParsingBufferLength;

    private void SetCapacity(Int32 value)
    {
        mParsingBufferLength = value;
    }

    internal void Allocate(Int64 bufferLengthSize)
    {
        mParserReader.Reset();
        SetBuffer(new Byte[bufferLengthSize]);
    }

    internal Int32 Fill()
    {
        if (GetHasMore())
        {
            return 0;
        }

        Int32 previousLength = mDataLength;
        Int32 bytesRead = mParserReader.DecompressBlock(GetBuffer(), ref mDataLength);
        // An odd return value, or no further blocks, sets the end flag; after that Fill returns 0
        // without reading.
        SetHasMore(((bytesRead & 1) == 1) || !mParserReader.HasMoreBlocks());

        // Once data passes 262144 bytes after an earlier fill, the front half of the earlier data
        // is dropped if that half exceeds 131072. For example, a previous length of 300000 and a
        // new one of 400000 give a shift of 150000, a length of 250000 and a capacity of 150000.
        if (previousLength > 0 && mDataLength > 262144)
        {
            Int32 shiftDistance = previousLength / 2;
            shiftDistance = shiftDistance > 131072 ? shiftDistance : 0;
            if (shiftDistance > 0)
            {
                Array.Copy(GetBuffer(), shiftDistance, GetBuffer(), 0, mDataLength - shiftDistance);
                mDataLength -= shiftDistance;
            }

            SetCapacity(previousLength - shiftDistance);
        }
        else
        {
            SetCapacity(previousLength);
        }
        return mDataLength;
    }

    internal void WriteBytes(Byte[] targetArray, Int32 index, Int32 count)
    {
        mParserReader.Inflate(targetArray, index, count);
    }
}
