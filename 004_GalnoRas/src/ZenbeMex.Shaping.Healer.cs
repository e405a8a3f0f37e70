/// <summary>
/// Wraps one PathBuilder4 built with 1024f / value; for example, 2 gives 512.
/// </summary>
internal sealed class PageBufferHolder
{
    private readonly PathBuilder4 pageBuffer;
    public PageBufferHolder(int value)
    {
        this.pageBuffer = new PathBuilder4(1024f / value);
    }

    public PathBuilder4 GetPageBuffer() => 
        this.pageBuffer;
}
