/*
 * Converts a signature's image appearance to grayscale when that appearance asks for it, and
 * returns the image re-encoded as PNG in a new MemoryStream. For any other appearance it returns
 * null, not the input stream.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using GalnoRas.Signature.Options;
using GalnoRas.Signature.Options.Appearances;

internal sealed class GrayscaleAppearanceRenderer : IStreamDecorator
{
	public Stream Decorate(SignOptions options, Stream imageStream)
	{
		ImageAppearance imageAppearance = options.Appearance as ImageAppearance;
		Stream result = null;
		if (imageAppearance != null && imageAppearance.IsGrayscale())
		{
			using (Image image = Image.FromStream(imageStream))
			{
				using (Bitmap bitmap = new Bitmap(image))
				{
					result = new MemoryStream();
					for (int i = 0; i < bitmap.Width; i++)
					{
						for (int j = 0; j < bitmap.Height; j++)
						{
							Color pixel = bitmap.GetPixel(i, j);
							// Each pixel becomes the truncated mean of its colour channels with
							// alpha kept; for example, (200, 100, 30) gives 110.
							int gray = (pixel.R + pixel.G + pixel.B) / 3;
							bitmap.SetPixel(i, j, Color.FromArgb(pixel.A, gray, gray, gray));
						}
					}
					bitmap.Save(result, ImageFormat.Png);
				}
			}
		}
		return result;
	}
}
