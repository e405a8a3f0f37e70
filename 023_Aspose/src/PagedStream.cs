/*
 * Abstract base for a stream of T values held as an array of fixed-length page entries. The
 * backing cache is created lazily by EnsureAllocated, and ReplacePages resizes it once it exists.
 * Subclasses supply ApplyPage, Trim and Truncate, and EnsurePage calls ApplyPage only for an entry
 * whose c() is true and d() is null. The stream length is the options' size limit, and Dispose
 * releases the cache file created alongside the cache.
 */
using System.Threading;

internal abstract class PagedStream<T> : System.IDisposable
{
    protected readonly CacheOptions backingStream;
    private readonly int pageLength;
    private readonly object syncRoot;
    private CacheFileBase cacheFile;
    private bool allocated;
    private T fillValue;
    private bool dirty;
    private CacheEntry2<T>[] pages;
    private PageCache<T> cache;
    /// <summary>
    /// Byte total that SetLength compares against the requested length and that ReplacePages
    /// reduces when pages are dropped; it starts at 0.
    /// </summary>
    private long totalBytes;

    public abstract void ApplyPage(CacheEntry2<T> page, int index);

    public abstract void Trim();

    protected abstract void Truncate(long length);

    protected PagedStream(CacheOptions options, CacheEntry2<T>[] pages, int pageLength) {
        if (pages == null) {
            throw new System.ArgumentNullException(ResourceCache.Lookup(596806913), ResourceCache.Lookup(596807028));
        }

        this.backingStream = options;
        this.SetPages(pages);
        this.pageLength = pageLength;
        this.syncRoot = new object();
        this.allocated = false;
        this.SetTotalBytes(0L);
    }

    public T GetFillValue()
    {
        return this.fillValue;
    }

    public void SetFillValue(T value) {
        this.fillValue = value;
    }

    public long GetStreamLength() {
        return this.backingStream.GetSizeLimit();
    }

    /// <summary>
    /// Truncate runs only for a positive length below both the current limit and totalBytes. With a
    /// limit of 1000 and a total of 600, length 400 truncates, length 700 only lowers the limit,
    /// and length 0 skips Truncate entirely.
    /// </summary>
    public void SetLength(long length) {
        if (length == this.GetStreamLength()) {
            return;
        }

        if (length > 0L && length < this.GetStreamLength() && length < this.GetTotalBytes()) {
            this.Truncate(length);
        }

        this.backingStream.SetSizeLimit(length);
    }

    public bool IsDirty() {
        return this.dirty;
    }

    public void SetDirty(bool value) {
        this.dirty = value;
    }

    protected int GetPageByteSize() {
        return this.pageLength * ElementInfo<T>.d;
    }

    protected CacheEntry2<T>[] GetPages() {
        return this.pages;
    }

    private void SetPages(CacheEntry2<T>[] value) {
        this.pages = value;
    }

    protected PageCache<T> GetCache() {
        return this.cache;
    }

    private void SetCache(PageCache<T> value) {
        this.cache = value;
    }

    protected long GetTotalBytes() {
        return this.totalBytes;
    }

    protected void SetTotalBytes(long value) {
        this.totalBytes = value;
    }

    public CacheEntry2<T> this[int index]
    {
        get { return this.GetPages()[index]; }
    }

    public void EnsurePage(CacheEntry2<T> page, int index) {
        if (!page.c()) {
            return;
        }

        if (page.d() != null) {
            return;
        }

        this.ApplyPage(page, index);
    }

    public T[] CreateFilledArray() {
        var result = new T[this.pageLength];
        // When the fill value equals DefaultValues.d<T>(), the loop is skipped and the array keeps
        // the values that new gives it.
        if (!System.Object.Equals(this.GetFillValue(), DefaultValues.d<T>())) {
            for (int i = 0; i < result.Length; i++) {
                result[i] = this.GetFillValue();
            }
        }

        return result;
    }

    public virtual void ReplacePages(CacheEntry2<T>[] newPages) {
        if (newPages == null) {
            throw new System.ArgumentException(ResourceCache.Lookup(596807017), ResourceCache.Lookup(596807028));
        }

        // Only a shrink adjusts the total. Each dropped entry whose d() is non-null subtracts the
        // page byte size, plus n() when c() is true.
        if (this.GetPages().Length > newPages.Length) {
            long removedBytes = 0L;
            for (int i = newPages.Length; i < this.GetPages().Length; i++) {
                CacheEntry2<T> page = this.GetPages()[i];

                if (page.d() != null) {
                    if (page.c()) {
                        removedBytes += this.GetPageByteSize() + page.n();
                    } else {
                        removedBytes += this.GetPageByteSize();
                    }
                }
            }

            this.SetTotalBytes(this.GetTotalBytes() - removedBytes);
        }

        this.SetPages(newPages);
        if (this.GetCache() != null) {
            // The long cast comes before the multiply, so 4096 bytes times 600000 pages is
            // computed in 64 bits instead of overflowing int.
            this.GetCache().YviFc((long)this.GetPageByteSize() * newPages.Length);
        }
    }

    public void Dispose() {
        // Exchange hands the file to one caller only, so a second or concurrent Dispose finds null
        // and does nothing.
        CacheFileBase file = Interlocked.Exchange(ref this.cacheFile, null);
        if (file != null) {
            file.Dispose();
            this.cacheFile = null;
        }
    }

    protected void EnsureAllocated() {
        // The flag is read without the lock as a fast path. Inside the lock, the null check on the
        // cache keeps two racing callers from both creating it.
        if (this.allocated) {
            return;
        }

        lock (this.syncRoot) {
            if (this.GetCache() != null) {
                return;
            }

            this.SetCache(CacheFactory2.d<T>(this.backingStream, this.GetPageByteSize(), this.GetPages().Length, ref this.cacheFile));
            this.allocated = true;
        }
    }
}
