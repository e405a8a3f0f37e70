/// <summary>
/// Event data that carries one JsonPositionException, checked for null at construction, plus
/// shortcuts to its path and its message.
/// </summary>
internal sealed class ExceptionEventArgs : System.EventArgs
{
    private readonly JsonPositionException exception;
    internal ExceptionEventArgs(JsonPositionException exception)
    {
        ArgumentGuard.RequireNotNull(exception, StringTable.GetString(1522925946));
        this.exception = exception;
    }

    public JsonPositionException GetException()
    {
        return exception;
    }

    /// <summary>
    /// Despite its name, this returns the exception's path, not a type name.
    /// </summary>
    public string GetExceptionTypeName()
    {
        return exception.GetPath();
    }

    public string GetMessage()
    {
        return exception.Message;
    }
}
