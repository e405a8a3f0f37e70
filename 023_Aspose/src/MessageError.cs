/// <summary>
/// Wraps a message string in a StringValue2 subtype and adds no behaviour.
/// </summary>
internal sealed class MessageError : StringValue2
{
    public MessageError(string message)
      : base(message)
    {
    }
}
