/// <summary>
/// Log sink with level-and-code, level-only and argument-free Write overloads.
/// </summary>
internal interface ILogWriter
{
    void Write(int level, int code, string message);

    void Write(int level, string message);

    void Write();
}
