/*
 * Loads an image stream through the importer that the registry picks for the options' payload,
 * after validating both stream and options. FitImageSize separately keeps a page object's stored
 * width in step with its image bytes.
 */
using System.IO;

internal sealed class ImageLoader3
{
    public StreamContext LoadImage(Stream stream, PageObjectData options)
    {
        OptionsValidator.ValidateStreamOptions(stream, options);
        return new StreamContext(new ImporterRegistry().GetImporter(options.GetPayload()).__n3422f954c44585a7b76a85d7(stream, options), options.GetPayload());
    }

    public static void FitImageSize(PageObjectData data)
    {
        if (data.GetObjectData() != null)
        {
            var size = ImageHelper2.GetImageSize(data.GetObjectData());
            // A positive stored size is a requested width; zero or less means none was requested
            // yet.
            if (data.GetSize() > 0)
            {
                if (data.GetSize() != size.Width)
                {
                    // Rescales to the requested width while keeping the measured height, e.g. a
                    // 200x50 image with size 100 becomes 100x50.
                    var resized = ImageHelper2.ResizeBytes(data.GetObjectData(), data.GetSize(), size.Height, false);
                    data.SetObjectData(ImageHelper2.EncodeAsDefault(resized));
                }
            }
            else
            {
                // With no requested width, the measured width and height are recorded instead of
                // resizing.
                data.SetSize(size.Width);
                data.SetChecksum(size.Height);
            }
        }
    }
}
