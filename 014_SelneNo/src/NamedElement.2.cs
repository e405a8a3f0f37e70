/// <summary>
/// Represents a codec exception with a message.
/// </summary>
internal sealed class NamedElement : CodecException2
{
    /// <summary>
    ///  Initializes a new instance of the <see cref="NamedElement"/> class.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public NamedElement(string message)
            : base(message)
    {

    }
}
