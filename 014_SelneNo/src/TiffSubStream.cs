/*
 * Reads from a TiffStreamReader only within a window from start to start plus length, advancing a
 * position after each successful read and reporting each result as a RecoveryInfo.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Tiff.FileManagement;

internal sealed partial class TiffSubStream
{
    private readonly TiffStreamReader reader;
    private readonly long endPosition;
    private byte[] buffer;
    private long position;

    /// <summary>
    /// A null reader or a negative length throws; start itself is not checked.
    /// </summary>
    public TiffSubStream(TiffStreamReader reader, long start, long length)
    {
        if (reader == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312879471));
        }

        if (length < 0L)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312879458), StringDecoder.DecodeString(312879481));
        }

        this.reader = reader;
        position = start;
        endPosition = position + length;
    }

    public RecoveryInfo ReadAll()
    {
        byte[] data = bkxr();
        return ReadSegment(data, 0, bkxr().Length);
    }

    public RecoveryInfo ReadSegment(byte[] data, int offset, int end)
    {
        ReadStatus status = ReadStatus.Success;
        string message = null;
        DataRecoveryMode recoveryMode = DataRecoveryMode.None;
        long bytesRead = 0L;
        // Clamps to both the buffer and the window: 100-byte data, offset 10, end 200 and 40 bytes
        // left gives min(90, 40) = 40.
        int count = (int)Math.Min((long)(Math.Min(data.Length, end) - offset), endPosition - position);
        if (count > 0)
        {
            long read = reader.ReadBytes(data, offset, position, (long)count);
            if (read > 0L)
            {
                position += read;
                bytesRead = read;
            }
            else
            {
                // Reading nothing is an error, flagged for consistent recovery when the window
                // runs past the reader's length.
                if (endPosition > reader.Length)
                {
                    recoveryMode = DataRecoveryMode.ConsistentRecover;
                }

                status = ReadStatus.Error;
                message = StringDecoder.DecodeString(312879384) + count.ToString() + StringDecoder.DecodeString(312527300);
            }
        }
        else if (count == 0)
        {
            status = ReadStatus.EndOfData;
            message = StringDecoder.DecodeString(312879399);
        }

        return new RecoveryInfo
        {
            abar = message,
            Owner = status,
            abao = data,
            abap = (int)bytesRead,
            abas = recoveryMode
        };
    }
}
