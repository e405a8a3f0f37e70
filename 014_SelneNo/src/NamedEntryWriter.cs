/// <summary>
/// Jump action that writes a fixed token and then a block. The block holds two fixed key/value
/// entries and a string entry carrying the name given at construction.
/// </summary>
internal sealed class NamedEntryWriter : JumpAction
{
    private readonly string name;

    public NamedEntryWriter(string name)
    {
        this.name = name;
    }

    public override void Apply(PostScriptWriter writer)
    {
        writer.Write(StringTable.GetString(1522540925));
        writer.WriteBeginBlock();
        writer.WriteEntry(StringTable.GetString(1522540900), StringTable.GetString(1522540904));
        writer.WriteEntry(StringTable.GetString(1522540894), StringTable.GetString(1522540865));
        writer.WriteStringValue(StringTable.GetString(1522540865), name, true);
        writer.WriteEndBlock();
    }
}
