/// <summary>
/// IEntryStore subclass with only a constructor that copies from a source entry.
/// </summary>
internal sealed class WrappedRecord2 : IEntryStore
{
    internal WrappedRecord2(IEntryStore source)
        : base(source)
    {
    }
}
