/// <summary>
/// Chooses a buffer implementation by the buffer's color map value: a BrushRecordBase when the
/// value is above 32, otherwise a LowDepthBuffer.
/// </summary>
[MarkerAttribute2]
internal static class RenderSession
{
    [MarkerAttribute2]
    public static InnerRenderer Create(PixelBuffer3 buffer, int width, int height)
    {
        if (buffer.GetColorMapValue() > 32)
        {
            return new BrushRecordBase(buffer, width, height);
        }

        return new LowDepthBuffer(buffer, width, height);
    }
}
