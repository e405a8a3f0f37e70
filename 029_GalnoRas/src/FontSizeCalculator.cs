/// <summary>
/// Finds the largest bold pixel font size at which a text stays narrower than a limit. It starts at
/// 0.1 and grows the size in 0.1 steps for as long as Graphics.MeasureString reports the text
/// narrower than the limit. MeasureFittingFont measures on a scaled canvas and scales the result
/// back by the scale weight. MeasureWatermarkFont limits the text to a share of half the image
/// width. Both return a ColorTriple whose three slots carry the measured width, the measured height
/// and the font size.
/// </summary>
internal static class FontSizeCalculator {
    internal static ColorTriple MeasureFittingFont(string text, string fontName, int width, int height, int maxSize) {
        if (string.IsNullOrWhiteSpace(text)) {
            throw new System.ArgumentException(StringTable.Lookup(678696809));
        }

        WeightedPair<int> scaled = ImageUtils.CalculateScale(maxSize, width, height);
        float fontSize = 0.1F;
        ColorTriple lastFitting = ColorTriple.Black;
        using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(scaled.First(), scaled.Second())) {
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap)) {
                while (true) {
                    using (System.Drawing.Font font = new System.Drawing.Font(fontName, fontSize, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel)) {
                        System.Drawing.SizeF measured = graphics.MeasureString(text, font);

                        if (!(measured.Width < scaled.First())) {
                            // The first size that is too wide ends the loop. The previous fitting
                            // measure is returned with its width and height (held in the hue and
                            // saturation slots) multiplied by scaled.Weight(), and with its font
                            // size unchanged.
                            return new ColorTriple((int) (lastFitting.GetHue() * scaled.Weight()), (int) (lastFitting.GetSaturation() * scaled.Weight()), lastFitting.GetLightness());
                        }

                        lastFitting = new ColorTriple((int) measured.Width, (int) measured.Height, fontSize);
                        fontSize += 0.1F;
                    }
                }
            }
        }
    }

    internal static ColorTriple MeasureWatermarkFont(GalnoRas.Viewer.Options.Watermark watermark, int width, int height) {
        float relativeSize = watermark.Size.RelativeSize;
        // Values outside 0-100 fall back to 100, which below means the full half width.
        if (relativeSize < 0F || relativeSize > 100F) {
            relativeSize = 100F;
        }

        using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height)) {
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap)) {
                using (System.Drawing.StringFormat format = System.Drawing.StringFormat.GenericTypographic) {
                    format.FormatFlags |= System.Drawing.StringFormatFlags.MeasureTrailingSpaces;
                    format.Alignment = System.Drawing.StringAlignment.Near;
                }
                int imageWidth = bitmap.Width;
                System.Drawing.FontFamily family = System.Drawing.SystemFonts.DefaultFont.FontFamily;
                // Example: an 800-pixel-wide image gives 400, and a relative size of 25 then
                // narrows it to 100; sizes of exactly 0 or 100 keep the full half width.
                int maxWidth = imageWidth / 2;
                if (relativeSize > 0F && relativeSize < 100F) {
                    maxWidth = (int) (((maxWidth * relativeSize) / 100F));
                }

                float fontSize = 0.1F;
                bool fits;
                do {
                    System.Drawing.SizeF probeSize;
                    using (System.Drawing.Font probe = new System.Drawing.Font(family, fontSize, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel)) {
                        probeSize = graphics.MeasureString(watermark.Text, probe);
                    }

                    fits = probeSize.Width < maxWidth;
                    fontSize += 0.1F;
                } while (fits);
                // The loop stops one step after the first size that fails, so 0.2 is taken back.
                // If 12.0 fails, fontSize is 12.1 and drops to 11.9, the last size that fit. The
                // floor keeps the size at 0.1 or more when even the first probe failed.
                fontSize -= 0.2F;
                if (fontSize < 0.1F) {
                    fontSize = 0.1F;
                }

                using (System.Drawing.Font font = new System.Drawing.Font(family, fontSize, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel)) {
                    System.Drawing.SizeF measured = graphics.MeasureString(watermark.Text, font);
                    return new ColorTriple(measured.Width, measured.Height, fontSize);
                }
            }
        }
    }
}
