/// <summary>
/// Writes a ScanSource under an identifier that can be either an integer code or a string name.
/// </summary>
internal interface IEventWriter
{
    void Write(int code, ScanSource source);
    void Write(string name, ScanSource source);
}
