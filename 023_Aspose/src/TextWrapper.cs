/// <summary>
/// An ImageException subtype that only forwards its message to the base constructor.
/// </summary>
internal sealed class TextWrapper : ImageException
{
    public TextWrapper(string message) : base(message)
    {
    }
}
