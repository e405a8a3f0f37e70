/*
 * When the options call for transparency, decodes the image stream, applies the opacity from the
 * options and encodes the result as PNG into a new memory stream. Otherwise it returns null and
 * leaves the input alone.
 */
using GalnoRas.Signature.Options;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

#nullable disable
internal sealed class ScaledImageFilter : IStreamDecorator
{
  public Stream Decorate(SignOptions options, Stream imageStream)
  {
    Stream result = (Stream) null;
    if (TransparentSignatureRenderer.HasTransparency(options))
    {
      result = (Stream) new MemoryStream();
      using (Image image1 = Image.FromStream(imageStream))
      {
        double opacity = TransparentSignatureRenderer.GetOpacityFromOptions(options);
        using (Bitmap image2 = TransparentSignatureRenderer.SetImageOpacity(image1, opacity))
          image2.Save(result, ImageFormat.Png);
      }
    }
    // The PNG stream is not rewound after Save, and the input stream is not disposed here.
    return result;
  }
}
