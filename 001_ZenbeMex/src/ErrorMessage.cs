/// <summary>
/// Passes the given message unchanged to the vfl base constructor.
/// </summary>
internal sealed class ErrorMessage : vfl
{
    internal ErrorMessage(string message)
        : base(message)
    {
    }
}
