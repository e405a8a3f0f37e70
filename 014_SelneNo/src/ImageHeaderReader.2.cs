/*
 * Skips 56 bytes, reads an Int32 and sets the handler's offset to that value plus 65.
 */
using System.IO;

sealed class ImageHeaderReader : RecordHandler
{
    public ImageHeaderReader()
    {
    }

    public override void ReadRecord(StreamFilterState state)
    {
        state.GetStream().Seek(56L, SeekOrigin.Current);
        SetOffset(state.GetReader().ReadInt32() + 65);
    }
}
