/// <summary>
/// Allocates plain managed arrays; GetCount reports exactly the requested capacity.
/// </summary>
internal sealed class GenericFactory : IBufferFactory
{
    public GenericFactory() : base()
    {
    }

    public long GetCount<T>(long bufferCapacity)
    {
        return bufferCapacity;
    }

    public T[] Allocate<T>(long bufferCapacity)
    {
        var buf = new T[bufferCapacity];
        return buf;
    }
}
