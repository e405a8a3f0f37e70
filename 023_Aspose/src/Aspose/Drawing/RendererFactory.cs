/*
 * Wraps the image data in a DecodedImage2 with the given width and height when the data is a
 * SupportedInput, and returns null for any other data.
 */
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Aspose.Drawing
{
    internal sealed class RendererFactory : ChunkFactory2
    {
        public RendererFactory()
        {
        }

        public ImageBase CreateRenderer(ByteBuffer buffer, IImageData data, int width, int height)
        {
            ImageBase image = null;
            SupportedInput input = data as SupportedInput;
            if (input != null)
            {
                image = new DecodedImage2(input, width, height);
            }

            return image;
        }
    }
}
