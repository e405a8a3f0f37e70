/*
 * Stream-backed value that builds its result once through CreateValue on the first GetValue and
 * returns the cached result after that.
 */
using System.IO;

[Configuration((FormatKind)1)]
internal abstract class LazyValue<T0> : EmbeddedTextStore
{
    private bool hasValue;

    private T0 value;

    protected abstract T0 CreateValue();

    public LazyValue(Stream stream, long offset, long length)
        : base(stream, offset, length)
    {
    }

    public LazyValue(Stream stream, int length)
        : base(stream, length)
    {
    }

    [DefaultConstructor]
    protected LazyValue() : base()
    {
    }

    public T0 GetValue()
    {
        T0 result = this.value;
        // A flag is used instead of a null test, so null or default results are cached too. If
        // CreateValue throws, the flag stays false and the next call retries.
        if (this.hasValue)
        {
            return result;
        }

        result = this.CreateValue();
        this.hasValue = true;
        T0 stored;
        this.value = stored = result;
        return stored;
    }
}
