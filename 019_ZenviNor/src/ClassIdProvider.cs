/// <summary>
/// Registers one fixed entry kind, whose entries are created as new FormatCodeProvider objects.
/// </summary>
[StringValue]
internal sealed class ClassIdProvider:EntryReaderBase2
{
internal override int GetEntryKind()
=>1399802980;
internal override StyledEntity CreateEntry()
=>new FormatCodeProvider();
}
