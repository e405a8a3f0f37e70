using System;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.CF2;
using ZenviNor.ImageOptions;

/// <summary>
/// Exporter for CF2 images.
/// </summary>
internal sealed class CF2ImageExporter : VectorImageExporter
{
    /// <summary>
    /// Gets the type of the exported image.
    /// </summary>
    /// <returns>CF2 image type</returns>
    [System.Runtime.CompilerServices.SpecialName]
    public override Type GetImageType()
    {
        return typeof(CF2Image);
    }

    /// <summary>
    /// Saves the stream using the specified image, output stream, image options and source rectangle.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="stream">The output stream.</param>
    /// <param name="options">The options of saving image.</param>
    /// <param name="sourceRectangle">The source rectangle.</param>
    public override void Export(Image image, Stream stream, ImageOptionsBase options, Rectangle sourceRectangle)
    {
        CF2Image cf2Image = image as CF2Image;

        // Any image that is not a CF2Image is rejected with ArgumentException before any rendering
        // starts.
        if (cf2Image == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923314817));
        }

        // Shapes are filled using the winding fill rule.
        Cf2ImageRenderer renderer = new Cf2ImageRenderer(cf2Image, FillMode.Winding);

        RenderPages(cf2Image, renderer, stream, options, sourceRectangle);
    }

    internal override ImageBase CreateSaveContext(ImageOptionsBase options)
    {
        // The save context comes from ExportMapper for the given options.
        return ExportMapper.ConverterFor(options);
    }
}
