/// <summary>
/// An exception type that only passes its message on to System.Exception.
/// </summary>
internal sealed class ValidationException2 : System.Exception
{
    public ValidationException2(string message) : base(message)
    {
    }
}
