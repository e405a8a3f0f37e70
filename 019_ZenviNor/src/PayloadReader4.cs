/*
 * Reads a 32-bit flag word into a DrawingRecordState that wraps the incoming header, then reads a
 * point-pair array whose element type the flags choose. The state is handed back through header.
 */
using System.IO;

internal sealed class PayloadReader4 : StreamHeaderCodec
{
    internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
    {
        RecordBase2[] items;
        DrawingRecordState state = new DrawingRecordState(header);
        BinaryReader reader = new BinaryReader(stream);
        state.SetFlags(reader.ReadUInt32());
        // Flag B takes precedence: B selects 32-bit integer pairs, A alone selects 16-bit pairs,
        // and with neither set the pairs are single-precision floats.
        if (state.GetFlagB())
            state.SetItems(items = RecordArrayReaders.ReadInt32PairArray(state.GetFlags(), reader));
        else if (state.GetFlagA())
        {
            state.SetItems(items =
RecordArrayReaders.ReadInt16PairArray(state.GetFlags(), reader));
        }
        else
            state.SetItems(items = RecordArrayReaders.ReadSinglePairArray(state.GetFlags(), reader));
        header = state;
        return true;
    }
}
