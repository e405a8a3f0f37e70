/// <summary>
/// Trace accepts a message and discards it; nothing is recorded.
/// </summary>
internal sealed class NoOpLogger
{
    public NoOpLogger()
    {
    }

    internal static void Trace(string message)
    {
    }
}
