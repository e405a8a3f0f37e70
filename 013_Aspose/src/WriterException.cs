/// <summary>
/// Exception with only default and message constructors, adding no state.
/// </summary>
internal sealed class WriterException : System.Exception
{
    public WriterException()
    {
    }
    public WriterException(string message)
        : base(message)
    {
    }
}
