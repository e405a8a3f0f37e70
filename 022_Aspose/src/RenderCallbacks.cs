/// <summary>
/// Static class declaring a private row callback delegate that takes a reader, a row, a count,
/// bounds and an int pixel array.
/// </summary>
internal static class RenderCallbacks
{
    private delegate void RenderRowHandler(ByteReader2 reader, int row, int count, Aspose.PSD.Rectangle bounds, int[] pixels);
}
