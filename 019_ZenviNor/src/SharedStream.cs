/*
 * Wraps a stream so that several users can share it under a reference count, passing every Stream
 * member through to an inner stream. After each passed-through operation it records the inner
 * position when the stream can seek. If the inner stream throws ObjectDisposedException, it
 * reopens the file of an inner FileStream by name, restores the recorded position and repeats the
 * same call. Dispose always removes the wrapper from the ImageCache instance, but it disposes the
 * inner stream only once the count has reached zero. Locks use the inner stream's SyncRoot when it
 * has one. It also adds whole-buffer, ranged-read and copy helpers, plus StreamKey, which matches
 * streams by file name or else by the stream's Equals.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ZenviNor;
using ZenviNor.CadExceptions;

internal sealed class SharedStream : Stream, ISyncLocked
{
    /// <summary>
    /// Not readonly, because TryReopen replaces it with a newly opened FileStream; ReleaseManaged
    /// sets it to null after disposing it.
    /// </summary>
    private Stream innerStream;
    private bool disposed;
    /// <summary>
    /// Used as the lock only when the inner stream does not implement ISyncLocked; see SyncRoot.
    /// </summary>
    private readonly object syncRoot = new object();
    /// <summary>
    /// Starts at 1 for the creator. Dispose frees the inner stream only when this is 0 or less, so
    /// each AddRef needs a matching Release first.
    /// </summary>
    private int refCount = 1;
    /// <summary>
    /// Last known inner position, restored after a reopen. It is updated only for seekable streams,
    /// so for other streams it keeps its last value, which is 0 if none was ever recorded.
    /// </summary>
    private long lastPosition;
    /// <summary>
    /// Access mode used when TryReopen reopens the file. It is Read unless the constructor finds a
    /// writable FileStream.
    /// </summary>
    private FileAccess fileAccess = FileAccess.Read;

    public SharedStream(Stream stream)
    {
        if (stream == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923410591));
        this.innerStream = stream;
        // Records the starting position so that a reopen before any other call returns to it.
        this.RememberPosition();
        // Only a FileStream changes the access mode. A write-only FileStream gives Write, and a
        // read-write one gives ReadWrite.
        FileStream fileStream = stream as FileStream;
        if (fileStream != null && fileStream.CanWrite)
            this.fileAccess = fileStream.CanRead ? FileAccess.ReadWrite : FileAccess.Write;
    }

    public int GetRefCount() => this.refCount;

    /// <summary>
    /// Shares the inner stream's lock when it is ISyncLocked, so this wrapper and that stream take
    /// the same monitor.
    /// </summary>
    public object SyncRoot => SharedStream.GetSyncRoot(this.innerStream, this.syncRoot);

    public override long Position
    {
        get
        {
            this.EnsureNotDisposed();
            long result = 0;
            try
            {
                result = this.innerStream.Position;
            }
            catch (ObjectDisposedException)
            {
                // The same pattern runs through most members: on ObjectDisposedException it
                // rethrows when no reopen is possible, and otherwise calls the same member again
                // against the new inner stream.
                if (!this.TryReopen())
                    throw;
                else
                    return this.Position;
            }
            return result;
        }
        set
        {
            this.EnsureNotDisposed();
            try
            {
                this.innerStream.Position = value;
                // Records the position only after the assignment succeeds, so a failed set leaves
                // lastPosition unchanged.
                this.RememberPosition();
            }
            catch (ObjectDisposedException)
            {
                if (!this.TryReopen())
                    throw;
                else
                    this.Position = value;
            }
        }
    }

    public override long Length
    {
        get
        {
            this.EnsureNotDisposed();
            long length = 0;
            try
            {
                length = this.innerStream.Length;
            }
            catch (ObjectDisposedException)
            {
                if (!this.TryReopen())
                    throw;
                else
                    return this.Length;
            }
            return length;
        }
    }

    public override bool CanRead
    {
        get
        {
            this.EnsureNotDisposed();
            bool canRead = false;
            try
            {
                canRead = this.innerStream.CanRead;
            }
            catch (ObjectDisposedException)
            {
                if (!this.TryReopen())
                    throw;
                else
                    return this.CanRead;
            }
            return canRead;
        }
    }

    public override bool CanSeek
    {
        get
        {
            this.EnsureNotDisposed();
            bool canSeek = false;
            try
            {
                canSeek = this.innerStream.CanSeek;
            }
            catch (ObjectDisposedException)
            {
                if (!this.TryReopen())
                    throw;
                else
                    return this.CanSeek;
            }
            return canSeek;
        }
    }

    public override bool CanWrite
    {
        get
        {
            this.EnsureNotDisposed();
            bool canWrite = false;
            try
            {
                canWrite = this.innerStream.CanWrite;
            }
            catch (ObjectDisposedException)
            {
                if (!this.TryReopen())
                    throw;
                else
                    return this.CanWrite;
            }
            return canWrite;
        }
    }

    public Stream GetInnerStream() => this.innerStream;

    public bool IsDisposed() => this.disposed;

    /// <summary>
    /// Atomic; returns the new count, for example 2 after one AddRef on a fresh instance.
    /// </summary>
    public int AddRef() => Interlocked.Increment(ref this.refCount);

    /// <summary>
    /// Atomic and only decrements; nothing is closed here. The inner stream is freed by a later
    /// Dispose or Close once this has brought the count to 0.
    /// </summary>
    public int Release() => Interlocked.Decrement(ref this.refCount);

    /// <summary>
    /// When the stream is not ISyncLocked, each call returns a new object.
    /// </summary>
    public static object GetSyncRoot(Stream stream) => SharedStream.GetSyncRoot(stream, new object());

    public static object GetSyncRoot(Stream stream, object fallback) => !(stream is ISyncLocked syncLocked) ? fallback : syncLocked.SyncRoot;

    /// <summary>
    /// Same as Dispose(true), so it takes part in the same reference-count check.
    /// </summary>
    public void ReleaseResources() => this.Dispose(true);

    public override void Flush()
    {
        this.EnsureNotDisposed();
        try
        {
            this.innerStream.Flush();
        }
        catch (ObjectDisposedException)
        {
            if (!this.TryReopen())
                throw;
            else
                this.Flush();
        }
    }

    /// <summary>
    /// Writes the whole array in one call and then records the new position.
    /// </summary>
    public void WriteBytes(byte[] buffer)
    {
        this.EnsureNotDisposed();
        try
        {
            if (buffer == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(-923410570));
            this.innerStream.Write(buffer, 0, buffer.Length);
            this.RememberPosition();
        }
        catch (ObjectDisposedException)
        {
            if (!this.TryReopen())
                throw;
            else
                this.WriteBytes(buffer);
        }
    }

    public override void WriteByte(byte value)
    {
        this.EnsureNotDisposed();
        try
        {
            this.innerStream.WriteByte(value);
            this.RememberPosition();
        }
        catch (ObjectDisposedException)
        {
            if (!this.TryReopen())
                throw;
            else
                this.WriteByte(value);
        }
    }

    /// <summary>
    /// Returns the inner Read count, which may be smaller than buffer.Length; use ReadRange for an
    /// exact count.
    /// </summary>
    public int ReadBytes(byte[] buffer)
    {
        this.EnsureNotDisposed();
        int result = 0;
        try
        {
            if (buffer == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(-923410565));
            result = this.innerStream.Read(buffer, 0, buffer.Length);
            this.RememberPosition();
        }
        catch (ObjectDisposedException)
        {
            if (!this.TryReopen())
                throw;
            else
                return this.ReadBytes(buffer);
        }
        return result;
    }

    /// <summary>
    /// Checked first because ReadRange rejects index 0 on an empty stream.
    /// </summary>
    public byte[] ToByteArray()
    {
        this.EnsureNotDisposed();
        if (this.Length == 0L)
            return new byte[0];
        return this.ReadRange(0L, this.Length);
    }

    /// <summary>
    /// Reads exactly count bytes starting at index. index must lie in [0, Length), so an empty
    /// stream always throws here; ToByteArray returns an empty array for it. A short read is
    /// repeated for the rest; a read that returns no data throws rather than returning a partial
    /// array.
    /// </summary>
    public byte[] ReadRange(long index, long count)
    {
        this.EnsureNotDisposed();
        byte[] result = null;
        // Kept because the loop decrements count, and a retry after reopen must request the full
        // range again from index.
        long requestedCount = count;
        try
        {
            // For example, with Length 100: index 100 throws here, and index -1 throws too.
            if (index >= this.Length || index < 0L)
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923410624), ResourceStrings2.GetString(-923411183));
            if (count > this.Length)
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923410603), ResourceStrings2.GetString(-923410735));
            // For example, with Length 100, index 90 and count 20: 110 > 100, so this throws;
            // index 90 and count 10 passes.
            if (count + index > this.Length && count > 0L)
                throw new ArgumentException(ResourceStrings2.GetString(-923410816));
            // Assigning through this.Position also records lastPosition. A non-seekable stream can
            // only be read from where it already is.
            if (this.innerStream.CanSeek)
                this.Position = index;
            else if (this.Position != index)
                throw new FrameworkException(ResourceStrings2.GetString(-923410879));
            result = new byte[count];
            long offset = 0;
            byte[] buffer = new byte[4096];
            // Copies in chunks of up to 4096 bytes. For example, count 10000 gives reads of 4096,
            // 4096 and 1808.
            while (count > 0L)
            {
                int length = (int) Math.Min((long) buffer.Length, count);
                int read = this.innerStream.Read(buffer, 0, length);
                // A return of 0 means the data ended before count bytes arrived, so the method
                // throws rather than returning a partly filled array.
                if (read <= 0)
                    throw new FrameworkException(ResourceStrings2.GetString(-923410927) + length.ToString() + ResourceStrings2.GetString(-923410482));
                Array.Copy((Array) buffer, 0L, (Array) result, offset, (long) read);
                offset += (long) read;
                count -= (long) read;
                this.RememberPosition();
            }
        }
        catch (ObjectDisposedException)
        {
            // The reopened stream is at lastPosition, but the retry seeks back to index, so bytes
            // copied before the failure are read again.
            if (!this.TryReopen())
                throw;
            else
                return this.ReadRange(index, requestedCount);
        }
        return result;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        this.EnsureNotDisposed();
        int result = 0;
        try
        {
            result = this.innerStream.Read(buffer, offset, count);
            this.RememberPosition();
        }
        catch (ObjectDisposedException)
        {
            if (!this.TryReopen())
                throw;
            else
                return this.Read(buffer, offset, count);
        }
        return result;
    }

    public override int ReadByte()
    {
        this.EnsureNotDisposed();
        int result = 0;
        try
        {
            result = this.innerStream.ReadByte();
            this.RememberPosition();
        }
        catch (ObjectDisposedException)
        {
            if (!this.TryReopen())
                throw;
            else
                return this.ReadByte();
        }
        return result;
    }

    /// <summary>
    /// Returns the new position from the inner stream and stores it in lastPosition.
    /// </summary>
    public override long Seek(long offset, SeekOrigin origin)
    {
        this.EnsureNotDisposed();
        long result = 0;
        try
        {
            result = this.innerStream.Seek(offset, origin);
            this.RememberPosition();
        }
        catch (ObjectDisposedException)
        {
            if (!this.TryReopen())
                throw;
            else
                return this.Seek(offset, origin);
        }
        return result;
    }

    public override void SetLength(long value)
    {
        this.EnsureNotDisposed();
        try
        {
            this.innerStream.SetLength(value);
            this.RememberPosition();
        }
        catch (ObjectDisposedException)
        {
            if (!this.TryReopen())
                throw;
            else
                this.SetLength(value);
        }
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        this.EnsureNotDisposed();
        try
        {
            this.innerStream.Write(buffer, offset, count);
            this.RememberPosition();
        }
        catch (ObjectDisposedException)
        {
            if (!this.TryReopen())
                throw;
            else
                this.Write(buffer, offset, count);
        }
    }

    /// <summary>
    /// Copies from the current position, not from 0, requesting at most Length bytes. It stops
    /// early when a read returns 0, for example after 4000 bytes when the position is 6000 and
    /// Length is 10000.
    /// </summary>
    public void CopyContentTo(Stream destination) => this.CopyContent(destination, 4096, this.Length);

    public override IAsyncResult BeginRead(
        byte[] buffer,
        int offset,
        int count,
        AsyncCallback callback,
        object state)
    {
        this.EnsureNotDisposed();
        // The asynchronous members are passed through without the reopen retry and without
        // updating lastPosition.
        return this.innerStream.BeginRead(buffer, offset, count, callback, state);
    }

    public override IAsyncResult BeginWrite(
        byte[] buffer,
        int offset,
        int count,
        AsyncCallback callback,
        object state)
    {
        this.EnsureNotDisposed();
        return this.innerStream.BeginWrite(buffer, offset, count, callback, state);
    }

    public override int EndRead(IAsyncResult asyncResult)
    {
        this.EnsureNotDisposed();
        return this.innerStream.EndRead(asyncResult);
    }

    public override void EndWrite(IAsyncResult asyncResult)
    {
        this.EnsureNotDisposed();
        this.innerStream.EndWrite(asyncResult);
    }

    public override void Close()
    {
        // Calling Close on an instance whose inner stream has already been released throws
        // ObjectDisposedException from this check.
        this.EnsureNotDisposed();
        this.ReleaseResources();
    }

    public static bool TryUnwrap(object source, out SharedStream sharedStream)
    {
        // Follows the Stream property of each StreamContainer until it finds a SharedStream or the
        // chain ends in null or another kind of object.
        for (object obj = source; obj != null; obj = !(obj is StreamContainer streamContainer) ? (object) null : (object) streamContainer.Stream)
        {
            if (obj is SharedStream)
            {
                sharedStream = (SharedStream) obj;
                return true;
            }
        }
        sharedStream = (SharedStream) null;
        return false;
    }

    /// <summary>
    /// Reopens the file behind the unwrapped stream by name with its original access and read
    /// sharing, and replaces innerStream with it. Only a FileStream can be reopened; any other
    /// inner stream makes this return false so the caller rethrows.
    /// </summary>
    private bool TryReopen()
    {
        lock (this.SyncRoot)
        {
            SharedStream sharedStream;
            // Since this is a SharedStream, TryUnwrap stops on this itself, so the FileStream
            // checked below is the current innerStream.
            if (!SharedStream.TryUnwrap((object) this, out sharedStream))
                return false;
            FileStream fileStream;
            if ((fileStream = sharedStream.GetInnerStream() as FileStream) != null)
            {
                // FileShare.Read lets other readers keep the file open alongside this handle.
                this.innerStream = (Stream) File.Open(fileStream.Name, FileMode.Open, this.fileAccess, FileShare.Read);
                // Restores the last recorded position so the repeated call continues where the
                // failed one left off.
                this.innerStream.Position = this.lastPosition;
                return true;
            }
            return false;
        }
    }

    private void CopyContent(Stream destination, int bufferSize, long count)
    {
        this.EnsureNotDisposed();
        try
        {
            if (destination == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(-923410598));
            // Rejects copying into its own inner stream, whether given directly or through another
            // SharedStream over it, because reads and writes would then share one position.
            if (destination == this.innerStream || destination is SharedStream && (destination as SharedStream).GetInnerStream() == this.innerStream)
                throw new FrameworkException(ResourceStrings2.GetString(-923423187));
            if (bufferSize <= 0)
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923410641), ResourceStrings2.GetString(-923410518));
            // The buffer is no larger than count, so a count of 0 gives an empty buffer and the
            // loop does not run.
            byte[] buffer = new byte[Math.Min((long) bufferSize, count)];
            int read;
            // Each read asks for no more than the remaining count. The loop ends when count
            // reaches 0 or a read returns 0.
            while (count > 0L && (read = this.innerStream.Read(buffer, 0, (int) Math.Min((long) buffer.Length, count))) > 0)
            {
                this.RememberPosition();
                destination.Write(buffer, 0, read);
                count -= (long) read;
            }
        }
        catch (ObjectDisposedException)
        {
            if (!this.TryReopen())
                throw;
            else
                this.CopyContent(destination, bufferSize, count);
        }
    }

    /// <summary>
    /// Called after every successful passed-through operation, so lastPosition follows the latest
    /// seekable position.
    /// </summary>
    private void RememberPosition()
    {
        if (this.innerStream.CanSeek)
            this.lastPosition = this.innerStream.Position;
    }

    protected void ReleaseManaged()
    {
        lock (this.SyncRoot)
        {
            // Runs before the reference check, so even a Dispose that leaves the inner stream open
            // removes this wrapper from the cache.
            ImageCache.GetInstance().RemoveStream(this);
            // With references still held, the inner stream stays open for the other users.
            if (this.innerStream == null || this.IsDisposed() || this.refCount > 0)
                return;
            this.innerStream.Dispose();
            this.innerStream = (Stream) null;
        }
    }

    protected void ReleaseUnmanaged()
    {
    }

    protected void EnsureNotDisposed()
    {
        if (this.IsDisposed())
            throw new ObjectDisposedException(this.GetType().Name);
    }

    /// <summary>
    /// Serialized on SyncRoot so that concurrent disposals do not both release the inner stream.
    /// </summary>
    protected override void Dispose(bool isDisposing)
    {
        lock (this.SyncRoot)
        {
            if (this.disposed)
                return;
            try
            {
                this.ReleaseUnmanaged();
                if (isDisposing)
                    this.ReleaseManaged();
            }
            finally
            {
                // Marked disposed only when no references remain. A Dispose while the count is
                // above 0 leaves the wrapper usable, and a later Dispose can still free the
                // stream.
                this.disposed = this.refCount <= 0;
            }
        }
    }

    /// <summary>
    /// A key for matching streams. It derives from EqualityComparer of itself, so an instance can
    /// also serve as the comparer for a dictionary of keys.
    /// </summary>
    internal sealed class StreamKey : EqualityComparer<SharedStream.StreamKey>, IEquatable<SharedStream.StreamKey>
    {
        private readonly Stream stream;
        private readonly string fileName;

        public StreamKey(Stream stream)
        {
            FileStream fileStream;
            if (stream == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(-923410532));
            this.stream = stream;
            // Only a FileStream supplies a name. For any other stream, fileName stays null and
            // equality falls back to the stream's Equals.
            if ((fileStream = stream as FileStream) != null)
                this.fileName = fileStream.Name;
        }

        public string GetFileName() => this.fileName;

        public Stream GetStream() => this.stream;

        public override bool Equals(SharedStream.StreamKey a, SharedStream.StreamKey b)
        {
            if (a == (SharedStream.StreamKey) null && b == (SharedStream.StreamKey) null)
                return true;
            // Two null keys are equal, and a null key never equals a non-null one. Names decide
            // only when both keys have a non-empty name; otherwise the streams are compared.
            return !(a == (SharedStream.StreamKey) null) && !(b == (SharedStream.StreamKey) null) && (!string.IsNullOrEmpty(a.fileName) && !string.IsNullOrEmpty(b.fileName) ? a.fileName == b.fileName : a.stream.Equals((object) b.stream));
        }

        public bool Equals(SharedStream.StreamKey other)
        {
            if (other == (SharedStream.StreamKey) null)
                return false;
            // For example, two different FileStream objects open on the same path are equal, while
            // a FileStream key and a non-file key compare by stream Equals.
            return !string.IsNullOrEmpty(this.fileName) && !string.IsNullOrEmpty(other.fileName) ? this.fileName == other.fileName : this.stream.Equals((object) other.stream);
        }

        public override bool Equals(object a) => a != null && !(!(a is SharedStream.StreamKey other) || other == null) && this.Equals(other);

        /// <summary>
        /// Uses the same rule as equality, the name's hash when there is a name and the stream's
        /// hash otherwise, so equal named keys hash alike.
        /// </summary>
        public override int GetHashCode(SharedStream.StreamKey a) => !string.IsNullOrEmpty(a.fileName) ? a.fileName.GetHashCode() : a.stream.GetHashCode();

        public override int GetHashCode() => !string.IsNullOrEmpty(this.fileName) ? this.fileName.GetHashCode() : this.stream.GetHashCode();

        /// <summary>
        /// object.Equals handles the null cases and then calls the Equals(object) override.
        /// </summary>
        public static bool operator ==(SharedStream.StreamKey a, SharedStream.StreamKey b) => (object) a == null && (object) b == null || object.Equals((object) a, (object) b);

        public static bool operator !=(SharedStream.StreamKey a, SharedStream.StreamKey b) => !(a == b);
    }
}
