/// <summary>
/// Sealed subclass that only passes its Record2 argument to the WrapperBase constructor.
/// </summary>
internal sealed class ByteSourceWrapper : WrapperBase
{
    internal ByteSourceWrapper(Record2 index) : base(index)
    {
    }
}
