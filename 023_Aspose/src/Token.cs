/// <summary>
/// Empty sealed class holding no state; only a parameterless constructor.
/// </summary>
internal sealed class Token
{
    public Token()
    {
    }
}
