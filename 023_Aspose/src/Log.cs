/// <summary>
/// Logging sink whose Debug and Verbose methods discard every message.
/// </summary>
internal static class Log
{
    public static void Debug(string message) { }
    public static void Verbose(string message) { }
}
