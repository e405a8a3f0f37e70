internal sealed class NullHandler
{
    public NullHandler()
    {
    }
}
