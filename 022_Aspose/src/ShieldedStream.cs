using System;
using System.IO;

/// Stream that passes data through an internal encoding engine.
internal sealed class ShieldedStream : Stream, IDisposable
{
    /// Internal structure to deal with the encoding session
    internal Encoder Engine;

    /// This field specifies if the current instance has been canceled.
    private bool isCancelled;

    /// This constructor creates a stream using default parameters.
    public ShieldedStream(Stream sourceStream, CompressionMode2 profile)
        : this(sourceStream, profile, EncoderTuneType.Default, false)
    {
    }

    /// This constructor creates a stream with given tuning type and default parameters.
    public ShieldedStream(Stream sourceStream, CompressionMode2 profile, EncoderTuneType tuneType)
        : this(sourceStream, profile, tuneType, false)
    {
    }

    /// This constructor creates a stream using default parameters.
    public ShieldedStream(Stream sourceStream, CompressionMode2 profile, bool allowMultithreading)
        : this(sourceStream, profile, EncoderTuneType.Default, allowMultithreading)
    {
    }

    /// This constructor creates a stream with given tuning type and default parameters.
    public ShieldedStream(Stream sourceStream, CompressionMode2 profile, EncoderTuneType tuneType, bool allowMultithreading)
    {
        // Set parameters
        this.Engine = new Encoder(sourceStream, profile, tuneType, EncoderMode.Standard, allowMultithreading);
    }

    /// Gets the encoder parameters information.
    public EncoderParameters GetOptions()
    {
        return this.Engine.parameters;
    }

    /// Sets the parameters.
    public void SetOptions(EncoderParameters parameters)
    {
        if (this.isCancelled)
        {
            throw new ObjectDisposedException($"{this.GetType().FullName} (cancelled)");
        }

        this.Engine.parameters = parameters;
    }

    /// Gets the buffer size.
    public int GetBufferSize()
    {
        return this.Engine.bufferSize;
    }

    /// Sets the buffer size.
    public void SetBufferSize(int size)
    {
        if (this.isCancelled)
        {
            throw new ObjectDisposedException($"{this.GetType().FullName} (cancelled)");
        }

        if (this.Engine.codec != null)
        {
            throw new CodecException(StringTable.DecodeString(2109704661));
        }

        if (size < 128)
        {
            throw new CodecException(string.Format(StringTable.DecodeString(2109704674), size));
        }

        this.Engine.bufferSize = size;
    }

    /// Gets the output mode.
    public OutputMode GetOutputMode()
    {
        return this.Engine.outputMode;
    }

    /// Sets the output mode.
    public void SetOutputMode(OutputMode mode)
    {
        if (this.isCancelled)
        {
            throw new ObjectDisposedException($"{this.GetType().FullName} (cancelled)");
        }

        this.Engine.outputMode = mode;
    }

    /// Gets the count of bytes read.
    public long GetBytesRead()
    {
        return this.Engine.rw.GetReadCount();
    }

    /// Gets the count of bytes written.
    public long GetBytesWritten()
    {
        return this.Engine.rw.GetWrittenCount();
    }

    /// Cancels current encoding operation.
    public override void Close()
    {
        this.ReleaseResources(true);
        GC.SuppressFinalize(this);
    }

    /// Cancels current encoding operation.
    /// if set to true the engine will be closed.
    protected void ReleaseResources(bool cancellationToken)
    {
        if (this.isCancelled == false)
        {
            if (cancellationToken && this.Engine != null)
            {
                this.Engine.Close();
            }

            this.isCancelled = true;
        }
    }

    public override bool CanRead
    {
        get
        {
            if (this.isCancelled)
            {
                throw new ObjectDisposedException($"{this.GetType().FullName} (cancelled)");
            }

            return this.Engine.encodedStream.CanRead;
        }
    }

    public override bool CanSeek => false;

    public override bool CanWrite
    {
        get
        {
            if (this.isCancelled)
            {
                throw new ObjectDisposedException($"{this.GetType().FullName} (cancelled)");
            }

            return this.Engine.encodedStream.CanWrite;
        }
    }

    public override void Flush()
    {
        if (this.isCancelled)
        {
            throw new ObjectDisposedException($"{this.GetType().FullName} (cancelled)");
        }

        this.Engine.Flush();
    }

    public override long Length
    {
        get
        {
            if (this.Engine.state == Encoder.ProcessingState.Finished)
            {
                return this.Engine.rw.GetLength();
            }

            return 0;
        }
    }

    public override long Position
    {
        get
        {
            if (this.Engine.state == Encoder.ProcessingState.Idle)
            {
                return this.Engine.rw.GetWrittenCount();
            }

            if (this.Engine.state == Encoder.ProcessingState.Finished)
            {
                return this.Engine.rw.GetReadCount();
            }

            return 0;
        }

        set => throw new NotSupportedException();
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        if (this.isCancelled)
        {
            throw new ObjectDisposedException($"{this.GetType().FullName} (cancelled)");
        }

        return this.Engine.Read(buffer, offset, count);
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        throw new NotSupportedException();
    }

    public override void SetLength(long value)
    {
        throw new NotSupportedException();
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        if (this.isCancelled)
        {
            throw new ObjectDisposedException($"{this.GetType().FullName} (cancelled)");
        }

        this.Engine.Write(buffer, offset, count);
    }

    public static byte[] Encrypt(string value)
    {
        return Encoder.Transcode(value, typeof(ShieldedStream));
    }

    public static byte[] Encrypt(byte[] value)
    {
        return Encoder.EncryptBytes(value, typeof(ShieldedStream));
    }

    public static string DecryptToString(byte[] value)
    {
        return Encoder.Transcode(value, typeof(ShieldedStream));
    }

    public static byte[] Decrypt(byte[] value)
    {
        return Encoder.DecryptBytes(value, typeof(ShieldedStream));
    }

    public new void Dispose()
    {
        this.ReleaseResources(true);
        GC.SuppressFinalize(this);
    }
}
