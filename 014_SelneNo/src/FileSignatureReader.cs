/// <summary>
/// Skips 7 bytes and stores the next 32-bit value plus 16 through SetOffset. It then skips 12 bytes
/// and reports to the context whether the following 32-bit value matches a fixed constant.
/// </summary>
internal sealed class FileSignatureReader : RecordHandler
{
    public FileSignatureReader()
    {
    }

    public override void ReadRecord(StreamFilterState state)
    {
        state.GetStream().Seek(7, System.IO.SeekOrigin.Current);
        SetOffset(state.GetReader().ReadInt32() + 16);
        state.GetStream().Seek(12, System.IO.SeekOrigin.Current);
        int signature = state.GetReader().ReadInt32();
        state.GetContext().bzty(signature == 0x21504D4A);
    }
}

internal sealed class CadDataException : System.Exception
{
    public CadDataException()
    {
    }
}
