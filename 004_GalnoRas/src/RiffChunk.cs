/// <summary>
/// List chunk whose identifier is always set to RIFF.
/// </summary>
internal sealed class RiffChunk : RiffListChunk
{
    public RiffChunk(long position, string ttl, uint size) : base(position, ttl, size)
    {
        this.SetIdentifier("RIFF");
    }
}
