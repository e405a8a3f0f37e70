using SelneNo.MagicWand.ImageMasks;

namespace SelneNo.MagicWand
{
	public static class RasterImageExtension
	{
		public static ImageBitMask SelectMask(this RasterImage source, MagicWandSettings settings = null)
		{
			return MagicWandTool.Select(source, settings);
		}

		/// <summary>
		/// Merges the alpha data from the given mask and the data from image instance.
		/// </summary>
		/// <param name="image">The modified <see cref="RasterImage">RasterImage</see> that is used to merge with mask.</param>
		/// <param name="mask">The <see cref="IImageMask">IImageMask</see> that is used to merge with image.</param>
		public static void ApplyMask(this RasterImage image, IImageMask mask)
		{
			int width = image.Width < mask.Width ? image.Width : mask.Width;
			int height = image.Height < mask.Height ? image.Height : mask.Height;
			int[] pixelsData = image.LoadArgb32Pixels(new Rectangle(0, 0, width, height));
			int index = 0;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					int argb = pixelsData[index];
					int alpha = (mask.GetByteOpacity(x, y) * ((argb >> 24) & 0xff)) / 255;
					pixelsData[index] = (argb & 0x00ffffff) | (alpha << 24);
					index++;
				}
			}
			image.SaveArgb32Pixels(new Rectangle(0, 0, width, height), pixelsData);
		}
	}
}
