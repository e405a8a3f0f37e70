/*
 * Wraps a stream so that most reads, writes and seeks keep working after the inner FileStream has
 * been disposed elsewhere. Each guarded member catches ObjectDisposedException, reopens the file
 * through TryReopen at the last recorded position, and repeats the same call. A shared sync root
 * and an atomic reference count decide when Dispose really releases the inner stream.
 * StreamIdentity compares streams by file path, falling back to the stream's own Equals. The
 * remaining small classes pick raster sources, read CSS text-emphasis values, handle WMF and EMF+
 * records, and write a JPEG colour block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Disposal is two-step: Close or Dispose only marks the wrapper disposed and releases the inner
/// stream once referenceCount has fallen to zero or below. Until then the wrapper stays fully
/// usable.
/// </summary>
internal sealed class StreamWrapper : Stream, ISynchronized
{
    /// <summary>
    /// When true, ReleaseInner disposes innerStream. When false, innerStream is only dropped and
    /// the caller keeps ownership.
    /// </summary>
    private readonly bool ownsStream;

    /// <summary>
    /// Not readonly because TryReopen replaces it with a freshly opened FileStream and ReleaseInner
    /// sets it to null.
    /// </summary>
    private Stream innerStream;

    /// <summary>
    /// Fixed in the constructor. When the wrapped stream is itself ISynchronized, wrappers stacked
    /// on it lock the same object, so their Dispose and TryReopen calls are serialized together.
    /// </summary>
    private readonly object syncRoot;

    /// <summary>
    /// Written only by Dispose, as referenceCount &lt;= 0. It can therefore stay false after Close
    /// while references remain.
    /// </summary>
    private bool isDisposed;

    /// <summary>
    /// Starts at 1 for the creating owner and is changed only through Interlocked. Example: a fresh
    /// wrapper that is closed keeps its inner stream open. Once DecrementReferenceCount returns 0,
    /// the next Close disposes it.
    /// </summary>
    private int referenceCount = 1;

    /// <summary>
    /// Refreshed after each successful operation on a seekable inner stream. TryReopen seeks the
    /// reopened file here, so a retried call resumes where the last completed one ended.
    /// </summary>
    private long lastPosition;
    /// <summary>
    /// Used only when reopening. It stays Read unless the constructor sees a writable FileStream:
    /// readable and writable gives ReadWrite, writable only gives Write.
    /// </summary>
    private FileAccess fileAccess = FileAccess.Read;

    public int GetReferenceCount()
    {
        return referenceCount;
    }

    public StreamWrapper(Stream stream, bool ownsStream = true)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312822076));
        }

        innerStream = stream;
        // Must come after innerStream is assigned because RememberPosition reads it. This lets a
        // reopen before any other call restore the starting offset.
        RememberPosition();
        FileStream fileStream = stream as FileStream;
        if (fileStream != null && fileStream.CanWrite)
        {
            fileAccess = fileStream.CanRead ? FileAccess.ReadWrite : FileAccess.Write;
        }
        this.ownsStream = ownsStream;
        syncRoot = GetSyncRoot(stream);
    }

    public object SyncRoot
    {
        get
        {
            return syncRoot;
        }
    }

    public override long Position
    {
        get
        {
            ThrowIfDisposed();
            long num = 0L;
            // Pattern shared by the guarded members: on ObjectDisposedException, a failed reopen
            // rethrows the original exception, and a successful one evaluates the member again on
            // the new inner stream.
            try
            {
                long position = innerStream.Position;
                num = position;
            }
            catch (ObjectDisposedException)
            {
                if (!TryReopen())
                {
                    throw;
                }

                // Goes back through the property, so if the reopened stream is disposed again,
                // another reopen is attempted. This repeats for as long as reopening succeeds.
                num = Position;
            }

            return num;
        }
        set
        {
            ThrowIfDisposed();
            try
            {
                innerStream.Position = value;
                // Records the new offset so a later reopen seeks to it and not to the previous
                // one.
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
            long result = 0L;
            try
            {
                long length = innerStream.Length;
                result = length;
            }
            catch (ObjectDisposedException)
            {
                if (!TryReopen())
                {
                    throw;
                }

                result = Length;
            }

            return result;
        }
    }

    public override bool CanRead
    {
        get
        {
            // ThrowIfDisposed runs first, so a wrapper already marked disposed throws instead of
            // reporting false.
            ThrowIfDisposed();
            bool result = false;
            try
            {
                bool canRead = innerStream.CanRead;
                result = canRead;
            }
            catch (ObjectDisposedException)
            {
                if (!TryReopen())
                {
                    throw;
                }

                result = CanRead;
            }

            return result;
        }
    }

    public override bool CanSeek
    {
        get
        {
            ThrowIfDisposed();
            bool result = false;
            try
            {
                bool canSeek = innerStream.CanSeek;
                result = canSeek;
            }
            catch (ObjectDisposedException)
            {
                if (!TryReopen())
                {
                    throw;
                }

                result = CanSeek;
            }

            return result;
        }
    }

    public override bool CanWrite
    {
        get
        {
            ThrowIfDisposed();
            bool result = false;
            try
            {
                bool canWrite = innerStream.CanWrite;
                result = canWrite;
            }
            catch (ObjectDisposedException)
            {
                if (!TryReopen())
                {
                    throw;
                }

                result = CanWrite;
            }

            return result;
        }
    }

    /// <summary>
    /// May return a reopened stream different from the one passed to the constructor, or null after
    /// ReleaseInner.
    /// </summary>
    public Stream GetInnerStream()
    {
        return innerStream;
    }

    public bool IsDisposed()
    {
        return isDisposed;
    }

    private void SetDisposed(bool value)
    {
        isDisposed = value;
    }

    /// <summary>
    /// A stream that is not ISynchronized gets a new private lock object, so unrelated wrappers
    /// never contend.
    /// </summary>
    public static object GetSyncRoot(Stream stream)
    {
        return ResolveSyncRoot(stream, new object());
    }

    public static object ResolveSyncRoot(Stream stream, object defaultSyncRoot)
    {
        ISynchronized synchronized = stream as ISynchronized;
        if (synchronized == null)
        {
            return defaultSyncRoot;
        }

        return synchronized.SyncRoot;
    }

    /// <summary>
    /// Walks StreamContainer.Stream links until it reaches a StreamWrapper. For example, a
    /// container holding a container holding a wrapper yields that wrapper. Any other object, or
    /// null, ends the walk with false.
    /// </summary>
    public static bool TryUnwrap(object source, out StreamWrapper wrapper)
    {
        object obj = source;
        while (obj != null)
        {
            if (obj is SelneNo.StreamContainer)
            {
                obj = (obj as SelneNo.StreamContainer).Stream;
                continue;
            }

            StreamWrapper found = obj as StreamWrapper;
            if (found != null)
            {
                wrapper = found;
                return true;
            }

            obj = null;
        }

        wrapper = null;
        return false;
    }

    /// <summary>
    /// Returns the count after the increment. DecrementReferenceCount likewise returns the count
    /// after the decrement.
    /// </summary>
    public int IncrementReferenceCount()
    {
        return Interlocked.Increment(ref referenceCount);
    }

    public int DecrementReferenceCount()
    {
        return Interlocked.Decrement(ref referenceCount);
    }

    public override void Flush()
    {
        ThrowIfDisposed();
        try
        {
            innerStream.Flush();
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

    public void WriteBuffer(byte[] buffer)
    {
        ThrowIfDisposed();
        try
        {
            // The check sits inside the try block, but ArgumentNullException is not caught there,
            // so it reaches the caller unchanged.
            if (buffer == null)
            {
                throw new ArgumentNullException(StringDecoder.DecodeString(312822067));
            }

            innerStream.Write(buffer, 0, buffer.Length);
            RememberPosition();
        }
        catch (ObjectDisposedException)
        {
            if (!TryReopen())
            {
                throw;
            }

            // After a reopen the stream sits at lastPosition, the position recorded after the last
            // successful call, and the whole buffer is written again from there.
            WriteBuffer(buffer);
        }
    }

    public override void WriteByte(byte value)
    {
        ThrowIfDisposed();
        try
        {
            innerStream.WriteByte(value);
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
    /// Makes one Read call for the full buffer. The result can be smaller than buffer.Length, and
    /// it is 0 at end of stream.
    /// </summary>
    public int ReadBuffer(byte[] buffer)
    {
        ThrowIfDisposed();
        int result = 0;
        try
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(StringDecoder.DecodeString(312821958));
            }

            int num = innerStream.Read(buffer, 0, buffer.Length);
            RememberPosition();
            result = num;
        }
        catch (ObjectDisposedException)
        {
            if (!TryReopen())
            {
                throw;
            }

            return ReadBuffer(buffer);
        }

        return result;
    }

    public byte[] ToArray()
    {
        ThrowIfDisposed();
        // Needed because ReadRange rejects offset 0 when Length is 0. An empty stream gives an
        // empty array instead of an exception.
        if (Length == 0)
        {
            return new byte[0];
        }

        return ReadRange(0L, Length);
    }

    public byte[] ReadRange(long offset, long count)
    {
        long num2 = 0L;
        ThrowIfDisposed();
        byte[] array = null;
        // count is consumed by the copy loop, so the original request is kept for the retry in the
        // catch block.
        long requestedCount = count;
        try
        {
            // Offset must lie in [0, Length), so an empty stream always fails here. With Length
            // 10, offset 8 and count 2 are accepted, while offset 8 and count 3 fail.
            if (offset >= Length || offset < 0)
            {
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312821981), StringDecoder.DecodeString(312821696));
            }

            if (count > Length)
            {
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312821968), StringDecoder.DecodeString(312821632));
            }

            if (count + offset > Length && count > 0)
            {
                throw new ArgumentException(StringDecoder.DecodeString(312821681));
            }

            // A non-seekable stream can only be read from where it already is. Any other offset
            // throws FrameworkException instead of skipping data.
            if (innerStream.CanSeek)
            {
                Position = offset;
            }
            else if (Position != offset)
            {
                throw new FrameworkException(StringDecoder.DecodeString(312821616));
            }

            array = new byte[count];
            byte[] array3 = new byte[4096];
            // Copies in chunks of at most 4096 bytes; a count of 10000 reads 4096, 4096 and 1808.
            // A read returning fewer bytes than asked is repeated for the rest; one returning no
            // data throws.
            while (count > 0)
            {
                int num3 = (int)Math.Min(array3.Length, count);
                int read = innerStream.Read(array3, 0, num3);
                if (read <= 0)
                {
                    throw new FrameworkException(StringDecoder.DecodeString(312821301) + num3 + StringDecoder.DecodeString(312822240));
                }

                // num2 is the write offset inside the result array and grows by each chunk
                // actually read.
                Array.Copy(array3, 0L, array, num2, read);
                num2 += read;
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

            // The retry restarts the whole range at offset with the original count, so bytes
            // copied before the failure are read again.
            return ReadRange(offset, requestedCount);
        }

        return array;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        ThrowIfDisposed();
        int result = 0;
        try
        {
            int num = innerStream.Read(buffer, offset, count);
            RememberPosition();
            result = num;
        }
        catch (ObjectDisposedException)
        {
            if (!TryReopen())
            {
                throw;
            }

            return Read(buffer, offset, count);
        }

        return result;
    }

    public override int ReadByte()
    {
        ThrowIfDisposed();
        int result = 0;
        try
        {
            int num = innerStream.ReadByte();
            RememberPosition();
            result = num;
        }
        catch (ObjectDisposedException)
        {
            if (!TryReopen())
            {
                throw;
            }

            return ReadByte();
        }

        return result;
    }

    /// <summary>
    /// Returns the inner stream's new position, which RememberPosition has already stored for
    /// reopening.
    /// </summary>
    public override long Seek(long offset, SeekOrigin origin)
    {
        ThrowIfDisposed();
        long result = 0L;
        try
        {
            long num = innerStream.Seek(offset, origin);
            RememberPosition();
            result = num;
        }
        catch (ObjectDisposedException)
        {
            if (!TryReopen())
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
            innerStream.SetLength(value);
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
            innerStream.Write(buffer, offset, count);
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
    /// Hides Stream.CopyTo and copies from the current position, at most Length bytes, stopping
    /// early at end of data. With Length 100 and Position 40, 60 bytes are copied before Read
    /// returns 0.
    /// </summary>
    public new void CopyTo(Stream destination)
    {
        CopyToCore(destination, 4096, Length);
    }

    /// <summary>
    /// The asynchronous Begin/End members forward directly, with no reopen retry, and do not update
    /// lastPosition.
    /// </summary>
    public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
    {
        ThrowIfDisposed();
        return innerStream.BeginRead(buffer, offset, count, callback, state);
    }

    public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
    {
        ThrowIfDisposed();
        return innerStream.BeginWrite(buffer, offset, count, callback, state);
    }

    public override int EndRead(IAsyncResult asyncResult)
    {
        ThrowIfDisposed();
        return innerStream.EndRead(asyncResult);
    }

    public override void EndWrite(IAsyncResult asyncResult)
    {
        ThrowIfDisposed();
        innerStream.EndWrite(asyncResult);
    }

    /// <summary>
    /// SuppressFinalize runs only when Dispose actually marked the wrapper disposed, so a wrapper
    /// with outstanding references stays as it was.
    /// </summary>
    public override void Close()
    {
        Dispose(true);
        if (IsDisposed())
        {
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Always tells ImageStreamCache to release this wrapper. The inner stream is dropped, and
    /// disposed if owned, only while the count is zero or below and the wrapper is not yet marked
    /// disposed.
    /// </summary>
    protected void ReleaseInner()
    {
        object syncRoot = SyncRoot;
        bool flag = false;
        try
        {
            // Enter with the ref flag makes sure Exit in finally runs only when the lock was
            // actually taken.
            Monitor.Enter(syncRoot, ref flag);
            ImageStreamCache.GetInstance().ReleaseImage(this);
            if (innerStream != null && !IsDisposed() && referenceCount <= 0)
            {
                if (ownsStream)
                {
                    innerStream.Dispose();
                }

                innerStream = null;
            }
        }
        finally
        {
            if (flag)
            {
                Monitor.Exit(syncRoot);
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
        // A second Close or Dispose after real disposal does nothing. Before that point each call
        // reaches ImageStreamCache again.
        if (IsDisposed())
        {
            return;
        }

        object syncRoot = SyncRoot;
        bool flag = false;
        try
        {
            // ReleaseInner takes this same lock again. Monitor is reentrant on the same thread, so
            // the nested Enter does not block.
            Monitor.Enter(syncRoot, ref flag);
            try
            {
                if (disposing)
                {
                    ReleaseInner();
                }
                else
                {
                    // The finalizer path skips ReleaseInner, so innerStream is neither disposed
                    // nor cleared here.
                    ImageStreamCache.GetInstance().ReleaseImage(this);
                }
            }
            finally
            {
                // Runs even if the release throws, so the disposed flag always reflects the
                // reference count at this moment.
                SetDisposed(referenceCount <= 0);
            }
        }
        finally
        {
            if (flag)
            {
                Monitor.Exit(syncRoot);
            }
        }
    }

    /// <summary>
    /// Reopens only when the wrapped stream is a FileStream. The same path is opened again with
    /// its original access and shared read access, and the result replaces the inner stream.
    /// TryUnwrap on this always finds this wrapper, so any other inner stream gives false and the
    /// caller rethrows the original ObjectDisposedException.
    /// </summary>
    private bool TryReopen()
    {
        bool flag = false;
        lock (SyncRoot)
        {
            if (!TryUnwrap(this, out var wrapper))
            {
                return false;
            }

            FileStream fileStream = wrapper.GetInnerStream() as FileStream;
            if (fileStream != null)
            {
                // FileMode.Open needs the file to still exist. If File.Open throws, that exception
                // leaves the caller's catch block in place of the original
                // ObjectDisposedException.
                innerStream = File.Open(fileStream.Name, FileMode.Open, fileAccess, FileShare.Read);
                // The position is restored before success is reported, so the caller's retry
                // starts at the last recorded offset.
                innerStream.Position = lastPosition;
                flag = true;
            }

            return flag;
        }
    }

    private void CopyToCore(Stream destination, int bufferSize, long count)
    {
        ThrowIfDisposed();
        try
        {
            if (destination == null)
            {
                throw new ArgumentNullException(StringDecoder.DecodeString(312821991));
            }

            // Copying into the same inner stream, directly or through another wrapper around it,
            // is refused before anything is read.
            if (destination == innerStream || (destination is StreamWrapper wrapper && wrapper.GetInnerStream() == innerStream))
            {
                throw new FrameworkException(StringDecoder.DecodeString(312921966));
            }

            if (bufferSize <= 0)
            {
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312822010), StringDecoder.DecodeString(312821482));
            }

            // The buffer never exceeds the bytes requested. A count of 0 gives an empty buffer,
            // and the loop does not run.
            byte[] buffer = new byte[Math.Min(bufferSize, count)];
            int num;
            while (count > 0 && (num = innerStream.Read(buffer, 0, (int)Math.Min(buffer.Length, count))) > 0)
            {
                // The position is stored before the destination write. An ObjectDisposedException
                // thrown by destination.Write is also caught below and triggers a reopen of this
                // wrapper's inner stream.
                RememberPosition();
                destination.Write(buffer, 0, num);
                count -= num;
            }
        }
        catch (ObjectDisposedException)
        {
            if (!TryReopen())
            {
                throw;
            }

            // count has been reduced in place by each chunk, so the retry copies only the
            // remaining bytes, unlike ReadRange, which starts over.
            CopyToCore(destination, bufferSize, count);
        }
    }

    private void RememberPosition()
    {
        // For non-seekable streams lastPosition stays at its earlier value.
        if (innerStream.CanSeek)
        {
            lastPosition = innerStream.Position;
        }
    }

    /// <summary>
    /// Identifies a stream for comparison and hashing. Two FileStreams opened separately on the
    /// same path are equal because their Name values match. If either side has no path, the stream
    /// objects' Equals decides.
    /// </summary>
    internal sealed class StreamIdentity : EqualityComparer<StreamIdentity>, IEquatable<StreamIdentity>
    {
        private readonly Stream stream;

        private readonly string filePath;

        public StreamIdentity(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(StringDecoder.DecodeString(312822057));
            }

            this.stream = stream;
            FileStream fileStream = stream as FileStream;
            if (fileStream != null)
            {
                filePath = fileStream.Name;
            }
        }

        public string GetFilePath()
        {
            return filePath;
        }

        public Stream GetStream()
        {
            return stream;
        }

        public static bool operator ==(StreamIdentity left, StreamIdentity right)
        {
            if ((object)left == null || (object)right == null)
            {
                // object.Equals makes two nulls equal and a null and a non-null unequal, without
                // calling Equals on a null instance.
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

            // A path is used only when both sides have one. An identity for a MemoryStream
            // compared with one for a FileStream falls through to stream.Equals.
            if (!string.IsNullOrEmpty(x.filePath) && !string.IsNullOrEmpty(y.filePath))
            {
                return x.filePath == y.filePath;
            }

            return x.stream.Equals(y.stream);
        }

        public bool Equals(StreamIdentity other)
        {
            if (other == null)
            {
                return false;
            }

            if (!string.IsNullOrEmpty(filePath) && !string.IsNullOrEmpty(other.filePath))
            {
                return filePath == other.filePath;
            }

            return stream.Equals(other.stream);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            StreamIdentity identity = obj as StreamIdentity;
            if (identity == null)
            {
                return false;
            }

            return Equals(identity);
        }

        public override int GetHashCode(StreamIdentity obj)
        {
            // Hashes the path when one exists, matching Equals, so identities that are equal by
            // path land in the same bucket.
            if (!string.IsNullOrEmpty(obj.filePath))
            {
                return obj.filePath.GetHashCode();
            }

            return obj.stream.GetHashCode();
        }

        public override int GetHashCode()
        {
            if (!string.IsNullOrEmpty(filePath))
            {
                return filePath.GetHashCode();
            }

            return stream.GetHashCode();
        }
    }
}
internal sealed class RasterTransform : ImageDataSource2
{
    /// <summary>
    /// Only the rectangle's width and height matter. The first of two newly created sources whose
    /// size fits inside them is returned, and null when neither fits.
    /// </summary>
    public override ImageDataSource2 ClipTo(Rectangle rectangle)
    {
        int width = rectangle.Width;
        int height = rectangle.Height;
        RawPixelSource source = new ExportSettings3();
        if (width >= source.GetWidth() && height >= source.GetHeight())
        {
            return source;
        }

        source = new HeaderSettings();
        if (width >= source.GetWidth() && height >= source.GetHeight())
        {
            return source;
        }

        return null;
    }

    public override void LoadRawPixels(Rectangle rectangle, byte[] buffer, Rectangle bufferRectangle, RawDataSettings settings, object state, ConversionFlags flags)
    {
        // A new ExportSettings3 is created for each call, so no pixel state carries over between
        // calls.
        ExportSettings3 obj = new ExportSettings3();
        Rectangle sourceRectangle = rectangle;
        byte[] data = buffer;
        Rectangle targetRectangle = bufferRectangle;
        obj.LoadRawPixels(sourceRectangle, data, targetRectangle, settings, state, flags);
    }

    public override int[] ReadArgb32Pixels(Rectangle rectangle, SelneNo.IColorPalette palette)
    {
        ExportSettings3 obj = new ExportSettings3();
        Rectangle sourceRectangle = rectangle;
        SelneNo.IColorPalette sourcePalette = palette;
        return obj.ReadArgb32Pixels(sourceRectangle, sourcePalette);
    }
}
internal sealed partial class TextEmphasisSettings : StyleSourceBase
{
    internal static TextEmphasisSettings Create(StyleSource source)
    {
        StyleSource styleSource = source;
        return new TextEmphasisSettings(styleSource);
    }

    public System.Drawing.Color GetEmphasisColor()
    {
        return GetColor(CssProperty.TextEmphasisColor);
    }

    public HandlePair GetEmphasisPosition()
    {
        // Wraps the raw CSS value of text-emphasis-position. GetEmphasisStyle does the same for
        // text-emphasis-style.
        return HandlePair.Create(GetValue(CssProperty.TextEmphasisPosition));
    }

    public ResourceReference GetEmphasisStyle()
    {
        return ResourceReference.Create(GetValue(CssProperty.TextEmphasisStyle));
    }
}
internal class XObjectKindProvider : EncodedStreamWriter
{
    [SpecialName]
    internal override ResourceKind GetKind()
    {
        // Fixes the resource kind of this writer to XObject regardless of its contents.
        return ResourceKind.XObject;
    }
}
internal sealed class PolyPolygonHandler : WmfRecordHandler
{
    public override void Process(WmfObject record, bool updatePosition, IPositionable target)
    {
        WmfPolyPolygon wmfPolyPolygon = record as WmfPolyPolygon;
        if (wmfPolyPolygon == null)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + record.GetType().Name);
        }

        // In position mode nothing is drawn; SetPosition is called for every point of every
        // polygon in order, so the target ends at the last point of the last polygon.
        if (updatePosition)
        {
            for (int i = 0; i < wmfPolyPolygon.APoints.Length; i++)
            {
                for (int j = 0; j < wmfPolyPolygon.APoints[i].Length; j++)
                {
                    target.SetPosition(wmfPolyPolygon.APoints[i][j]);
                }
            }
        }
        else
        {
            // All polygons are added together as a single figure, keeping them as one group
            // instead of separate paths.
            target.GetPathCollector().AddFigure(new PointGroupHolder(GeometryConverter.ToPointFJaggedArray(wmfPolyPolygon.APoints)));
        }
    }
}
internal sealed class EscapeRecordValidator : WmfRecordHandler
{
    /// <summary>
    /// Only checks the record type. A matching escape record changes neither the drawing nor the
    /// current position.
    /// </summary>
    public override void Process(WmfObject record, bool updatePosition, IPositionable target)
    {
        if (!(record is WmfEscape))
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + record.GetType().Name);
        }
    }
}
internal sealed class SaveRecordHandler : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
    {
        // Replaces the caller's record with an EmfPlusSave built from it and fills StackIndex from
        // the next four bytes. BinaryReader reads them little-endian.
        record = new EmfPlusSave(record)
        {
            StackIndex = reader.ReadInt32()
        };
        return true;
    }

    public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfPlusSave emfPlusSave = record as EmfPlusSave;
        // Writes StackIndex as four bytes, the same layout ReadRecord consumes.
        writer.Write(emfPlusSave.StackIndex);
    }
}
internal sealed class PaletteRecordHandler2 : JpegStageBase
{
    [SpecialName]
    public override uint GetStateValue()
    {
        // 11 matches the bytes written ahead of the payload if the two 32-bit writes take four
        // bytes each: the length, the fixed tag, then three single bytes. Method 1 gives 15.
        // Method 2 with a 3144-byte profile gives 3155. Other methods give 0.
        uint num = 11u;
        switch (decoderOptions.GetMethod())
        {
            case 1u:
                num += 4;
                break;
            case 2u:
                num += decoderOptions.GetIccProfile().Length;
                break;
            default:
                return 0u;
        }

        return num;
    }

    public override void ProcessBlock(StreamDataWriter writer)
    {
        // Any method other than 1 or 2 writes nothing, consistent with GetStateValue returning 0.
        if (decoderOptions.GetMethod() != 1 && decoderOptions.GetMethod() != 2)
        {
            return;
        }

        // The block begins with its own total length from GetStateValue, then the fixed tag and
        // the method, precedence and approximation bytes.
        writer.Write(GetStateValue());
        writer.Write(1668246642);
        writer.Write((byte)decoderOptions.GetMethod());
        writer.Write((byte)decoderOptions.GetPrecedence());
        writer.Write((byte)decoderOptions.GetApproximation());
        if (decoderOptions.GetMethod() == 1)
        {
            writer.Write(decoderOptions.GetEnumeratedColorSpace());
        }
        else
        {
            if (decoderOptions.GetMethod() != 2)
            {
                return;
            }

            // Profile bytes are written one at a time, bounded by the profile's Length and not by
            // the Data array's size.
            for (int i = 0; i < decoderOptions.GetIccProfile().Length; i++)
            {
                writer.Write(decoderOptions.GetIccProfile().Data[i]);
            }
        }
    }
}
