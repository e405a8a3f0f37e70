/*
 * Wraps a stream so that bytes moving through it are also handed to optional observers, one for
 * reads and one for writes. A null observer switches off reporting in that direction. Reads are
 * reported after the inner stream returns them. Writes are reported before the inner stream
 * receives them, so if the inner write throws, the observer has still seen the bytes. Seeking,
 * length, position, flushing and closing pass straight to the inner stream.
 */
using System.IO;

internal sealed class TeeStream2 : Stream
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected readonly Stream innerStream;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected readonly IBufferWriter3 readObserver;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected readonly IBufferWriter3 writeObserver;

    public TeeStream2(Stream stream, IBufferWriter3 readObserver, IBufferWriter3 writeObserver)
    {
        this.innerStream = stream;
        this.readObserver = readObserver;
        this.writeObserver = writeObserver;
    }

    public IBufferWriter3 GetReadObserver()
    {
        return this.readObserver;
    }

    public IBufferWriter3 GetWriteObserver()
    {
        return this.writeObserver;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        int num = this.innerStream.Read(buffer, offset, count);

        // Only the num bytes actually read are reported, which may be fewer than count; a return
        // of 0 at end of stream reports nothing.
        if (this.readObserver != null)
        {
            if (num > 0)
                this.readObserver.__n0b479acda7031437dadc0114(buffer, offset, num);
        }

        return num;
    }

    public override int ReadByte()
    {
        int value = this.innerStream.ReadByte();

        if (this.readObserver != null)
        {
            // ReadByte gives -1 at end of stream, so only real byte values from 0 to 255 reach the
            // observer.
            if (value >= 0)
                this.readObserver.__n0b479acda7031437dadc0114((byte)value);
        }

        return value;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        if (this.writeObserver != null)
        {
            if (count > 0)
                this.writeObserver.__n0b479acda7031437dadc0114(buffer, offset, count);
        }

        this.innerStream.Write(buffer, offset, count);
    }

    public override void WriteByte(byte value)
    {
        // Every byte is reported here, with no size check like the one in Write.
        if (this.writeObserver != null)
            this.writeObserver.__n0b479acda7031437dadc0114(value);

        this.innerStream.WriteByte(value);
    }

    public override bool CanRead => this.innerStream.CanRead;

    public override bool CanWrite => this.innerStream.CanWrite;

    public override bool CanSeek => this.innerStream.CanSeek;

    public override long Length => this.innerStream.Length;

    public override long Position
    {
        get => this.innerStream.Position;
        set => this.innerStream.Position = value;
    }

    public override void Close()
    {
        this.innerStream.Close();
    }

    public override void Flush()
    {
        this.innerStream.Flush();
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        return this.innerStream.Seek(offset, origin);
    }

    public override void SetLength(long value)
    {
        this.innerStream.SetLength(value);
    }
}
