/// <summary>
/// An ImageException subclass that adds no members and passes its message unchanged to the base
/// constructor.
/// </summary>
internal sealed class NamedItem3 : ImageException
{
    public NamedItem3(string message) : base(message) { }
}
