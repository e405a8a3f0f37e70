/*
 * Base for renderers that paint with one stored fill color: RenderCore converts that color to a
 * GDI color and passes it, with the image, bitmap and graphics, to the subclass's DrawWith.
 */
using Aspose.PSD.Extensions;

namespace Aspose.PSD
{
	internal abstract class ColoredRasterRenderer : RenderSettingsBase
	{
		private Aspose.PSD.Color fillColor;

		protected abstract void DrawWith(RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Color color);

		protected ColoredRasterRenderer()
		{
		}

		public Aspose.PSD.Color GetFillColor()
		{
			return fillColor;
		}

		public void SetFillColor(Aspose.PSD.Color value)
		{
			fillColor = value;
		}

		/// <summary>
		/// Sealed, so every subclass goes through this conversion. The color is read at render
		/// time, so SetFillColor must run before rendering to take effect.
		/// </summary>
		protected sealed override void RenderCore(RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics)
		{
			System.Drawing.Color color = ColorExtensions.ToGdiColor(fillColor);
			DrawWith(image, bitmap, graphics, color);
		}
	}
}
