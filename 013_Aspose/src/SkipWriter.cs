/// <summary>
/// Moves the output stream forward by the store's skip length without writing anything in the gap,
/// and always reports success.
/// </summary>
internal sealed class SkipWriter : ChunkWriterBase
{
    protected override bool WriteNext(IEntryStore store, System.IO.BinaryWriter writer)
    {
        if (store.GetSkipLength() != 0)
        {
            writer.BaseStream.Seek(store.GetSkipLength(), System.IO.SeekOrigin.Current);
        }

        return true;
    }
}
