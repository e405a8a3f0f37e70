/// <summary>
/// Render target extension that writes a page, a header and a footer from geometric values, and
/// flushes the output.
/// </summary>
internal interface IPageWriter : IRenderTarget
{
    void WritePage(Point2D point);
    void WriteHeader(MutablePoint point);
    void WriteFooter(TriangleBounds bounds);
    void Flush();
}
