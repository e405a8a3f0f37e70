/// <summary>
/// Carries only an optional message, and no constructor takes an inner exception.
/// </summary>
internal sealed class RenderException : System.Exception
{
    public RenderException()
    {
    }

    public RenderException(string message)
        : base(message)
    {
    }
}
