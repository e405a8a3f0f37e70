/// <summary>
/// Holds one BlockKind and one ChunkReader, each read and replaced through a plain getter and
/// setter pair with no checks.
/// </summary>
internal sealed class ContextHolder5
{
    private BlockKind primaryTarget;
    private ChunkReader secondaryTarget;
    public BlockKind GetPrimaryTarget() { return primaryTarget; }
    public void SetPrimaryTarget(BlockKind value) { primaryTarget = value; }
    public ChunkReader GetSecondaryTarget() { return secondaryTarget; }
    public void SetSecondaryTarget(ChunkReader value) { secondaryTarget = value; }
}
