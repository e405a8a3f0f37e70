/// <summary>
/// Groups codec state: bitstream and segment state, two outputs, channels, and a component table
/// with its count.
/// </summary>
internal class CompositeState {
    private BitstreamState bitstream;
    private CodecOutput primaryOutput;
    private CodecOutput secondaryOutput;
    private ChannelCollection channels;
    private SegmentState segment;
    private int componentCount;
    private ComponentTable components;
    public CompositeState() {
    }
}
