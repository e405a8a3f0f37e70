/*
 * Record handler that reports a fixed 88-byte offset, then skips 23 bytes and reads four 32-bit
 * integers without keeping them.
 */
using global::System.IO;

internal sealed class ExtendedRecord : RecordHandler
{
    public override void ReadRecord(StreamFilterState state)
    {
        this.SetOffset(88L);

        state.GetStream().Seek(23, SeekOrigin.Current);
        state.GetReader().ReadInt32();
        state.GetReader().ReadInt32();
        state.GetReader().ReadInt32();
        state.GetReader().ReadInt32();
    }
}
