/*
 * Writes a record of 8 plus the channel count, then a fixed integer tag, then one byte per channel
 * taken from each channel's cuif() value.
 */
using System.Runtime.CompilerServices;
internal sealed class ChunkWriter : ExportWriterBase {
    public ChunkWriter(WriterState state) : base(state) {
    }
    [SpecialName]
    public override uint GetVersion() {
        return 8u + context.GetChannelCount();
    }
    public override void WriteTo(BinaryStreamWriter2 writer) {
        writer.Write(GetVersion());
        writer.Write(1651532643);
        for (int index = 0; index < context.GetChannelCount(); index++) {
            // The cast keeps only the low 8 bits of cuif(), and channels are written in list
            // order.
            writer.Write((byte)context.GetChannels()[index].cuif());
        }
    }
}
