/// <summary>
/// Represents a processing error.
/// </summary>
internal sealed class StringFlagException : ProcessingException
{
    /// <summary>
    ///  Initializes a new instance of the <see cref="StringFlagException" /> class.
    /// </summary>
    public StringFlagException()
    {
    }

    /// <summary>
    ///  Initializes a new instance of the <see cref="StringFlagException" /> class with a specified error message.
    /// </summary>
    /// <param name="message">A message that describes the error.</param>
    public StringFlagException(string message)
        : base(message)
    {
    }
}
