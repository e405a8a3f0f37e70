/// <summary>
/// Field-only record of two strings, a long Timeout and an int Port, with no logic.
/// </summary>
internal sealed class ConnectionInfo
{
    internal string Host;

    internal string Database;

    internal long Timeout;

    internal int Port;
}
