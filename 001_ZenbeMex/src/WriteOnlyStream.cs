/*
 * Wraps another stream as a forward-only sink. Write and Flush go to the inner stream, and Length
 * and Position are read from it. Seeking, resizing, reading and setting Position throw
 * InvalidOperationException.
 */
using System;
using System.Diagnostics;
using System.IO;

internal abstract class WriteOnlyStream : Stream
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stream _stream;

    protected WriteOnlyStream(Stream stream)
    {
        this._stream = stream;
    }

	public override void Flush()
	{
		InnerStream().Flush();
	}

	/// <summary>
	/// Because Stream.Dispose calls Close, disposing this wrapper leaves the inner stream open, and
	/// its owner must close it.
	/// </summary>
	public override void Close()
	{
	}

	public override long Seek(long offset, SeekOrigin origin)
    {
        throw new InvalidOperationException();
    }

    public override void SetLength(long value)
    {
        throw new InvalidOperationException();
    }

	public override int ReadByte()
	{
		throw new InvalidOperationException();
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		throw new InvalidOperationException();
	}

	public override void WriteByte(byte value)
	{
		throw new InvalidOperationException();
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		_stream.Write(buffer, offset, count);
	}

    public override bool CanRead
    {
        [ZenbeMex.XAttr.DisplayName]
        get { return false; }
    }

    public override bool CanSeek
    {
        [ZenbeMex.XAttr.DisplayName]
		get { return false; }
    }

    public override bool CanWrite
    {
        [ZenbeMex.XAttr.DisplayName]
		get { return true; }
    }

    public override long Length
    {
        [ZenbeMex.XAttr.DisplayName]
		get
        {
            return _stream.Length;
        }
    }

    /// <summary>
    /// The position can be read from the inner stream, but setting it throws, in line with CanSeek
    /// being false.
    /// </summary>
    public override long Position
    {
        [ZenbeMex.XAttr.DisplayName]
		get
        {
            return _stream.Position;
        }
        set
        {
            throw new InvalidOperationException();
        }
    }

    public Stream InnerStream()
    {
        return _stream;
    }
}
