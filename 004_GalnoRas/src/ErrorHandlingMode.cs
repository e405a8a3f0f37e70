/// <summary>
/// Error responses: raise an event, skip to the next line, or throw.
/// </summary>
internal enum ErrorHandlingMode
{
    RaiseEvent,
    AdvanceToNextLine,
    ThrowException
}
