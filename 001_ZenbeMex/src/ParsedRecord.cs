/// <summary>
/// Reads one unsigned 16-bit value from the record's reader and keeps it as its ItemKind3 kind.
/// </summary>
internal sealed class ParsedRecord : ComponentBase2
{
    private ItemKind3 kind;

    public ParsedRecord()
    {
    }

    protected override void ParseRecord()
    {
        SetKind((ItemKind3)GetReader().ReadUInt16());
    }

    public ItemKind3 Kind()
    {
        return kind;
    }

    private void SetKind(ItemKind3 value)
    {
        kind = value;
    }
}
