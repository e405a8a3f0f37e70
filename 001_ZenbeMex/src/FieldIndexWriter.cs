/// <summary>
/// Element that writes a settable integer index as a 32-bit value; the index stays 0 until
/// SetCurrentIndex is called.
/// </summary>
internal sealed class FieldIndexWriter : ElementBase3
{
    internal FieldIndexWriter(ExportContext6 context)
        : base(context)
    {
    }

    internal void SetCurrentIndex(int index)
    {
        mCurrentIndex = index;
    }

    internal int GetCurrentIndex()
    {
        return mCurrentIndex;
    }

    protected override void WriteIndex(ElementWriter2 writer)
    {
        writer.WriteInt32(GetCurrentIndex());
    }

    private int mCurrentIndex;
}
