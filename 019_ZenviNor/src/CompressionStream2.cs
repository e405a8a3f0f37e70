/*
 * Compresses bytes written to it into an inner stream, and it cannot be read or seeked. Write
 * feeds each caller buffer to a deflate engine that is created on the first non-empty write, and
 * drains the engine's output into the inner stream through one reused work buffer. Dispose then
 * runs Finish, which drains the engine with the finish flag. When checksumming was requested,
 * Finish also appends the CRC and the low 32 bits of the length as two 4-byte values. The CRC sees
 * the raw bytes of each Write, before compression.
 */
using System;
using System.IO;

internal sealed class CompressionStream2 : Stream
{
    /// <summary>
    /// Allocated on first use with BufferSize bytes, so a change to BufferSize only takes effect
    /// before the first non-empty Write.
    /// </summary>
    protected internal byte[] WorkBuffer;
    protected internal int BufferSize = 8192;
    protected internal Stream InnerStream;
    readonly Crc32Calculator3 crc;
    readonly bool leaveOpen;
    readonly int compressionLevel;
    readonly bool useChecksum;
    bool disposed;
    DeflateState2 deflater;

    public CompressionStream2(Stream stream, int compressionLevel, bool useChecksum, bool leaveOpen)
    {
        InnerStream = stream;
        this.leaveOpen = leaveOpen;
        this.compressionLevel = compressionLevel;
        this.useChecksum = useChecksum;
        if (this.useChecksum)
        {
            crc = new Crc32Calculator3();
        }
    }

    public override bool CanRead
    {
        get { return false; }
    }

    public override bool CanSeek
    {
        get { return false; }
    }

    public override bool CanWrite
    {
        get { return InnerStream.CanWrite; }
    }

    public override long Length
    {
        get { return InnerStream.Length; }
    }

    public override long Position
    {
        get { throw new NotSupportedException(); }
        set { throw new NotSupportedException(); }
    }

    internal int GetChecksum()
    {
        if (crc == null)
        {
            return 0;
        }
        return crc.GetCrcValue();
    }

    DeflateState2 GetDeflater()
    {
        if (deflater == null)
        {
            deflater = new DeflateState2();
            deflater.flags = 0;
            deflater.Initialize(compressionLevel, useChecksum);
        }
        return deflater;
    }

    byte[] GetWorkBuffer()
    {
        if (WorkBuffer == null)
        {
            WorkBuffer = new byte[BufferSize];
        }
        return WorkBuffer;
    }

    public override void Flush()
    {
        InnerStream.Flush();
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        throw new NotSupportedException();
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        throw new NotSupportedException();
    }

    public override void SetLength(long value)
    {
        InnerStream.SetLength(value);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        // The CRC is updated before the zero-count return, so an empty write still reaches it.
        if (crc != null)
        {
            crc.Update(buffer, offset, count);
        }
        if (count == 0)
        {
            return;
        }
        // Read once per Write. When it is set and reports true, compression stops with an
        // OperationInterruptedException before the next output chunk.
        IToggleable cancellation = AmbientContextHolder.GetCurrent();
        // GetDeflater creates the engine on first use; the following lines use the field directly
        // and rely on it being set here.
        GetDeflater().alzd = buffer;
        deflater.alze = offset;
        deflater.inputAvailable = count;
        // The loop repeats while input remains or while the last pass filled the buffer
        // completely, since a full buffer may mean more output is pending.
        int status;
        do
        {
            if (cancellation != null && cancellation.__naded73396b90adad5f79411c())
            {
                throw new ZenviNor.CadExceptions.OperationInterruptedException(ResourceStrings2.GetString(-923560348));
            }

            // Each pass resets the output to the whole work buffer, so the bytes produced are
            // Length minus outputAvailable: with 8192 bytes and 3000 left, 5192 bytes go to the
            // inner stream.
            deflater.outputBuffer = GetWorkBuffer();
            deflater.outputOffset = 0;
            deflater.outputAvailable = WorkBuffer.Length;
            status = deflater.ProcessEngine(false);
            // Statuses other than 0 and 1 are treated as failures.
            if (status != 0 && status != 1)
            {
                throw new ZenviNor.CadExceptions.CompressorException(ResourceStrings2.GetString(-923323242));
            }
            InnerStream.Write(WorkBuffer, 0, WorkBuffer.Length - deflater.outputAvailable);
        }
        while (!(deflater.inputAvailable == 0 && deflater.outputAvailable != 0));
    }

    /// <summary>
    /// Disposing finishes the compressed data and, unless leaveOpen is set, closes the inner
    /// stream, once; the disposed flag makes a second Dispose do nothing.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (!disposed)
        {
            if (disposing && InnerStream != null)
            {
                Finish();
                if (!leaveOpen)
                {
                    InnerStream.Close();
                }
            }
            disposed = true;
        }
    }

    void Finish()
    {
        // Without a prior non-empty Write there is no engine, so nothing is written here,
        // including the checksum trailer.
        if (deflater == null)
        {
            return;
        }
        int status;
        do
        {
            deflater.outputBuffer = GetWorkBuffer();
            deflater.outputOffset = 0;
            deflater.outputAvailable = WorkBuffer.Length;
            status = deflater.ProcessEngine(true);
            if (status != 1)
            {
                if (status != 0)
                {
                    throw new ZenviNor.CadExceptions.CompressorException(string.Format(ResourceStrings2.GetString(-923323281)));
                }
            }
            if (WorkBuffer.Length - deflater.outputAvailable > 0)
            {
                InnerStream.Write(WorkBuffer, 0, WorkBuffer.Length - deflater.outputAvailable);
            }
        }
        while (!(deflater.inputAvailable == 0 && deflater.outputAvailable != 0));
        Flush();
        if (useChecksum)
        {
            int checksum = crc.GetCrcValue();
            // BitConverter uses the platform byte order for both 4-byte values.
            InnerStream.Write(BitConverter.GetBytes(checksum), 0, 4);
            // Masking keeps the low 32 bits before the cast: a length of 5,000,000,000 is written
            // as 705,032,704.
            int length = (int)(crc.GetLength() & 4294967295L);
            InnerStream.Write(BitConverter.GetBytes(length), 0, 4);
        }
    }
}
