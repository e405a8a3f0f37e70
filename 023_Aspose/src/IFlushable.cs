/// <summary>
/// Extends IByteWriter with Flush, plus an overload that takes an int count.
/// </summary>
internal interface IFlushable : IByteWriter
{
    void Flush();
    void Flush(int count);
}
