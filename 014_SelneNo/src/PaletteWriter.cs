/// <summary>
/// Replaces a matched entry with its index in a code point set.
/// </summary>
internal sealed class PaletteWriter : GlyphStep
{
    private CodePointSet codePoints;
    private RecordBase2 record;

    internal PaletteWriter(CodePointSet codePoints, RecordBase2 record)
    {
        this.codePoints = codePoints;
        this.record = record;
    }

    public bool TryWritePaletteIndex(ScanSource source, ref int position)
    {
        // Looks up the current item's entry in the code-point set's owner. A miss returns false
        // and leaves position unchanged.
        int index = codePoints.GetOwner().IndexOf(source.GetItem(position).GetEntry());
        if (index == -1)
        {
            return false;
        }

        return WriteIndex(source, ref position, index);
    }

    private bool WriteIndex(ScanSource source, ref int position, int index)
    {
        // An owner index past the set's last element throws instead of reading out of range.
        if (index > codePoints.GetCount() - 1)
        {
            throw new PipelineException(string.Format(StringTable.GetString(1522870604), codePoints.Kind()));
        }

        // The replacement entry has fresh counters and zero flags, so the old entry's metadata is
        // dropped. For example, index 2 writes the set's third value and moves position from 7 to
        // 8.
        source.GetItems()[position] = new IndexedEntry3(new UIntValue(codePoints.ToArray()[index]));
        position = position + 1;
        return true;
    }
}
