/// <summary>
/// Exception type that only passes its message on to CodecException2.
/// </summary>
internal sealed class TextStyle2 : CodecException2
{
    public TextStyle2(string message) : base(message)
    {
    }
}
