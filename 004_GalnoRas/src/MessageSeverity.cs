/// <summary>
/// Message severity; Error is zero, so it is the default value.
/// </summary>
internal enum MessageSeverity
{
    Error,
    Warning
}
