/*
 * Adds nothing to ImageOptionsBase and only forwards the image to the base constructor.
 */
using Aspose.PSD;

internal sealed class ImageOptionsAdapter : ImageOptionsBase {
    public ImageOptionsAdapter(Image image) : base(image)
    {
    }
}
