/// <summary>
/// Resolver that ignores its source and always returns an empty string.
/// </summary>
internal sealed class EmptyNameResolver : TextOutputBase
{
    public EmptyNameResolver()
    {
    }

    public string ResolveName(ExceptionWrappingBase source)
    {
        return string.Empty;
    }
}
