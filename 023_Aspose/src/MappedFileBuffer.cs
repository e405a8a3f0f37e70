/*
 * Keeps a file-backed memory mapping for a cache file and copies byte ranges between two such
 * buffers. The mapping is created lazily by ReleaseAccessor, with the capacity returned by the
 * base class's IsDisposed(), before an accessor is built or a copy is written. SetMaxBytes
 * rebuilds an existing mapping so it matches the new size, and ReleaseManaged disposes it and
 * clears the field.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;

internal sealed class MappedFileBuffer : CacheFileBase
{
    /// <summary>
    /// Null until ReleaseAccessor creates it, and reset to null by ReleaseManaged.
    /// </summary>
    private MemoryMappedFile mappedFile;

    public MappedFileBuffer(string d, long v) : base(d, v)
    {
    }

    /// <summary>
    /// Hides the base IsDisposed(), which returns the long size used for bounds checks and mapping
    /// capacity; callers cast to CacheFileBase to reach that size.
    /// </summary>
    public new MemoryMappedFile IsDisposed()
    {
        return this.mappedFile;
    }

    private void SetMappedFile(MemoryMappedFile file)
    {
        this.mappedFile = file;
    }

    public static void CopyRange(MappedFileBuffer source, long sourceOffset, MappedFileBuffer destination, long destinationOffset, long count)
    {
        if (count < 0L)
        {
            throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596806871), ResourceCache.Lookup(596806874));
        }

        if (source == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596806714), ResourceCache.Lookup(596806689));
        }

        if (destination == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596806659), ResourceCache.Lookup(596806774));
        }

        // Each offset must lie strictly below its buffer's size, so an offset equal to the size is
        // rejected even when count is zero.
        if (sourceOffset < 0L || sourceOffset >= ((CacheFileBase)source).IsDisposed())
        {
            throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596806741), ResourceCache.Lookup(596806744));
        }

        if (destinationOffset < 0L || destinationOffset >= ((CacheFileBase)destination).IsDisposed())
        {
            throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596807560), ResourceCache.Lookup(596807679));
        }

        if (sourceOffset + count > ((CacheFileBase)source).IsDisposed())
        {
            throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596807445), ResourceCache.Lookup(596807448));
        }

        if (destinationOffset + count > ((CacheFileBase)destination).IsDisposed())
        {
            throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596807351), ResourceCache.Lookup(596807354));
        }

        if (count == 0L)
        {
            return;
        }

        // A source with no mapping yet copies nothing and raises no error.
        if (source.IsDisposed() == null)
        {
            return;
        }

        // The destination mapping is created on demand so the write views below have a file to
        // open.
        if (destination.IsDisposed() == null)
        {
            destination.ReleaseAccessor();
        }

        while (count > 0L)
        {
            // Copies in chunks of at most 65536 bytes: a count of 150000 gives passes of 65536,
            // 65536 and 18928.
            long chunk = Math.Min(count, 65536L);
            using (MemoryMappedViewStream readStream = source.IsDisposed().CreateViewStream(sourceOffset, chunk, MemoryMappedFileAccess.Read))
            {
                using (MemoryMappedViewStream writeStream = destination.IsDisposed().CreateViewStream(destinationOffset, chunk, MemoryMappedFileAccess.Write))
                {
                    readStream.CopyTo(writeStream, (int)chunk);
                }
            }

            // Stepping a full 65536 on the last pass is harmless, because count then drops to zero
            // or below and the loop ends.
            sourceOffset += 65536L;
            destinationOffset += 65536L;
            count -= 65536L;
        }
    }

    public override PageCache<T> CreateAccessorForValueTypes<T>(int size)
    {
        // The accessor is built around this buffer, so the mapping is created first if it is
        // missing.
        if (this.IsDisposed() == null)
        {
            this.ReleaseAccessor();
        }

        return new DirectValueAccessor<T>(this, size);
    }

    public override PageCache<T> CreateTypedAccessor<T>(AccessMode mode, long length)
    {
        if (this.IsDisposed() == null)
        {
            this.ReleaseAccessor();
        }

        return new IndexedStore<T>(this, mode, length);
    }

    public override void SetMaxBytes(long maxBytes)
    {
        base.SetMaxBytes(maxBytes);
        // Only an existing mapping is rebuilt; the new one is opened with the size set by
        // base.SetMaxBytes.
        if (this.IsDisposed() == null)
        {
            return;
        }

        this.IsDisposed().Dispose();
        this.ReleaseAccessor();
    }

    protected override void ReleaseManaged()
    {
        if (this.IsDisposed() != null)
        {
            this.IsDisposed().Dispose();
            this.SetMappedFile(null);
        }

        base.ReleaseManaged();
    }

    protected override void ReleaseAccessor()
    {
        // Backslashes in CachePath become forward slashes, and the file is opened or created with
        // read-write access.
        this.SetMappedFile(MemoryMappedFile.CreateFromFile(this.CachePath.Replace('\\', '/'), FileMode.OpenOrCreate,
            null, base.IsDisposed(), MemoryMappedFileAccess.ReadWrite));
    }
}
