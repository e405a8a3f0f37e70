/// <summary>
/// An exception that carries a message and, optionally, the error that caused it.
/// </summary>
internal sealed class LoaderException : System.Exception
{
    public LoaderException(string message) : base(message)
    {
    }

    public LoaderException(string message, System.Exception innerException) : base(message, innerException)
    {
    }
}
