/// <summary>
/// Writes entries read through IEntryReader and has a Flush member.
/// </summary>
internal interface IEntryWriter
{
    void WriteEntry(IEntryReader entry);

    void Flush();
}
