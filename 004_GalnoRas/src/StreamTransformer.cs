/*
 * Post-processes one page: it decodes the source stream into an image, has the injected
 * transformer produce a new image for that page number, saves it to the target, and disposes both
 * images.
 */
using System.IO;

internal sealed class StreamTransformer : PostProcessingPageConverterBase
{
    private readonly INodeTransformer pageConverter;

    public StreamTransformer(IPageRenderJob renderJob, INodeTransformer pageConverter) : base(renderJob)
    {
        this.pageConverter = pageConverter;
    }
    protected override void PostProcess(int pageNumber, Stream source, Stream target)
    {
        using (ImageWrapper3 image = ImageWrapper3.FromStream(source))
        {
            using (ImageWrapper3 converted = pageConverter.Transform(pageNumber, image))
            {
                converted.Save(target);
            }
        }
    }

}
