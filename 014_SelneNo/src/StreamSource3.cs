/// <summary>
/// An abstract source that opens a stream and yields a value. It reports caching as allowed by
/// default and stores a settable length.
/// </summary>
internal abstract class StreamSource3
{
    private long length;

    public abstract System.IO.Stream OpenStream();

    public abstract object GetValue();

    public virtual bool CanCache() => true;

    public long GetLength() => this.length;

    public void SetLength(long value) => this.length = value;
}
