/// <summary>
/// How severe a logged message is, from the most detailed to the most serious.
/// </summary>
internal enum LogLevel
{
    Debug,
    Info,
    Warning,
    Error
}
