/// <summary>
/// Each call creates a new instance: a TreeTextWriter as reader, an OrderClause as handler and a
/// TextFormatter as writer.
/// </summary>
internal sealed class ProviderFactory : ReadOnlyHandler
{
    public override ExtractorBase CreateReader()
    {
        return new TreeTextWriter();
    }

    public override ChildBase CreateHandler()
    {
        return new OrderClause();
    }

    public override TextFormatterBase CreateWriter()
    {
        return new TextFormatter();
    }
}
