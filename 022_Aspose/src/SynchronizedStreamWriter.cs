/*
 * Channel row reader that, for each ready row, seeks the shared base stream and reads the row's
 * bytes into the buffer while holding the stream's SyncRoot lock. As a result, a seek and its read
 * are never split by another thread that takes the same lock.
 */
using System;
using Aspose.PSD;

internal sealed class SynchronizedStreamWriter : ChannelRowReader
{
    internal SynchronizedStreamWriter(StreamContainer streamContainer, long dataOffset, PsdHeader2 psdHeader, IBlockReader loadOptions) : base(streamContainer, dataOffset, psdHeader, loadOptions)
    {
    }

    protected override void OnRowReady(int i, long offset, ChunkedByteArray buffer, long lengths)
    {
        lock (this.BaseStream().SyncRoot)
        {
            this.BaseStream().Seek(offset, SeekOrigin.Begin);
            if (lengths > int.MaxValue || lengths < 0)
            {
                throw new InvalidOperationException("Cannot load channel data with more than 2 Gb " +
                                                    "length for index: ");
            }
            this.BaseStream().Read(buffer, 0, (int)lengths);
        }
    }
}
