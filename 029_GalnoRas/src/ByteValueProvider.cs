/// <summary>
/// Base type for providers of a single byte value.
/// </summary>
internal abstract class ByteValueProvider
{
    protected ByteValueProvider()
    {
    }

    public abstract byte GetValue();
}
