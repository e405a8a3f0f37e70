/// <summary>
/// Holds the buffers and dimensions of a frame.
/// </summary>
internal sealed class FrameBuffer
{
    /// <summary>
    /// Plain mutable fields with no checks; the caller keeps the sizes consistent.
    /// </summary>
    public byte[] primaryBuffer;

    public byte[] secondaryBuffer;

    public int width;

    public int height;

    public float scale;

    public int stride;

    public int length;

    public FrameBuffer()
    {
    }
}
