/*
 * Wraps one stream so several owners can share it. Each synchronous operation checks the disposed
 * flag, forwards to the base stream, and, when seekable, records the base position afterwards.
 * When the base throws ObjectDisposedException, TryReopen opens the same file again by name at the
 * recorded position and the call is retried; streams that cannot be reopened rethrow. A reference
 * count starting at one controls disposal: the base stream is released and the flag set only once
 * ReleaseRef has brought the count to zero or below.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.PSD.CoreExceptions;

/// <summary>
/// Stream wrapper with a shared sync root and reference counting, which reopens closed file streams.
/// </summary>
internal sealed class SynchronizedStream : Stream, ISynchronizable
{
    private Stream baseStream;
    private bool isDisposed;
    /// <summary>
    /// Used as the lock only when the base stream supplies no root of its own.
    /// </summary>
    private readonly object syncRoot = new object();
    /// <summary>
    /// Starts at 1 for the creator. Dispose takes effect only at 0 or below.
    /// </summary>
    private int refCount = 1;
    /// <summary>
    /// Base position after the last seekable operation; TryReopen seeks the reopened file here.
    /// </summary>
    private long lastPosition;
    /// <summary>
    /// Access mode used when reopening: Read, unless the wrapped FileStream is writable, in which
    /// case ReadWrite or Write.
    /// </summary>
    private FileAccess fileAccess = FileAccess.Read;

    public SynchronizedStream(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109730367));
        }

        baseStream = stream;
        // Records the starting position so that a reopen before any other call returns there.
        RememberPosition();
        FileStream fileStream = stream as FileStream;
        if (fileStream != null && fileStream.CanWrite)
        {
            fileAccess = fileStream.CanRead ? FileAccess.ReadWrite : FileAccess.Write;
        }
    }

    public int GetRefCount()
    {
        return refCount;
    }

    /// <summary>
    /// Sharing the base stream's root means wrappers stacked on one stream lock the same object.
    /// </summary>
    public object SyncRoot
    {
        get
        {
            return GetSyncRootOrDefault(baseStream, syncRoot);
        }
    }

    /// <summary>
    /// This member and the forwarding members below retry after a successful reopen by calling
    /// themselves again; if reopening fails, the original exception is rethrown.
    /// </summary>
    public override long Position
    {
        get
        {
            ThrowIfDisposed();
            long position = 0L;
            try
            {
                position = baseStream.Position;
            }
            catch (ObjectDisposedException)
            {
                if (!TryReopen())
                {
                    throw;
                }

                return Position;
            }

            return position;
        }

        set
        {
            ThrowIfDisposed();
            try
            {
                baseStream.Position = value;
                RememberPosition();
            }
            catch (ObjectDisposedException)
            {
                if (!TryReopen())
                {
                    throw;
                }

                Position = value;
            }
        }
    }

    public override long Length
    {
        get
        {
            ThrowIfDisposed();
            long length = 0L;
            try
            {
                length = baseStream.Length;
            }
            catch (ObjectDisposedException)
            {
                if (!TryReopen())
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
                canRead = baseStream.CanRead;
            }
            catch (ObjectDisposedException)
            {
                if (!TryReopen())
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
                canSeek = baseStream.CanSeek;
            }
            catch (ObjectDisposedException)
            {
                if (!TryReopen())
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
                canWrite = baseStream.CanWrite;
            }
            catch (ObjectDisposedException)
            {
                if (!TryReopen())
                {
                    throw;
                }

                return CanWrite;
            }

            return canWrite;
        }
    }

    public Stream GetBaseStream()
    {
        return baseStream;
    }

    public bool GetIsDisposed()
    {
        return isDisposed;
    }

    /// <summary>
    /// Interlocked keeps the count correct when owners add and release from different threads.
    /// </summary>
    public int AddRef()
    {
        return Interlocked.Increment(ref refCount);
    }

    public int ReleaseRef()
    {
        return Interlocked.Decrement(ref refCount);
    }

    /// <summary>
    /// Returns a new object on each call when the stream is not ISynchronizable.
    /// </summary>
    public static object GetSyncRoot(Stream stream)
    {
        return GetSyncRootOrDefault(stream, new object());
    }

    /// <summary>
    /// Any ISynchronizable stream supplies its own root; for any other stream the given default is
    /// returned.
    /// </summary>
    public static object GetSyncRootOrDefault(Stream stream, object defaultSyncRoot)
    {
        ISynchronizable synchronizable = stream as ISynchronizable;
        if (synchronizable == null)
        {
            return defaultSyncRoot;
        }

        return synchronizable.SyncRoot;
    }

    public void DisposeNow()
    {
        Dispose(true);
    }

    public override void Flush()
    {
        ThrowIfDisposed();
        try
        {
            baseStream.Flush();
        }
        catch (ObjectDisposedException)
        {
            if (!TryReopen())
            {
                throw;
            }

            Flush();
        }
    }

    /// <summary>
    /// Writes the whole buffer. A null buffer throws ArgumentNullException, which the
    /// disposed-stream handler does not catch.
    /// </summary>
    public void WriteBytes(byte[] buffer)
    {
        ThrowIfDisposed();
        try
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(StringTable.DecodeString(2109730346));
            }

            baseStream.Write(buffer, 0, buffer.Length);
            RememberPosition();
        }
        catch (ObjectDisposedException)
        {
            if (!TryReopen())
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
            baseStream.WriteByte(value);
            RememberPosition();
        }
        catch (ObjectDisposedException)
        {
            if (!TryReopen())
            {
                throw;
            }

            WriteByte(value);
        }
    }

    /// <summary>
    /// Reads at most buffer.Length bytes and returns the count the base stream reported; after a
    /// reopen it reads again from the restored position.
    /// </summary>
    public int ReadBytes(byte[] buffer)
    {
        ThrowIfDisposed();
        int read = 0;
        try
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(StringTable.DecodeString(2109730385));
            }

            read = baseStream.Read(buffer, 0, buffer.Length);
            RememberPosition();
        }
        catch (ObjectDisposedException)
        {
            if (!TryReopen())
            {
                throw;
            }

            return ReadBytes(buffer);
        }

        return read;
    }

    public byte[] ReadAll()
    {
        ThrowIfDisposed();
        // Empty streams return early because ReadRange rejects offset 0 when Length is 0.
        if (Length == 0L)
        {
            return new byte[0];
        }

        return ReadRange(0L, Length);
    }

    /// <summary>
    /// Requires offset in [0, Length) and offset + count within Length. It moves to offset by
    /// seeking, or, on non-seekable streams, requires the stream to be there already. It then reads
    /// in 4096-byte chunks; e.g. offset 100 and count 10000 read 4096, 4096 and 1808 bytes.
    /// </summary>
    public byte[] ReadRange(long offset, long count)
    {
        ThrowIfDisposed();
        byte[] result = null;
        // count shrinks in the loop, so the original is kept for a full restart from offset after
        // a reopen.
        long requestedCount = count;
        try
        {
            if (offset >= Length || offset < 0L)
            {
                throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109730396), StringTable.DecodeString(2109729271));
            }

            if (count > Length)
            {
                throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109730379), StringTable.DecodeString(2109729079));
            }

            if (count + offset > Length && count > 0L)
            {
                throw new ArgumentException(StringTable.DecodeString(2109729092));
            }

            if (baseStream.CanSeek)
            {
                // Goes through the wrapper's own setter, which also records the new position.
                Position = offset;
            }
            else if (Position != offset)
            {
                throw new FrameworkException(StringTable.DecodeString(2109728903));
            }

            result = new byte[count];
            long written = 0L;
            byte[] buffer = new byte[4096];
            while (count > 0L)
            {
                int chunk = (int)Math.Min((long)buffer.Length, count);
                int read = baseStream.Read(buffer, 0, chunk);
                // A read returning nothing before count reaches 0 means the data ended early.
                if (read <= 0)
                {
                    throw new FrameworkException(string.Concat(StringTable.DecodeString(2109730584), chunk, StringTable.DecodeString(2109730607)));
                }

                Array.Copy(buffer, 0L, result, written, (long)read);
                written += read;
                count -= read;
                RememberPosition();
            }
        }
        catch (ObjectDisposedException)
        {
            if (!TryReopen())
            {
                throw;
            }

            return ReadRange(offset, requestedCount);
        }

        return result;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        ThrowIfDisposed();
        int read = 0;
        try
        {
            read = baseStream.Read(buffer, offset, count);
            RememberPosition();
        }
        catch (ObjectDisposedException)
        {
            if (!TryReopen())
            {
                throw;
            }

            return Read(buffer, offset, count);
        }

        return read;
    }

    public override int ReadByte()
    {
        ThrowIfDisposed();
        int value = 0;
        try
        {
            value = baseStream.ReadByte();
            RememberPosition();
        }
        catch (ObjectDisposedException)
        {
            if (!TryReopen())
            {
                throw;
            }

            return ReadByte();
        }

        return value;
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        ThrowIfDisposed();
        long position = 0L;
        try
        {
            position = baseStream.Seek(offset, origin);
            RememberPosition();
        }
        catch (ObjectDisposedException)
        {
            if (!TryReopen())
            {
                throw;
            }

            return Seek(offset, origin);
        }

        return position;
    }

    public override void SetLength(long value)
    {
        ThrowIfDisposed();
        try
        {
            baseStream.SetLength(value);
            RememberPosition();
        }
        catch (ObjectDisposedException)
        {
            if (!TryReopen())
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
            baseStream.Write(buffer, offset, count);
            RememberPosition();
        }
        catch (ObjectDisposedException)
        {
            if (!TryReopen())
            {
                throw;
            }

            Write(buffer, offset, count);
        }
    }

    /// <summary>
    /// Copies up to Length bytes from the current base position. The loop also stops at end of
    /// stream, so from a later position only the rest is copied.
    /// </summary>
    public void CopyAllTo(Stream destination)
    {
        CopyBytesTo(destination, 4096, Length);
    }

    /// <summary>
    /// The asynchronous members forward directly, with no reopen retry and no position recording.
    /// </summary>
    public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
    {
        ThrowIfDisposed();
        return baseStream.BeginRead(buffer, offset, count, callback, state);
    }

    public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
    {
        ThrowIfDisposed();
        return baseStream.BeginWrite(buffer, offset, count, callback, state);
    }

    public override int EndRead(IAsyncResult asyncResult)
    {
        ThrowIfDisposed();
        return baseStream.EndRead(asyncResult);
    }

    public override void EndWrite(IAsyncResult asyncResult)
    {
        ThrowIfDisposed();
        baseStream.EndWrite(asyncResult);
    }

    /// <summary>
    /// Dispose only sets the flag once the reference count is 0 or below, so closing while others
    /// hold references leaves the stream usable.
    /// </summary>
    public override void Close()
    {
        if (GetIsDisposed())
        {
            return;
        }

        DisposeNow();
    }

    /// <summary>
    /// Follows StreamContainer.Stream links until a SynchronizedStream appears; any other object
    /// ends the search with false. For example, a container around a container around a wrapper
    /// yields that wrapper.
    /// </summary>
    public static bool TryUnwrap(object value, out SynchronizedStream stream)
    {
        object current = value;
        while (current != null)
        {
            if (current is Aspose.PSD.StreamContainer)
            {
                current = (current as Aspose.PSD.StreamContainer).Stream;
            }
            else
            {
                if (current is SynchronizedStream)
                {
                    stream = (SynchronizedStream)current;
                    return true;
                }

                current = null;
            }
        }

        stream = null;
        return false;
    }

    /// <summary>
    /// Reopening needs the unwrapped instance's base stream to be a FileStream. Its file is opened
    /// again with FileShare.Read under the sync lock.
    /// </summary>
    private bool TryReopen()
    {
        lock (SyncRoot)
        {
            bool reopened = false;
            SynchronizedStream unwrapped;
            if (TryUnwrap(this, out unwrapped))
            {
                FileStream fileStream = unwrapped.GetBaseStream() as FileStream;
                if (fileStream != null)
                {
                    baseStream = File.Open(fileStream.Name, FileMode.Open, fileAccess, FileShare.Read);
                    // Restores the last recorded position so the retried call continues from
                    // there.
                    baseStream.Position = lastPosition;
                    reopened = true;
                }
            }

            return reopened;
        }
    }

    /// <summary>
    /// Rejects a null destination, a destination sharing this base stream directly or through
    /// another wrapper, and a non-positive buffer size. The buffer is min(bufferSize, count) long,
    /// so count 0 copies nothing.
    /// </summary>
    private void CopyBytesTo(Stream destination, int bufferSize, long count)
    {
        ThrowIfDisposed();
        try
        {
            if (destination == null)
            {
                throw new ArgumentNullException(StringTable.DecodeString(2109730422));
            }

            if (destination == baseStream || destination is SynchronizedStream && ((SynchronizedStream)destination).GetBaseStream() == baseStream)
            {
                throw new FrameworkException(StringTable.DecodeString(2109699698));
            }

            if (bufferSize <= 0)
            {
                throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109730429), StringTable.DecodeString(2109729001));
            }

            byte[] buffer = new byte[Math.Min((long)bufferSize, count)];
            int read;
            while (count > 0L && (read = baseStream.Read(buffer, 0, (int)Math.Min((long)buffer.Length, count))) > 0)
            {
                // The retry below passes the remaining count, and the reopened file starts at the
                // position recorded here.
                RememberPosition();
                destination.Write(buffer, 0, read);
                count -= read;
            }
        }
        catch (ObjectDisposedException)
        {
            if (!TryReopen())
            {
                throw;
            }

            CopyBytesTo(destination, bufferSize, count);
        }
    }

    /// <summary>
    /// Non-seekable streams keep the previous value.
    /// </summary>
    private void RememberPosition()
    {
        if (baseStream.CanSeek)
        {
            lastPosition = baseStream.Position;
        }
    }

    /// <summary>
    /// Always hands this instance to StreamCache first. The base stream is disposed and dropped
    /// only while the flag is unset and the reference count is 0 or below.
    /// </summary>
    protected void ReleaseStream()
    {
        lock (SyncRoot)
        {
            StreamCache.GetInstance().WritePacket(this);
            if (baseStream != null && !GetIsDisposed() && refCount <= 0)
            {
                baseStream.Dispose();
                baseStream = null;
            }
        }
    }

    protected void OnDisposing()
    {
    }

    /// <summary>
    /// Checks only this wrapper's flag; a disposed base stream shows up later as
    /// ObjectDisposedException and goes through reopening.
    /// </summary>
    protected void ThrowIfDisposed()
    {
        if (GetIsDisposed())
        {
            throw new ObjectDisposedException(GetType().Name);
        }
    }

    protected override void Dispose(bool disposing)
    {
        lock (SyncRoot)
        {
            if (!isDisposed)
            {
                try
                {
                    OnDisposing();
                    if (disposing)
                    {
                        ReleaseStream();
                    }
                }
                finally
                {
                    // With the count still above 0 the flag stays false, so a later Dispose runs
                    // again. For example, a new stream (count 1) closed without ReleaseRef keeps
                    // its base stream.
                    isDisposed = refCount <= 0;
                }
            }
        }
    }

    /// <summary>
    /// Identifies a stream by its file name or, without one, by the stream itself.
    /// </summary>
    internal sealed class StreamIdentity : EqualityComparer<StreamIdentity>, IEquatable<StreamIdentity>
    {
        private readonly Stream stream;
        private readonly string fileName;

        /// <summary>
        /// Only FileStreams get a file name; any other stream is identified by the stream object
        /// itself.
        /// </summary>
        public StreamIdentity(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(StringTable.DecodeString(2109730352));
            }

            this.stream = stream;
            FileStream fileStream = stream as FileStream;
            if (fileStream != null)
            {
                fileName = fileStream.Name;
            }
        }

        /// <summary>
        /// When both sides have a file name they compare by name, so two FileStreams on the same
        /// path are equal; otherwise the streams' own Equals decides.
        /// </summary>
        public override bool Equals(StreamIdentity x, StreamIdentity y)
        {
            if (x == null && y == null)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            if (!string.IsNullOrEmpty(x.fileName) && !string.IsNullOrEmpty(y.fileName))
            {
                return x.fileName == y.fileName;
            }

            return x.stream.Equals(y.stream);
        }

        public bool Equals(StreamIdentity other)
        {
            if (other == null)
            {
                return false;
            }

            if (!string.IsNullOrEmpty(fileName) && !string.IsNullOrEmpty(other.fileName))
            {
                return fileName == other.fileName;
            }

            return stream.Equals(other.stream);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            StreamIdentity other = obj as StreamIdentity;
            if (other == null)
            {
                return false;
            }

            return Equals(other);
        }

        /// <summary>
        /// Hashes the name when one is present, in line with the name comparison in Equals.
        /// </summary>
        public override int GetHashCode(StreamIdentity obj)
        {
            if (!string.IsNullOrEmpty(obj.fileName))
            {
                return obj.fileName.GetHashCode();
            }

            return obj.stream.GetHashCode();
        }

        public override int GetHashCode()
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                return fileName.GetHashCode();
            }

            return stream.GetHashCode();
        }

        /// <summary>
        /// object.Equals handles a null on either side, so two nulls are equal and a single null is
        /// not.
        /// </summary>
        public static bool operator ==(StreamIdentity left, StreamIdentity right)
        {
            if ((object)left == null || (object)right == null)
            {
                return object.Equals(left, right);
            }

            return left.Equals(right);
        }

        public static bool operator !=(StreamIdentity left, StreamIdentity right)
        {
            if ((object)left == null || (object)right == null)
            {
                return !object.Equals(left, right);
            }

            return !left.Equals(right);
        }
    }
}
