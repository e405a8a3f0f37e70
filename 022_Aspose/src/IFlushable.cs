/// <summary>
/// Contract with one parameterless Flush method and no other members.
/// </summary>
internal interface IFlushable
{
    void Flush();
}
