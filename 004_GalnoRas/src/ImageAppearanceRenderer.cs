/*
 * Applies an image signature's contrast, brightness and gamma effects to a source image and
 * returns the result as a new PNG stream. It returns null, without reading the source, when the
 * appearance is not an ImageAppearance or reports no effects, so callers must handle null.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using GalnoRas.Signature.Options;
using GalnoRas.Signature.Options.Appearances;

internal sealed class ImageAppearanceRenderer : IStreamDecorator
{
	public Stream Decorate(SignOptions options, Stream source)
	{
		ImageAppearance imageAppearance = options.Appearance as ImageAppearance;
		Stream result = null;
		bool flag = imageAppearance != null && imageAppearance.HasEffects();
		if (!flag)
		{
			return result;
		}
		// Brightness is stored with 1 as neutral, so 1 adds nothing and 1.2 adds 0.2 to each of R,
		// G and B through the matrix's last row.
		float brightness = imageAppearance.Brightness - 1f;
		float contrast = imageAppearance.Contrast;
		float gamma = imageAppearance.GammaCorrection;
		result = new MemoryStream();
		using (Image image = TransparentSignatureRenderer.ConvertToArgb32(Image.FromStream(source)))
		{
			// Two copies of the image are used, one read from and one drawn onto, so the draw
			// never samples its own target.
			using (Bitmap bitmap = new Bitmap(image))
			{
				using (Bitmap bitmap2 = new Bitmap(image))
				{
					// The diagonal scales R, G and B by contrast, leaves alpha at 1, and the
					// bottom row adds the brightness offset to the color channels.
					ColorMatrix newColorMatrix = new ColorMatrix(new float[][]
					{
						new float[]
						{
							contrast,
							0f,
							0f,
							0f,
							0f
						},
						new float[]
						{
							0f,
							contrast,
							0f,
							0f,
							0f
						},
						new float[]
						{
							0f,
							0f,
							contrast,
							0f,
							0f
						},
						new float[]
						{
							0f,
							0f,
							0f,
							1f,
							0f
						},
						new float[]
						{
							brightness,
							brightness,
							brightness,
							0f,
							1f
						}
					});
					using (ImageAttributes imageAttributes = new ImageAttributes())
					{
						imageAttributes.ClearColorMatrix();
						imageAttributes.SetColorMatrix(newColorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
						imageAttributes.SetGamma(gamma, ColorAdjustType.Bitmap);
						using (Graphics graphics = Graphics.FromImage(bitmap2))
						{
							graphics.DrawImage(bitmap, new Rectangle(0, 0, bitmap2.Width, bitmap2.Height), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, imageAttributes);
						}
					}
					bitmap2.Save(result, ImageFormat.Png);
				}
			}
		}
		// The stream is left positioned after the PNG data, so the caller must rewind it before
		// reading.
		return result;
	}
}
