/*
 * Renders one page of the renderer's image to a stream as PNG, attaching vector rasterization
 * options when the source is in vector format. pageIndex is one-based, so index 1 saves Pages[0].
 */
using System.IO;
using SelneNo.ImageOptions;

internal sealed class PngPageWriter2 : PngViewBase
{
    private readonly VectorImageRenderer _renderer;

    private VectorImageRenderer GetRenderer()
    {
        return _renderer;
    }

    protected internal override void WritePageStream(int pageIndex, Stream stream)
    {
        var options = new PngOptions();
        if (GetRenderer().IsVectorFormat())
        {
            options.VectorRasterizationOptions = GetRenderer().CreateRasterizationOptions();
        }

        GetRenderer().Image().Pages[pageIndex - 1].Save(stream, options);
    }
}
