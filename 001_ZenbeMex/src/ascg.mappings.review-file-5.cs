/// <summary>
/// Holds the CommandCode given at construction and returns it from GetSource.
/// </summary>
internal sealed class SourceWrapper2 : AbstractBase
{
    private readonly CommandCode source;

    public SourceWrapper2(CommandCode d)
    {
        source = d;
    }

    public CommandCode GetSource()
    {
        return source;
    }
}
