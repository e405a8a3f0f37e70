/// <summary>
/// Passes the new-document flag to its base and keeps the given ContextOptions for GetOptions to
/// return.
/// </summary>
internal abstract class OptionsBase3 : AsymmetricKey
{
    internal OptionsBase3(bool isNewDoc, ContextOptions part) : base(isNewDoc)
    {
        options = part;
    }

    public ContextOptions GetOptions()
    {
        return options;
    }

    private readonly ContextOptions options;
}
