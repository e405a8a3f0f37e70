/*
 * Finds a font size by growing a bold font in steps of 0.1 pixels on a scratch bitmap until the
 * measured text width reaches a limit. It returns that size and the text's measured dimensions as
 * TextMetrics. CreateTextImage measures against a scaled width and scales the last size that fit
 * back down. CreateWatermarkImage measures against a share of half the bitmap width, using the
 * system default font family.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
internal static class TextImageFactory {
	static TextImageFactory() {
	}
	internal static TextMetrics CreateTextImage(string text, string fontName, int width, int height, int scale) {
		// Null, empty or whitespace-only text is rejected before any bitmap is created.
		if (String.IsNullOrWhiteSpace(text)) {
			throw new ArgumentException("Text can't be null or empty string.");
		}
		var scaled = ImageDataUris.ComputeScaleFactor(scale, width, height);
		var fontSize = 0.1f;
		var metrics = TextMetrics.Empty;
		SizeF textSize;
		using (var bitmap = new Bitmap(scaled.First(), scaled.Second()))
		using (var graphics = Graphics.FromImage(bitmap)) {
			while (true) {
				using (var font = new Font(fontName, fontSize, System.Drawing.FontStyle.Bold, GraphicsUnit.Pixel)) {
					textSize = graphics.MeasureString(text, font);
				}
				if (textSize.Width >= scaled.First()) {
					// The metrics hold the last size that stayed narrower than the scaled width;
					// their width and height are multiplied by the scale weight, and the font size
					// is kept. If size 0.1 already fills the width, the result is built from
					// TextMetrics.Empty.
					metrics = new TextMetrics((int)(metrics.GetWidth() * scaled.Weight()), (int)(metrics.GetHeight() * scaled.Weight()), metrics.GetFontSize());
					break;
				} else {
					metrics = new TextMetrics((int)textSize.Width, (int)textSize.Height, fontSize);
					fontSize += 0.1f;
				}
			}
		}
		return metrics;
	}
	internal static TextMetrics CreateWatermarkImage(GalnoRas.Viewer.Options.Watermark watermark, Int32 width, Int32 height) {
		var fontSize = 0.1f;
		var relativeSize = watermark.Size.RelativeSize;
		// Out-of-range percentages become 100, which, like 0, leaves the target at half the bitmap
		// width.
		if (relativeSize < 0 || relativeSize > 100) {
			relativeSize = 100;
		}
		using (var bitmap = new Bitmap(width, height))
		using (var graphics = Graphics.FromImage(bitmap)) {
			using var format = StringFormat.GenericTypographic;
			format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			format.Alignment = StringAlignment.Near;
			var bitmapWidth = bitmap.Width;
			var fontFamily = System.Drawing.SystemFonts.DefaultFont.FontFamily;
			var targetWidth = bitmapWidth / 2;
			if (relativeSize > 0 && relativeSize < 100) {
				// For example, an 800-pixel bitmap with relative size 50 gives 400 * 50 / 100 =
				// 200 pixels.
				targetWidth = (Int32)(targetWidth * relativeSize / 100);
			}
			bool fits;
			do {
				using (var font = new Font(fontFamily, fontSize, System.Drawing.FontStyle.Bold, GraphicsUnit.Pixel)) {
					var textSize = graphics.MeasureString(watermark.Text, font);
					fits = textSize.Width < targetWidth;
				}
				// The size is increased even after the failing measurement, so the loop exit is
				// followed by two steps back, to the last size that fit.
				fontSize += 0.1f;
			} while (fits);
			fontSize -= 0.2f;
			// Text that is already too wide at 0.1 ends near zero after the step back, so the size
			// is raised to the 0.1 minimum.
			if (fontSize < 0.1f) {
				fontSize = 0.1f;
			}
			using (var font = new Font(fontFamily, fontSize, FontStyle.Bold, GraphicsUnit.Pixel)) {
				var textSize = graphics.MeasureString(watermark.Text, font);
				var metrics = new TextMetrics(textSize.Width, textSize.Height, fontSize);
				return metrics;
			}
		}
	}
}
