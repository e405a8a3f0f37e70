/*
 * Writes the requested page numbers of the handler's document to the given stream.
 */
#nullable disable
internal sealed class PixelStreamWriter : ImageExporterBase
{
  private readonly ViewerPageHandler handler;

  private ViewerPageHandler GetHandler() => this.handler;

  protected internal override void WriteData(int[] range, System.IO.Stream stream) => this.GetHandler().GetDocument().WritePages(stream, range);
}
