/// <summary>
/// Writes a page as PNG by saving the renderer's payload, cast to SelneNo.Image, to the output
/// stream with default PngOptions created on each call.
/// </summary>
internal sealed class PngImageWriter2 : PngViewBase
{
    private readonly SvgPageRenderer renderer;

    private SvgPageRenderer GetRenderer()
    {
        return renderer;
    }

    protected internal override void WritePageStream(int pageNumber, System.IO.Stream output)
    {
        SelneNo.ImageOptionsBase options = (SelneNo.ImageOptionsBase) new SelneNo.ImageOptions.PngOptions();
        ((SelneNo.Image) GetRenderer().Payload()).Save(output, options);
    }
}
