/*
 * Abstract picture-fill settings for an Office element, typed by the kind of watermarkable image
 * it holds. Subclasses implement the three properties.
 */
using GalnoRas.Watermark.Contents.Image;
using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Contents
{
	[ComVisible(false)]
	public abstract class OfficeImageFillFormat<TWatermarkableImage> where TWatermarkableImage : WatermarkableImage
	{
		public abstract bool TileAsTexture { get; set; }

		public abstract double Transparency { get; set; }

		public abstract TWatermarkableImage BackgroundImage { get; set; }

		/// <summary>
		/// Sets the image first, then transparency, then tiling, all through the subclass
		/// properties.
		/// </summary>
		internal void SetBackgroundFill(TWatermarkableImage backgroundImage, double transparency, bool tileAsTexture)
		{
			this.BackgroundImage = backgroundImage;
			this.Transparency = transparency;
			this.TileAsTexture = tileAsTexture;
		}

		internal void ValidateBackgroundImage()
		{
			if (BackgroundImage == null)
				throw new InvalidOperationException("The background image is not set.");
		}
	}
}
