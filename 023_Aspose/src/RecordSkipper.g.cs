internal sealed class RecordSkipper : BinarySerializer
{
    public RecordSkipper()
    { }

    internal override bool SkipData(ParentState state, System.IO.Stream stream)
    {
        stream.Seek(state.GetSize() * 2 - 6, System.IO.SeekOrigin.Current);

        return true;
    }
}
