/// <summary>
/// Exception type with the standard empty, message, and message-with-inner-exception constructors.
/// </summary>
internal class ProcessingException : System.Exception
{
    public ProcessingException()
    {
    }
    public ProcessingException(string message) : base(message)
    {
    }
    public ProcessingException(string message, System.Exception innerException) : base(message, innerException)
    {
    }
}
