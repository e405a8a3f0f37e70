/*
 * Wraps a readable stream that is not a MemoryStream, FileStream or another BufferedReadStream.
 * Its starting position and length are fixed at construction, and it keeps a list of fixed-size
 * byte arrays for the content. Writing and resizing are refused. Close ends the wrapper's life: it
 * releases the inner stream unless leaveOpen is set, empties the buffer list and raises the
 * Disposed event for handlers added through AddDisposedHandler. After Close, CanRead and CanSeek
 * report false and SetLeaveOpen throws.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Read-only wrapper that buffers the content of a non-seekable source stream.
/// </summary>
internal sealed partial class BufferedReadStream : Stream, IDisposeNotifier
{
    #region Constants and Fields

    /// <summary>
    /// Size in bytes of every array GetCurrentBuffer creates.
    /// </summary>
    private const Int32 BufferSize = 84000;

    private Boolean disposed;
    private Boolean leaveOpen;
    private Stream innerStream;
    /// <summary>
    /// The current offset starts at startPosition, the inner stream's position when it was wrapped,
    /// not at zero.
    /// </summary>
    private Int64 position;
    private Int64 bytesRead;
    private readonly Int64 length;
    private readonly Int64 startPosition;
    private readonly List<Byte[]> buffers = new List<Byte[]>();
    private Int32 lastBufferIndex = -1;

    private event EventHandler Disposed;

    #endregion

    #region Constructors and Destructors

    public BufferedReadStream(Stream innerStream, Boolean leaveOpen)
    {
        if (innerStream == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678648204));
        }

        if (innerStream is BufferedReadStream)
        {
            throw new ArgumentException(StringTable.Lookup(678648217), StringTable.Lookup(678648257));
        }

        if (innerStream is MemoryStream)
        {
            throw new ArgumentException(StringTable.Lookup(678648286), StringTable.Lookup(678648151));
        }

        if (innerStream is FileStream)
        {
            throw new ArgumentException(StringTable.Lookup(678647980), StringTable.Lookup(678648018));
        }

        if (!innerStream.CanRead)
        {
            throw new ArgumentException(String.Format(StringTable.Lookup(678647855), innerStream.GetType()), StringTable.Lookup(678647873));
        }

        this.leaveOpen = leaveOpen;
        // Position and Length are read from the inner stream only here, so it must support both,
        // and Length does not follow later changes to the inner stream.
        this.position = this.startPosition = innerStream.Position;
        this.length = innerStream.Length;
        this.innerStream = innerStream;
    }

    #endregion

    #region Public Properties

    public override Boolean CanRead => !this.disposed;

    public override Boolean CanSeek => !this.disposed;

    public override Boolean CanWrite => false;

    public override Boolean CanTimeout => false;

    public override Int64 Length => this.length;

    #endregion

    #region Public Methods and Operators

    public Stream GetInnerStream()
    {
        return this.innerStream;
    }

    public Int64 GetStartPosition()
    {
        return this.startPosition;
    }

    public Boolean GetLeaveOpen()
    {
        return this.leaveOpen;
    }

    public void SetLeaveOpen(Boolean value)
    {
        if (this.disposed)
        {
            throw new ObjectDisposedException(StringTable.Lookup(678647902));
        }

        this.leaveOpen = value;
    }

    public override void Flush()
    {
    }

    public override void SetLength(Int64 value)
    {
        throw new NotSupportedException(StringTable.Lookup(678649613));
    }

    public override void Write(Byte[] buffer, Int32 offset, Int32 count)
    {
        throw new NotSupportedException(StringTable.Lookup(678649667));
    }

    /// <summary>
    /// Returns true only after Close has run, because it reports the disposed flag.
    /// </summary>
    public Boolean IsReady()
    {
        return this.disposed;
    }

    public void AddDisposedHandler(EventHandler handler)
    {
        this.Disposed += handler;
    }

    public void RemoveDisposedHandler(EventHandler handler)
    {
        this.Disposed -= handler;
    }

    /// <summary>
    /// Stream.Dispose calls Close, so disposing the wrapper also takes this path and raises
    /// Disposed.
    /// </summary>
    public override void Close()
    {
        if (!this.leaveOpen)
        {
            this.innerStream?.Dispose();
        }

        this.innerStream = null;
        this.buffers.Clear();
        // The event is raised before disposed is set, so handlers still see CanRead and CanSeek as
        // true.
        this.Disposed?.Invoke(this, EventArgs.Empty);
        this.disposed = true;
    }

    /// <summary>
    /// The first call creates and stores an 84000-byte array, and later calls return the most
    /// recently added array without allocating. After Close empties the list, the next call
    /// allocates again.
    /// </summary>
    public Byte[] GetCurrentBuffer()
    {
        if (this.buffers.Count == 0)
        {
            Byte[] buffer = new Byte[BufferSize];
            this.buffers.Add(buffer);
            return buffer;
        }

        return this.buffers[this.buffers.Count - 1];
    }

    #endregion
}
