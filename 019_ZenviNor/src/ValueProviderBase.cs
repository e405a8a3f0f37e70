/// <summary>
/// Constructor wraps the given accessor in a new Dispatcher held in dispatcher.
/// </summary>
internal abstract class ValueProviderBase<T> : SegmentAccessor<T>
{
    protected ValueProviderBase(MappedFileAccessor accessor)
    {
        this.dispatcher = new Dispatcher<MappedFileAccessor>(accessor);
    }
}
