internal sealed class SourceWrapper
{
    cdi source;
    public SourceWrapper(cdi source)
    {
        // Keeps the reference as given; null is not rejected here.
        this.source = source;
    }
}
