/// <summary>
/// Holds no state; its only constructor takes no arguments and does nothing.
/// </summary>
internal sealed class DefaultRecord
{
    public DefaultRecord()
    {
        ;
    }
}
