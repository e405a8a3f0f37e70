/// <summary>
/// Exception derived from ParseException3, created with or without a message.
/// </summary>
internal sealed class MessageException : ParseException3
{
    public MessageException()
    {
    }

    public MessageException(string message) : base(message)
    {
    }
}
