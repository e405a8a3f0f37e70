/// <summary>
/// Exposes a single Close method for implementers to end their work.
/// </summary>
internal interface IFlushable
{
    void Close();

}
