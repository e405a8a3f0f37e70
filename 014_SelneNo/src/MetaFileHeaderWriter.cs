/*
 * Writes a fixed record: the value 22 from GetStateValue, a fixed 32-bit constant, then seven
 * decoder option values, with the third cast to ushort and the last four cast to bytes.
 */
using System.Runtime.CompilerServices;

internal sealed class MetaFileHeaderWriter : JpegStageBase
{
    [SpecialName]
    public override uint GetStateValue() => 22;

    public override void ProcessBlock(StreamDataWriter writer)
    {
        writer.Write(this.GetStateValue());
        writer.Write(1768449138);
        writer.Write(this.decoderOptions.abnp());
        writer.Write(this.decoderOptions.abnn());
        // Narrowing casts keep only the low bits of each value.
        writer.Write((ushort)this.decoderOptions.abnr());
        writer.Write((byte)this.decoderOptions.aboi());
        writer.Write((byte)this.decoderOptions.abnt());
        writer.Write((byte)this.decoderOptions.abok());
        writer.Write((byte)this.decoderOptions.abom());
    }
}
