/// <summary>
/// Single Flush call; what flushing does is left to the implementer.
/// </summary>
internal interface IFlushable3
{
    void Flush();
}
