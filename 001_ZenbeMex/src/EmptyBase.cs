/// <summary>
/// Stateless abstract base. Only derived types can construct it.
/// </summary>
internal abstract class EmptyBase
{
    protected EmptyBase()
    {
    }
}
