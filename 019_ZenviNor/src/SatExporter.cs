using System;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Sat;
using ZenviNor.ImageOptions;

/// <summary>
/// The exporter for the sat image format.
/// </summary>
internal sealed class SatExporter : VectorImageExporter
{
    public override Type GetImageType()
    {
        return typeof(SatImage);
    }

    /// <summary>
    /// Save the image to the stream.
    /// </summary>
    /// <param name="image">Image instance.</param>
    /// <param name="stream">Stream to save to.</param>
    /// <param name="options">Export options.</param>
    /// <param name="rectangle">Area to export.</param>
    public override void Export(Image image, Stream stream, ImageOptionsBase options, Rectangle rectangle)
    {
        // Any BRepImage is accepted, not only SatImage, and other images throw ArgumentException.
        BRepImage bRepImage = image as BRepImage;
        if (bRepImage == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923314817));
        }
        // The winding fill rule is fixed here, whatever the options say.
        ImageSaveContext context = new ImageSaveContext(bRepImage, FillMode.Winding);
        // Rendering receives the original image reference along with the context built from the
        // cast.
        RenderPages(image, context, stream, options, rectangle);
    }
}
