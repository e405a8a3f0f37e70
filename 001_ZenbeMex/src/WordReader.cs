/// <summary>
/// Reads one unsigned 16-bit value from the base reader each time ReadValue runs, and keeps it for
/// GetWord.
/// </summary>
internal sealed class WordReader : ComponentBase2
{
    private ushort word;

    public WordReader()
    {
    }

    protected override void ReadValue()
    {
        SetWord(GetReader().ReadUInt16());
    }

    public ushort GetWord() => word;

    private void SetWord(ushort value)
    {
        word = value;
    }
}
