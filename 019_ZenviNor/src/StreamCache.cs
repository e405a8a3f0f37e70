internal static partial class StreamCache {
    /// <summary>
    /// Byte caps for memory and file storage, compared with summed tracked lengths; 0 means no cap,
    /// as each check tests for zero first.
    /// </summary>
    private static int memoryLimit;
    private static int fileLimit;
    /// <summary>
    /// Placement used by CreateStream(size); Reset sets it to Auto.
    /// </summary>
    private static StoreMode mode;
    /// <summary>
    /// Gates only EnsureCapacity, the growth check; the limit checks made when a stream is created
    /// run whether or not it is set.
    /// </summary>
    private static bool enabled;
    /// <summary>
    /// Registry of live CacheStreams from which the usage totals are computed; every access locks
    /// the list itself.
    /// </summary>
    private static readonly System.Collections.Generic.List<StreamCache.CacheStream> streams = new System.Collections.Generic.List<StreamCache.CacheStream>();
    /// <summary>
    /// Directory for temporary files; it starts as the system temp path, and Reset restores that.
    /// </summary>
    private static string folder = System.IO.Path.GetTempPath();
    public static bool IsEnabled() {
        return enabled;
    }
    public static void SetEnabled(bool value) {
        enabled = value;
    }
    public static string GetFolder() {
        return folder;
    }
    /// <summary>
    /// Null or a directory that doesn't exist throws and leaves the folder unchanged; the directory
    /// is never created here.
    /// </summary>
    public static void SetFolder(string value) {
        if (value == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923697526));
        }
        if (!System.IO.Directory.Exists(value)) {
            throw new System.IO.DirectoryNotFoundException(string.Format(ResourceStrings2.GetString(-923322179), value));
        }
        folder = value;
    }
    /// <summary>
    /// Sums the tracked lengths of memory-kind streams under the lock; a tracked length changes
    /// only after a write or resize completes, so it can lag the inner stream during one.
    /// </summary>
    public static long GetMemoryUsage() {
        long total = 0L;
        lock (streams) {
            foreach (StreamCache.CacheStream stream in streams) {
                // A stream whose inner stream was disposed is only logged here; its tracked
                // length is still counted.
                if (stream.IsInnerDisposed()) {
                    MessageBus.Dispatch(ResourceStrings2.GetString(-923697505), LogLevel.Error, System.Array.Empty<object>());
                }
                if (stream.GetKind() == StreamCache.StorageKind.Memory) {
                    total += stream.GetLength();
                }
            }
        }
        return total;
    }
    /// <summary>
    /// Same as GetMemoryUsage, but for file-kind streams.
    /// </summary>
    public static long GetFileUsage() {
        long total = 0L;
        lock (streams) {
            foreach (StreamCache.CacheStream stream in streams) {
                if (stream.IsInnerDisposed()) {
                    MessageBus.Dispatch(ResourceStrings2.GetString(-923697505), LogLevel.Error, System.Array.Empty<object>());
                }
                if (stream.GetKind() == StreamCache.StorageKind.File) {
                    total += stream.GetLength();
                }
            }
        }
        return total;
    }
    public static int GetMemoryLimit() {
        return memoryLimit;
    }
    public static void SetMemoryLimit(int value) {
        memoryLimit = value;
    }
    public static int GetFileLimit() {
        return fileLimit;
    }
    public static void SetFileLimit(int value) {
        fileLimit = value;
    }
    public static StoreMode GetMode() {
        return mode;
    }
    public static void SetMode(StoreMode value) {
        mode = value;
    }
    /// <summary>
    /// Restores the defaults: no caps, Auto placement, the temp folder and growth checks off;
    /// streams already registered are left as they are.
    /// </summary>
    public static void Reset() {
        memoryLimit = 0;
        fileLimit = 0;
        mode = StoreMode.Auto;
        folder = System.IO.Path.GetTempPath();
        enabled = false;
    }
    internal static ZenviNor.StreamContainer CreateStream(long size) {
        return CreateStream(size, mode);
    }
    /// <summary>
    /// With Auto or Memory, a factory check on size plus reserve decides: if it passes, placement
    /// follows the current mode; if not, Auto goes straight to a file and Memory throws
    /// OutOfMemoryException. File mode skips the check.
    /// </summary>
    internal static ZenviNor.StreamContainer CreateStream(long size, long reserve) {
        if (mode == StoreMode.Auto || mode == StoreMode.Memory) {
            IGenericFactory factory = AllocatorFactory.Get(ApproximationMode.Standard);
            if (factory.IsAligned((ulong)(size + reserve))) {
                return CreateStream(size);
            }
            if (mode == StoreMode.Auto) {
                return CreateStream(size, StoreMode.File);
            }
            throw new System.OutOfMemoryException(string.Format(ResourceStrings2.GetString(-923322263), size));
        }
        return CreateStream(size);
    }
    /// <summary>
    /// Tries memory first for Memory and Auto, then a temp file for File, and for Auto when memory
    /// failed or was over the cap, registering whichever stream it made.
    /// </summary>
    internal static ZenviNor.StreamContainer CreateStream(long size, StoreMode storeMode) {
        StreamCache.CacheStream stream = null;
        if (storeMode == StoreMode.Memory || storeMode == StoreMode.Auto) {
            // Cap 1000 with usage 700 lets a size of 300 fit; a size of 301 does not.
            if (memoryLimit == 0 || GetMemoryUsage() + size <= memoryLimit) {
                try {
                    stream = new StreamCache.CacheStream(new System.IO.MemoryStream(), StreamCache.StorageKind.Memory);
                    // The new stream's tracked length is 0, so this resize passes through
                    // EnsureCapacity with growth equal to size before the stream is registered.
                    stream.SetLength(size);
                    lock (streams) {
                        streams.Add(stream);
                    }
                } catch (System.Exception) {
                    // A failed memory attempt is cleaned up; Auto then falls through to a file,
                    // and Memory rethrows.
                    if (stream != null) {
                        stream.Dispose();
                        stream = null;
                    }
                    if (storeMode == StoreMode.Memory) {
                        throw;
                    }
                }
            } else if (storeMode == StoreMode.Memory) {
                // Over the memory cap, Memory throws while Auto falls through to a file.
                throw new System.OutOfMemoryException(string.Format(ResourceStrings2.GetString(-923322263), size));
            }
        }
        if (stream == null) {
            if (storeMode == StoreMode.File || storeMode == StoreMode.Auto) {
                System.IO.Stream fileStream = CreateFileStream(size);
                try {
                    stream = new StreamCache.CacheStream(fileStream, StreamCache.StorageKind.File);
                    lock (streams) {
                        streams.Add(stream);
                    }
                } catch {
                    // On failure the wrapper and the file stream are both disposed before
                    // rethrowing.
                    if (stream != null) {
                        stream.Dispose();
                    }
                    fileStream.Dispose();
                    throw;
                }
            }
        }
        return new ZenviNor.StreamContainer(stream, true);
    }
    /// <summary>
    /// Creates a temp file of size bytes in folder if the file cap allows it, otherwise throws
    /// OutOfMemoryException.
    /// </summary>
    private static System.IO.Stream CreateFileStream(long size) {
        System.IO.Stream stream = null;
        if (fileLimit == 0 || GetFileUsage() + size <= fileLimit) {
            string path = null;
            try {
                do {
                    // New GUID names are drawn until one doesn't exist yet in folder.
                    path = System.IO.Path.Combine(folder, System.Guid.NewGuid().ToString() + ResourceStrings2.GetString(-923322317));
                } while (System.IO.File.Exists(path));
                // DeleteOnClose has the file deleted when the stream is closed.
                stream = System.IO.File.Create(path, 1024, System.IO.FileOptions.DeleteOnClose);
                stream.SetLength(size);
                return stream;
            } catch (System.IO.IOException exception) {
                // An IOException is rethrown as a plain Exception carrying its message; other
                // failures rethrow unchanged, both after disposing a partly made stream.
                if (stream != null) {
                    stream.Dispose();
                }
                throw new System.Exception(string.Format(ResourceStrings2.GetString(-923697551), exception.Message));
            } catch (System.Exception) {
                if (stream != null) {
                    stream.Dispose();
                }
                throw;
            }
        }
        throw new System.OutOfMemoryException(string.Format(ResourceStrings2.GetString(-923322312), size));
    }
    private static void Unregister(StreamCache.CacheStream stream) {
        lock (streams) {
            streams.Remove(stream);
        }
    }
    /// <summary>
    /// Called before a stream grows. When checks are enabled, a memory stream whose growth would
    /// pass the memory cap is moved to a temp file first, and a file stream whose growth would pass
    /// the file cap throws. Cap 1000, usage 900 and growth 200 give 1100, which triggers the move.
    /// </summary>
    private static void EnsureCapacity(StreamCache.CacheStream stream, long newLength) {
        long growth = newLength - stream.GetLength();
        if (enabled) {
            if (growth > 0L) {
                if (stream.GetKind() == StreamCache.StorageKind.Memory) {
                    if (GetMemoryLimit() != 0 && GetMemoryUsage() + growth > GetMemoryLimit()) {
                        // The file is made at the inner stream's current length, then filled from
                        // offset 0 and swapped in, so the pending write lands in the file.
                        System.IO.Stream fileStream = CreateFileStream(stream.Length);
                        try {
                            // The position is saved and restored so the pending write continues at
                            // the same offset.
                            long position = stream.Position;
                            stream.Seek(0L, System.IO.SeekOrigin.Begin);
                            CopyStream(stream, fileStream);
                            fileStream.Position = 0L;
                            stream.Replace(fileStream, StreamCache.StorageKind.File);
                            fileStream.Position = position;
                        } catch {
                            fileStream.Dispose();
                            throw;
                        }
                    }
                } else if (fileLimit != 0 && GetFileUsage() + growth > fileLimit) {
                    throw new System.OutOfMemoryException(string.Format(ResourceStrings2.GetString(-923321916), growth));
                }
            }
        }
    }
    /// <summary>
    /// Copies source.Length bytes from the source's current position, so callers seek to 0 first.
    /// </summary>
    private static void CopyStream(System.IO.Stream source, System.IO.Stream target) {
        CopyStream(source, target, 4096, source.Length);
    }
    private static void CopyStream(System.IO.Stream source, System.IO.Stream target, int bufferSize, long remaining) {
        // The buffer is no larger than needed: 10000 bytes in 4096-byte chunks reads 4096, 4096,
        // then 1808.
        byte[] buffer = new byte[System.Math.Min((long)bufferSize, remaining)];
        while (remaining > 0L) {
            int read = source.Read(buffer, 0, (int)System.Math.Min((long)buffer.Length, remaining));
            // A read returning 0 ends the copy early instead of looping on a short source.
            if (read <= 0) {
                break;
            }
            target.Write(buffer, 0, read);
            remaining -= read;
        }
    }
    /// <summary>
    /// Stream wrapper that delegates I/O to an inner memory or file stream, reports its storage
    /// kind for the usage totals, and lets StreamCache swap the inner stream in place.
    /// </summary>
    private sealed class CacheStream : System.IO.Stream {
        private StreamCache.StorageKind kind;
        /// <summary>
        /// Tracked length summed by the usage totals; updated only after a successful write or
        /// resize.
        /// </summary>
        private long length;
        private System.IO.Stream inner;
        private bool innerDisposed;
        public CacheStream(System.IO.Stream stream, StreamCache.StorageKind storageKind) {
            inner = stream;
            kind = storageKind;
            // Starts at the inner stream's length: 0 for a new memory stream, and size for a file
            // from CreateFileStream.
            length = inner.Length;
        }
        public StreamCache.StorageKind GetKind() {
            return kind;
        }
        public long GetLength() {
            return length;
        }
        /// <summary>
        /// Reports the inner stream's live length, whereas GetLength returns the tracked value.
        /// </summary>
        public override long Length {
            get {
                return inner.Length;
            }
        }
        public override bool CanRead {
            get {
                return inner.CanRead;
            }
        }
        public override bool CanSeek {
            get {
                return inner.CanSeek;
            }
        }
        public override bool CanWrite {
            get {
                return inner.CanWrite;
            }
        }
        public override long Position {
            get {
                return inner.Position;
            }
            set {
                inner.Position = value;
            }
        }
        public bool IsInnerDisposed() {
            return innerDisposed;
        }
        /// <summary>
        /// Disposes the old inner stream before installing the new one and clears the disposed
        /// flag; the tracked length is kept.
        /// </summary>
        public void Replace(System.IO.Stream stream, StreamCache.StorageKind storageKind) {
            DisposeInner();
            inner = stream;
            innerDisposed = false;
            kind = storageKind;
        }
        /// <summary>
        /// Computes the length the write will reach and runs EnsureCapacity before writing, so any
        /// move to a file happens first. Position 90, length 100 and count 30 give 120, a growth of
        /// 20.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count) {
            int written = 0;
            if (buffer != null) {
                // Invalid arguments count as a zero-byte write here and are left for the inner
                // Write to reject.
                if (offset >= 0 && count >= 0 && offset + count <= buffer.Length) {
                    written = count;
                }
            }
            long newLength = System.Math.Max(Position + written, Length);
            StreamCache.EnsureCapacity(this, newLength);
            inner.Write(buffer, offset, count);
            length = newLength;
        }
        /// <summary>
        /// Same as Write, for a single byte.
        /// </summary>
        public override void WriteByte(byte value) {
            long newLength = System.Math.Max(Position + 1L, Length);
            StreamCache.EnsureCapacity(this, newLength);
            inner.WriteByte(value);
            length = newLength;
        }
        public override void Flush() {
            inner.Flush();
        }
        public override int Read(byte[] buffer, int offset, int count) {
            return inner.Read(buffer, offset, count);
        }
        public override long Seek(long offset, System.IO.SeekOrigin origin) {
            return inner.Seek(offset, origin);
        }
        /// <summary>
        /// Only a change reaches EnsureCapacity, which acts only on growth; shrinking just resizes
        /// and updates the tracked length.
        /// </summary>
        public override void SetLength(long value) {
            if (value != inner.Length) {
                StreamCache.EnsureCapacity(this, value);
                inner.SetLength(value);
                length = value;
            }
        }
        private void DisposeInner() {
            inner.Dispose();
            innerDisposed = true;
        }
        /// <summary>
        /// The first disposing call disposes the inner stream and unregisters; the innerDisposed
        /// flag makes later calls skip both.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && !innerDisposed) {
                DisposeInner();
                StreamCache.Unregister(this);
            }
            base.Dispose(disposing);
        }
    }
}
