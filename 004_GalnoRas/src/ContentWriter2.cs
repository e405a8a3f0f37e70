/*
 * Writes the handler's source stream into the output by calling
 * PdfViewHandler.CreateImagePdfWithMargin. The width and height are read from the frame size of
 * the handler's document.
 */
using System.IO;

internal sealed class ContentWriter2 : ImageExporterBase
{
    private readonly GifHandler2 handler;

    private GifHandler2 GetHandler()
    {
        return handler;
    }

    protected internal override void WriteStreamSegment(int[] pageNumbers, Stream stream)
    {
        Stream source = GetHandler().aoff();
        FrameSize size = GetHandler().GetDocument().bvsr();
        ushort width = size.GetWidth();
        size = GetHandler().GetDocument().bvsr();
        ushort height = size.GetHeight();
        PdfViewHandler.CreateImagePdfWithMargin(stream, source, width, height, false);
    }
}
