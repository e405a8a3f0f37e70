/// <summary>
/// Adds to CoderBase a protected state field of type T.
/// </summary>
internal abstract class TypedCoder<T> : CoderBase
{
    public TypedCoder(IntRect bounds, ChannelMode mode, TileCursor cursor) : base(bounds, mode, cursor) { }
    protected T state;
}
