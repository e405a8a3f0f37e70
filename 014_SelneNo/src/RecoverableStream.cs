/*
 * Wraps a stream so that most members first check this wrapper's own disposed flag and then
 * forward to the inner stream. After each successful synchronous read, write, seek or length
 * change, they record the inner position when the stream can seek. When the inner stream throws
 * ObjectDisposedException, TryRestoreStream reopens it by file name at that recorded position if
 * it is a FileStream, and the same member is then called again with its arguments; otherwise the
 * exception is rethrown. Disposal is shared through a reference count that starts at 1: the inner
 * stream is disposed and the flag set only once ReleaseReference has brought the count to zero or
 * below. Restoring and disposing lock on SyncRoot, which comes from the source stream when it
 * exposes one.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions;

/// <summary>
/// Wraps a stream that several users may share, counting references so the inner stream is disposed
/// only when the count reaches zero, and reopening a disposed file stream by its path so an
/// operation can be retried.
/// </summary>
internal sealed class RecoverableStream : Stream, ISyncObject
{
    #region Members

    /// <summary>
    /// Replaced by a newly opened stream on restore, and set to null when managed disposal closes
    /// it.
    /// </summary>
    private Stream m_sourceStream;
    /// <summary>
    /// The lock shared by restore and disposal; it is the source's own SyncRoot when the source
    /// implements ISyncObject.
    /// </summary>
    private readonly object m_syncRoot;
    private bool m_isDisposed = false;
    /// <summary>
    /// Counts the creator as one holder. Dispose does not change it, so holders must call
    /// ReleaseReference before the inner stream can be closed.
    /// </summary>
    private int referencesCount = 1;
    /// <summary>
    /// Updated only while the inner stream can seek; restore seeks the reopened file back to this
    /// value.
    /// </summary>
    private long m_lastPosition;
    /// <summary>
    /// Access used when reopening the file: ReadWrite or Write for writable file streams, Read for
    /// everything else.
    /// </summary>
    private FileAccess m_fileAccess = FileAccess.Read;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RecoverableStream"/> class.
    /// </summary>
    /// <param name="source">The source stream.</param>
    /// <exception cref="System.ArgumentNullException">source</exception>
    public RecoverableStream(Stream source)
    {
        if (source == null)
        {
            throw new ArgumentNullException(nameof(source));
        }
        m_sourceStream = source;
        // Recorded at once, so a restore before any other call returns to the starting position.
        RememberPosition();
        FileStream fileStream = source as FileStream;
        if (fileStream != null && fileStream.CanWrite)
        {
            // For example, a write-only FileStream gives Write, and a read-write one gives
            // ReadWrite.
            m_fileAccess = fileStream.CanRead ? FileAccess.ReadWrite : FileAccess.Write;
        }
        m_syncRoot = GetSyncRoot(source);
    }

    /// <summary>
    /// Releases unmanaged resources and performs other cleanup operations before the <see cref="RecoverableStream"/> is reclaimed by garbage collection.
    /// </summary>
    ~RecoverableStream()
    {
        if (!IsDisposed())
        {
            try
            {
                referencesCount = 1;
                // With disposing set to false only the cache entry is released; the inner stream
                // is not closed here. Exceptions are swallowed so that the finalizer does not
                // throw.
                Dispose(false);
            }
            catch
            {/*MUTE*/}
        }
    }

    #endregion

    #region Public methods

    public int GetReferenceCount()
    {
        return referencesCount;
    }

    #region Overrides

    /// <summary>
    /// Exposed through ISyncObject, so a RecoverableStream that wraps this one shares this lock.
    /// </summary>
    public object SyncRoot => m_syncRoot;

    public override long Position
    {
        get
        {
            ThrowIfDisposed();
            long result = 0;
            try
            {
                result = m_sourceStream.Position;
            }
            catch (ObjectDisposedException)
            {
                // The pattern used by every forwarding member: if the inner stream was disposed,
                // reopen it and repeat the call; if it cannot be reopened, rethrow the original
                // exception.
                if (!TryRestoreStream())
                {
                    throw;
                }

                return Position;
            }

            return result;
        }

        set
        {
            ThrowIfDisposed();

            try
            {
                m_sourceStream.Position = value;
                // Recorded so that a later restore returns to the position set here.
                RememberPosition();
            }
            catch (ObjectDisposedException)
            {
                if (!TryRestoreStream())
                {
                    throw;
                }
                // The retry runs against the reopened stream, with the same value.
                Position = value;
            }
        }
    }

    public override long Length
    {
        get
        {
            ThrowIfDisposed();
            long length = 0;
            try
            {
                length = m_sourceStream.Length;
            }
            catch (ObjectDisposedException)
            {
                if (!TryRestoreStream())
                {
                    throw;
                }

                return Length;
            }

            return length;
        }
    }

    public override bool CanRead
    {
        get
        {
            ThrowIfDisposed();
            bool canRead = false;
            try
            {
                canRead = m_sourceStream.CanRead;
            }
            catch (ObjectDisposedException)
            {
                if (!TryRestoreStream())
                {
                    throw;
                }

                return CanRead;
            }

            return canRead;
        }
    }

    public override bool CanSeek
    {
        get
        {
            ThrowIfDisposed();
            bool canSeek = false;
            try
            {
                canSeek = m_sourceStream.CanSeek;
            }
            catch (ObjectDisposedException)
            {
                if (!TryRestoreStream())
                {
                    throw;
                }

                return CanSeek;
            }

            return canSeek;
        }
    }

    public override bool CanWrite
    {
        get
        {
            ThrowIfDisposed();
            bool canWrite = false;
            try
            {
                canWrite = m_sourceStream.CanWrite;
            }
            catch (ObjectDisposedException)
            {
                if (!TryRestoreStream())
                {
                    throw;
                }

                // After a restore this reflects the access of the reopened file, not of the
                // original stream.
                return CanWrite;
            }

            return canWrite;
        }
    }

    /// <summary>
    /// Returns the wrapped stream.
    /// </summary>
    /// <returns></returns>
    public Stream GetInnerStream()
    {
        // The current inner stream. It may be a reopened one after a restore, or null after
        // disposal.
        return m_sourceStream;
    }

    public bool IsDisposed()
    {
        return m_isDisposed;
    }

    private void SetDisposed(bool isDisposed)
    {
        m_isDisposed = isDisposed;
    }

    public static object GetSyncRoot(Stream stream)
    {
        // When the stream has no SyncRoot, each call makes a new object, so two calls for the same
        // plain stream give different locks.
        return GetSyncRoot(stream, new object());
    }

    public static object GetSyncRoot(Stream stream, object defaultSyncRoot)
    {
        ISyncObject proxy = stream as ISyncObject;
        if (proxy == null)
        {
            return defaultSyncRoot;
        }

        return proxy.SyncRoot;
    }

    /// <summary>
    /// Follows the Stream property of nested StreamContainer objects until it meets a
    /// RecoverableStream. Any other object or a null ends the walk with false. For example,
    /// container → container → RecoverableStream returns that last stream.
    /// </summary>
    public static bool TryFindRecoverable(object o, out RecoverableStream proxy)
    {
        var streamContainer = o;
        while (streamContainer != null)
        {
            if (streamContainer is StreamContainer)
            {
                streamContainer = (streamContainer as StreamContainer).Stream;
            }
            else
            {
                if (streamContainer is RecoverableStream)
                {
                    proxy = (RecoverableStream)streamContainer;
                    return true;
                }

                streamContainer = null;
            }
        }

        proxy = null;
        return false;
    }

    public int AddReference()
    {
        // Returns the new count. For example, 1 after construction becomes 2, and two later
        // ReleaseReference calls bring it back to 0.
        return System.Threading.Interlocked.Increment(ref referencesCount);
    }

    public int ReleaseReference()
    {
        return System.Threading.Interlocked.Decrement(ref referencesCount);
    }

    public override void Flush()
    {
        ThrowIfDisposed();
        try
        {
            m_sourceStream.Flush();
        }
        catch (ObjectDisposedException)
        {
            if (!TryRestoreStream())
            {
                throw;
            }
            Flush();
        }
    }

    /// <summary>
    /// Writes bytes to a stream.
    /// </summary>
    /// <param name="buffer">The buffer.</param>
    /// <exception cref="System.ArgumentNullException">buffer</exception>
    public void WriteBytes(byte[] buffer)
    {
        ThrowIfDisposed();
        try
        {
            // The null check is inside the try, but only ObjectDisposedException is caught, so
            // ArgumentNullException reaches the caller.
            if (buffer == null)
            {
                throw new ArgumentNullException(nameof(buffer));
            }

            m_sourceStream.Write(buffer, 0, buffer.Length);
            RememberPosition();
        }
        catch (ObjectDisposedException)
        {
            if (!TryRestoreStream())
            {
                throw;
            }
            WriteBytes(buffer);
        }
    }

    public override void WriteByte(byte value)
    {
        ThrowIfDisposed();
        try
        {
            m_sourceStream.WriteByte(value);
            RememberPosition();
        }
        catch (ObjectDisposedException)
        {
            if (!TryRestoreStream())
            {
                throw;
            }
            WriteByte(value);
        }
    }

    public int ReadBytes(byte[] buffer)
    {
        ThrowIfDisposed();
        var readedBytesCount = 0;
        try
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(nameof(buffer));
            }

            // A single inner Read, which may fill less than the buffer; the actual count is
            // returned.
            readedBytesCount = m_sourceStream.Read(buffer, 0, buffer.Length);
            RememberPosition();
        }
        catch (ObjectDisposedException)
        {
            if (!TryRestoreStream())
            {
                throw;
            }

            return ReadBytes(buffer);
        }

        return readedBytesCount;
    }

    /// <summary>
    /// Reads all bytes from a stream.
    /// </summary>
    /// <returns></returns>
    public byte[] ReadAll()
    {
        ThrowIfDisposed();
        // An empty stream gives an empty array without calling ReadRange, whose offset check
        // rejects every offset when Length is 0.
        if (Length == 0)
        {
            return new byte[0];
        }
        return ReadRange(0, Length);
    }

    /// <summary>
    /// Reads an array of bytes from a stream.
    /// Stream.Read() should read the same number of bytes as provided in the count argument but this is not guaranteed.
    /// This method is based on the recommendation by Microsoft.
    /// </summary>
    /// <param name="offset">The start position in the stream where data read is to be started from.</param>
    /// <param name="count">The number of bytes to be read.</param>
    /// <returns>
    /// Array of bytes.
    /// </returns>
    /// <see href="http://msdn.microsoft.com/en-us/library/system.io.stream.read.aspx#Remarks">Stream.Read</see>
    public byte[] ReadRange(long offset, long count)
    {
        ThrowIfDisposed();
        byte[] buffer = null;
        // Kept because count is decreased inside the loop, and a retry must ask for the full
        // amount again.
        long requestedCount = count;
        try
        {
            // The offset must lie in [0, Length).
            if ((offset >= Length) || (offset < 0))
            {
                throw new ArgumentOutOfRangeException(nameof(offset), "Invalid index.");
            }
            if (count > Length)
            {
                throw new ArgumentOutOfRangeException(nameof(count), "Count is more than array length.");
            }

            // For example, Length 100, offset 90 and count 20 give 110 > 100, so the call fails
            // before any read.
            if (count + offset > Length && count > 0)
            {
                throw new ArgumentException("Attempt to read past the end of the Stream.");
            }
            if (m_sourceStream.CanSeek)
            {
                // Goes through the Position setter, so the new position is also recorded for
                // restore.
                Position = offset;
            }
            else if (Position != offset)
            {
                throw new FrameworkException(
                    "The stream doesn`t support seek operation and its current position isn't equal to the required one.");
            }

            buffer = new byte[count];
            long currentOffset = 0;
            // Reads in chunks of up to 4096 bytes, asking again when fewer bytes arrive; a read
            // that returns no data fails the whole call rather than yielding a partial array.
            int chunkSize = 4096;
            var chunkBuffer = new byte[chunkSize];

            while (count > 0)
            {
                // For example, a count of 10000 is read as 4096, 4096 and 1808 bytes, with a
                // shorter portion wherever Read returns fewer bytes.
                int portion = (int)Math.Min(chunkBuffer.Length, count);
                int read = m_sourceStream.Read(chunkBuffer, 0, portion);
                if (read <= 0)
                {
                    throw new FrameworkException("The data couldn`t be read completelly: " + portion + " bytes were to be read.");
                }
                Array.Copy(chunkBuffer, 0L, buffer, currentOffset, read);
                currentOffset += read;
                count -= read;
                RememberPosition();
            }
        }
        catch (ObjectDisposedException)
        {
            if (!TryRestoreStream())
            {
                throw;
            }
            // The retry starts from offset again with the count originally requested.
            return ReadRange(offset, requestedCount);
        }

        return buffer;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        ThrowIfDisposed();
        var readedBytesCount = 0;
        try
        {
            // Argument checks are left to the inner stream; nothing is validated here.
            readedBytesCount = m_sourceStream.Read(buffer, offset, count);
            RememberPosition();
        }
        catch (ObjectDisposedException)
        {
            if (!TryRestoreStream())
            {
                throw;
            }

            return Read(buffer, offset, count);
        }

        return readedBytesCount;
    }

    public override int ReadByte()
    {
        ThrowIfDisposed();
        var readedBytesCount = 0;
        try
        {
            // The inner result is passed through unchanged, including -1 at the end of the stream.
            readedBytesCount = m_sourceStream.ReadByte();
            RememberPosition();
        }
        catch (ObjectDisposedException)
        {
            if (!TryRestoreStream())
            {
                throw;
            }

            return ReadByte();
        }

        return readedBytesCount;
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        ThrowIfDisposed();
        long result = 0;
        try
        {
            result = m_sourceStream.Seek(offset, origin);
            RememberPosition();
        }
        catch (ObjectDisposedException)
        {
            if (!TryRestoreStream())
            {
                throw;
            }

            return Seek(offset, origin);
        }

        return result;
    }

    public override void SetLength(long value)
    {
        ThrowIfDisposed();
        try
        {
            m_sourceStream.SetLength(value);
            RememberPosition();
        }
        catch (ObjectDisposedException)
        {
            if (!TryRestoreStream())
            {
                throw;
            }

            SetLength(value);
        }
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        ThrowIfDisposed();
        try
        {
            m_sourceStream.Write(buffer, offset, count);
            RememberPosition();
        }
        catch (ObjectDisposedException)
        {
            if (!TryRestoreStream())
            {
                throw;
            }
            Write(buffer, offset, count);
        }
    }

    /// <summary>
    /// Copies all bytes from to the stream.
    /// </summary>
    /// <param name="stream">The stream to fill with bytes read from source stream.</param>
    public void CopyContentTo(Stream stream)
    {
        // Copies up to Length bytes from the current position, not from the start, and stops early
        // when the inner Read returns no data.
        CopyTo(stream, 4096, Length);
    }

    public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
    {
        ThrowIfDisposed();
        // The asynchronous members forward directly: they do not restore a disposed stream and do
        // not record the position.
        return m_sourceStream.BeginRead(buffer, offset, count, callback, state);
    }

    public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
    {
        ThrowIfDisposed();
        return m_sourceStream.BeginWrite(buffer, offset, count, callback, state);
    }

    public override int EndRead(IAsyncResult asyncResult)
    {
        ThrowIfDisposed();
        return m_sourceStream.EndRead(asyncResult);
    }

    public override void EndWrite(IAsyncResult asyncResult)
    {
        ThrowIfDisposed();
        m_sourceStream.EndWrite(asyncResult);
    }

    public override void Close()
    {
        // When references remain, Dispose leaves the flag clear and the inner stream open, and
        // finalization stays registered.
        Dispose(true);
        //this instance is closed and no further using is required
        if (IsDisposed())
        {
            System.GC.SuppressFinalize(this);
        }
    }

    #endregion

    #endregion //Public methods

    #region Protected methods

    protected void DisposeManaged()
    {
        // Dispose already holds this lock when it calls here; Monitor locks can be re-entered by
        // the same thread.
        lock (SyncRoot)
        {
            // The cache entry is released on every call, even when references remain.
            ImageStreamCache.GetInstance().Release(this);
            //Dispose managed resources
            if (m_sourceStream != null && !IsDisposed())
            {
                // The inner stream is closed only when no references remain; otherwise it stays
                // open for the other holders.
                if (referencesCount <= 0)
                {
                    m_sourceStream.Dispose();
                    m_sourceStream = null;
                }
            }
        }
    }

    protected void ThrowIfDisposed()
    {
        if (IsDisposed())
        {
            throw new ObjectDisposedException(GetType().Name);
        }
    }

    protected override void Dispose(bool disposing)
    {
        // Once the flag is set, further calls do nothing.
        if (IsDisposed())
        {
            return;
        }
        lock (SyncRoot)
        {
            try
            {
                if (disposing)
                {
                    DisposeManaged();
                }
                else
                {
                    ImageStreamCache.GetInstance().Release(this);
                }
            }
            finally
            {
                //Set the disposing flag only if it not referenced. This instance cannot be disposed as there are still references to it from other streams
                SetDisposed(referencesCount <= 0);
            }
        }
    }

    /// <summary>
    /// Try restore disposed stream if it is file stream
    /// </summary>
    /// <returns></returns>
    private bool TryRestoreStream()
    {
        bool result;
        lock (SyncRoot) //lock access to protect from non-nulling by other thread
        {
            result = false;
            // Called with this instance, so the walk ends at once and the stream examined is this
            // wrapper's own inner stream.
            if (TryFindRecoverable(this, out var containedStreamProxy))
            {
                // Only a FileStream can be reopened, by its Name, with its original access and read
                // sharing.
                if (containedStreamProxy.GetInnerStream() is FileStream fileStream)
                {
                    // Opens the file by its name. Any exception from File.Open leaves this method
                    // and replaces the original ObjectDisposedException.
                    m_sourceStream = File.Open(fileStream.Name, FileMode.Open, m_fileAccess, FileShare.Read);
                    // Returns the reopened file to the last position recorded while the old stream
                    // could seek.
                    m_sourceStream.Position = m_lastPosition;
                    result = true;
                }
            }
        }

        return result;
    }

    private void CopyTo(Stream destination, int bufferSize, long length)
    {
        ThrowIfDisposed();
        try
        {
            if (destination == null)
            {
                throw new ArgumentNullException(nameof(destination));
            }

            // Copying into the same inner stream, whether directly or through another wrapper, is
            // refused.
            if (destination == m_sourceStream || destination is RecoverableStream && ((RecoverableStream)destination).GetInnerStream() == m_sourceStream)
            {
                throw new FrameworkException("Memory allocation error.");
            }
            if (bufferSize <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(bufferSize), "Buffer size is less than zero.");
            }

            // The buffer is never larger than the bytes left to copy. A length of 0 gives an empty
            // buffer, and the loop does not run.
            var buffer = new byte[Math.Min(bufferSize, length)];
            int read;
            // Stops at the requested length or when Read returns no data; unlike ReadRange, a
            // short source is not an error here.
            while ((length > 0) && ((read = m_sourceStream.Read(buffer, 0, (int)Math.Min(buffer.Length, length))) > 0))
            {
                RememberPosition();
                destination.Write(buffer, 0, read);
                length -= read;
            }
        }
        catch (ObjectDisposedException)
        {
            if (!TryRestoreStream())
            {
                throw;
            }

            // The retry copies only the bytes still outstanding, continuing from the position
            // recorded before the failure.
            CopyTo(destination, bufferSize, length);
        }
    }

    private void RememberPosition()
    {
        // A stream that cannot seek leaves the last recorded value unchanged.
        if (m_sourceStream.CanSeek)
        {
            m_lastPosition = m_sourceStream.Position;
        }
    }

    #endregion //Protected methods

    #region Stream identity equality comparer

    /// <summary>
    /// Two identities are equal when both wrap file streams with non-empty names that match.
    /// Otherwise they are compared through the wrapped streams' Equals. The hash codes follow the
    /// same choice, so equal identities hash alike.
    /// </summary>
    internal sealed class StreamIdentity : System.Collections.Generic.EqualityComparer<StreamIdentity>, IEquatable<StreamIdentity>
    {
        private readonly Stream innerStream;
        private readonly string fileName;

        public StreamIdentity(Stream underlyingStream)
        {
            if (underlyingStream == null)
            {
                throw new ArgumentNullException(nameof(underlyingStream));
            }
            innerStream = underlyingStream;
            // Only a FileStream supplies a name; any other stream falls back to comparison by the
            // stream object.
            if (underlyingStream is FileStream fileSystemStream)
            {
                fileName = fileSystemStream.Name;
            }
        }

        public string GetFilePath()
        {
            return fileName;
        }

        public Stream GetStream()
        {
            return innerStream;
        }

        public static bool operator ==(StreamIdentity left, StreamIdentity right)
        {
            // Null operands are compared by reference, so two nulls are equal and a null never
            // equals an instance.
            if ((object)left == null || (object)right == null)
            {
                return object.Equals(left, right);
            }

            return left.Equals(right);
        }

        public static bool operator !=(
            StreamIdentity left,
            StreamIdentity right)
        {
            if ((object)left == null || (object)right == null)
            {
                return !object.Equals(left, right);
            }

            return !left.Equals(right);
        }

        public override bool Equals(StreamIdentity x, StreamIdentity y)
        {
            if (x == null && y == null)
                return true;

            if (x == null || y == null)
                return false;

            // Two different FileStream objects opened on the same path count as the same stream.
            if (!String.IsNullOrEmpty(x.fileName) && !String.IsNullOrEmpty(y.fileName))
            {
                return x.fileName == y.fileName;
            }
            return x.innerStream.Equals(y.innerStream);
        }

        public bool Equals(StreamIdentity obj)
        {
            if ((object)obj == null)
            {
                return false;
            }

            if (!String.IsNullOrEmpty(fileName) && !String.IsNullOrEmpty(obj.fileName))
            {
                return fileName == obj.fileName;
            }

            return innerStream.Equals(obj.innerStream);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            StreamIdentity x = obj as StreamIdentity;

            if (x == null)
            {
                return false;
            }

            return Equals(x);
        }

        public override int GetHashCode(StreamIdentity obj)
        {
            if (!String.IsNullOrEmpty(obj.fileName))
            {
                return obj.fileName.GetHashCode();
            }

            return obj.innerStream.GetHashCode();
        }

        public override int GetHashCode()
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                return fileName.GetHashCode();
            }
            return innerStream.GetHashCode();
        }
    }

    #endregion
}
