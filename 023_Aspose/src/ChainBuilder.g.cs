internal sealed class ChainBuilder
{
    public ChainBuilder()
    {
    }

    public ChainBuilder Configure(oc options)
    {
        NotSupportedHelper.Throw();
        return this;
    }
}
