/// <summary>
/// Abstract image-data base keeping start and end coordinates, a segment array with a current
/// index, and an update flag that starts true.
/// </summary>
internal abstract class AbstractDataBlock : ImageDataBase {
    private int startX;
    private int startY;
    private int endX;
    private int endY;
    private DataSegment[] segments;
    private int segmentIndex;
    private bool needsUpdate = true;
    protected AbstractDataBlock(int id, ChunkKind kind) : base(id, kind) {
    }
}
