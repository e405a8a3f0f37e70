/// <summary>
/// Codec factory subtype that holds a chunk reader together with an index and a count.
/// </summary>
internal sealed class LayerSlotState : CodecFactoryBase {
    private ChunkReader reader;
    private int index;
    private int count;
    public LayerSlotState() {
    }
}
