/*
 * Exports DGN images by building a bounds provider for the image with winding fill and passing it
 * to the inherited page renderer. Any other image type is rejected with ArgumentException.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using ZenviNor;
using ZenviNor.FileFormats.Dgn;
using ZenviNor.ImageOptions;

#nullable disable
internal sealed class DgnExporter : VectorImageExporter
{
    [SpecialName]
    public override Type GetImageType() => typeof (DgnImage);

    public override void Export(
      Image image,
      Stream stream,
      ImageOptionsBase options,
      Rectangle bounds)
    {
        if (image is DgnImage dgnImage)
        {
            DgnBoundsProvider boundsProvider = new DgnBoundsProvider(dgnImage, FillMode.Winding);
            // Page iteration and the writes to the stream are done by the base class's
            // RenderPages.
            RenderPages(dgnImage, boundsProvider, stream, options, bounds);
        }
        else
            throw new ArgumentException(ResourceStrings2.GetString(-923314817));
    }
}
