using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

/// <summary>
/// Tiff decode arguments represents input stream and output buffer
/// </summary>
internal sealed class TiffBufferReader
{
    /// <summary>
    /// Tiff input stream
    /// </summary>
    private readonly TiffStreamReader inStream;

    /// <summary>
    /// Tiff stream count
    /// </summary>
    private readonly long count;

    /// <summary>
    /// Byte array of tiff pixels
    /// </summary>
    private readonly byte[] outBuffer;

    /// <summary>
    /// Defines total count of bytes has been read
    /// </summary>
    private long bytesRead;

    public RecoveryEntry Read()
    {
        return this.ReadInto(this.outBuffer, 0);
    }

    /// <summary>
    ///  Reads binary array and copy data to result
    /// </summary>
    /// <param name="localOutputBuffer">Custom output buffer</param>
    /// <param name="localOutBufferOffset">Additional output buffer offset</param>
    /// <returns>Filter decode arguments</returns>
    public RecoveryEntry ReadInto(byte[] localOutputBuffer, int localOutBufferOffset)
    {
        DecodeStatus faultReason = DecodeStatus.None;
        string error = null;

        // The number of bytes that may be copied now, bounded by the free space in the buffer
        // after the offset and by the part of count still unread.
        int bytesToEdge;
        DataRecoveryMode dataRecoveryMode = DataRecoveryMode.None;
        error = null;
        //read stream available byte count 
        //NOTE: Limit output object to output-buffer size
        long result = 0;
        // Example: a 100-byte buffer at offset 10 with 50 bytes left to read gives 50 bytes; when
        // 200 bytes are left, it gives 90.
        bytesToEdge = (int)Math.Min(localOutputBuffer.LongLength - localOutBufferOffset, this.count - this.bytesRead);
        // A negative value, when the offset is past the end of the buffer, falls through and
        // returns an entry with no error and Count 0.
        if (bytesToEdge > 0)
        {
            long loadedLength = this.inStream.ReadBytes(localOutputBuffer, localOutBufferOffset, this.bytesRead, bytesToEdge);
            // Recovery is offered only when the expected count goes beyond the stream length,
            // meaning the data is truncated.
            if (loadedLength > 0)
            {
                // bytesRead also serves as the read position in the stream for the next call.
                this.bytesRead += loadedLength;
                result = loadedLength;
            }
            else if (this.count > this.inStream.Length)
            {
                faultReason = DecodeStatus.ReadFailed;
                dataRecoveryMode = DataRecoveryMode.ConsistentRecover;
                error = "Attempt to read " + bytesToEdge + " bytes failed";
            }
            else
            {
                faultReason = DecodeStatus.ReadFailed;
                error = "Attempt to read " + bytesToEdge + " bytes failed";
            }
        }
        else if (bytesToEdge == 0)
        {
            // This means either that the buffer is full or that all count bytes have already been
            // read; both cases are reported as BufferFull.
            faultReason = DecodeStatus.BufferFull;
            error = "End of output buffer";
        }

        return new RecoveryEntry {
            Label = error,
            Source = faultReason,
            Data = localOutputBuffer,
            Count = (int)result,
            Mode = dataRecoveryMode
        };
    }
}
