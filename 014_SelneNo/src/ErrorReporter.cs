/// <summary>
/// WriteMessage takes a message and returns without using it.
/// </summary>
internal sealed class ErrorReporter
{
    internal static void WriteMessage(string message)
    {
    }
}
