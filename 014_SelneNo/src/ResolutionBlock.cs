/// <summary>
/// Writes a fixed-size resolution block: a size of 18, a constant tag, then vertical and horizontal
/// resolution as 16-bit values, each followed by 1, and finally two zero bytes.
/// </summary>
internal sealed class ResolutionBlock : JpegStageBase
{
    [System.Runtime.CompilerServices.SpecialName]
    public override uint GetStateValue() => 18;

    public override void ProcessBlock(StreamDataWriter blockWriter)
    {
        blockWriter.Write(this.GetStateValue());
        blockWriter.Write(0x72657363);
        // Multiplying by 39.3701 turns a per-inch value into a per-metre one, so 72 becomes 2834
        // after truncation. Inputs above about 1664 exceed the ushort range.
        blockWriter.Write((ushort)(decoderOptions.abnx().aame().VerticalResolution * 39.3701));
        blockWriter.Write((ushort)1);
        blockWriter.Write((ushort)(decoderOptions.abnx().aame().HorizontalResolution * 39.3701));
        blockWriter.Write((ushort)1);
        blockWriter.Write((byte)0);
        blockWriter.Write((byte)0);
    }
}
