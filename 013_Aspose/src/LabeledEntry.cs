/// <summary>
/// A pk holding a position and length, labelled by one fixed string-table entry.
/// </summary>
internal sealed class LabeledEntry : pk
{
    internal LabeledEntry(long position, int length) : base(position, length)
    {
    }

    internal override string Label
    {
        get
        {
            return StringTable.d(2013335285);
        }
    }
}
