internal sealed class FontScaler
{
    #region ----- Fields -----

    private float centerX;
    private float centerY;
    private float scale;

    #endregion

    #region ----- Constructors -----

    /// <summary>
    /// Computes the scale and the center for the given text and area.
    /// </summary>
    /// <param name="text">Text of title.</param>
    /// <param name="width">Width of watermark.</param>
    /// <param name="height">Height of watermark.</param>
    internal FontScaler(string text, float width, float height)
    {
        // Text is measured in Arial at 100 pt, which is why the ratio below is multiplied by 100.
        // Example: text 400x150, area 200x100 gives ratios 0.5 and 0.67, so the scale is 50.
        System.Drawing.SizeF titleSize = FontScaler.MeasureText(text);
        // Scale variables.
        float scaleWidthKoeff = width / titleSize.Width;
        float scaleHeightKoeff = height / titleSize.Height;
        // Smallest scale.
        this.SetScale(100f * (scaleWidthKoeff < scaleHeightKoeff ? scaleWidthKoeff : scaleHeightKoeff));
        // Central coordinates.
        this.SetCenterX(width / 2f);
        this.SetCenterY(height / 2f);
    }

    #endregion

    #region ----- Methods -----

    internal float CenterX()
    {
        return this.centerX;
    }

    /// <summary>
    /// Center X-coordinate.
    /// </summary>
    private void SetCenterX(float x)
    {
        this.centerX = x;
    }

    internal float CenterY()
    {
        return this.centerY;
    }

    /// <summary>
    /// Center Y-coordinate.
    /// </summary>
    private void SetCenterY(float y)
    {
        this.centerY = y;
    }

    /// <summary>
    /// Scale, in percent.
    /// </summary>
    internal float Scale()
    {
        return this.scale;
    }

    private void SetScale(float value)
    {
        this.scale = value;
    }

    internal string FontFamily()
    {
        // Must stay the same face that MeasureText uses, or Scale would be computed for a
        // different font.
        return "Arial";
    }

    /// <summary>
    /// Returns title width and height.
    /// </summary>
    private static System.Drawing.SizeF MeasureText(string text)
    {
        using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(1, 1))
        {
            // Fixed 96 DPI makes the measurement independent of the display resolution.
            bitmap.SetResolution(96f, 96f);
            using (System.Drawing.Graphics fromImage = System.Drawing.Graphics.FromImage(bitmap))
            {
                using (System.Drawing.Font font = new System.Drawing.Font("Arial", 100f, System.Drawing.FontStyle.Regular))
                {
                    using (System.Drawing.StringFormat format = new System.Drawing.StringFormat())
                    {
                        return fromImage.MeasureString(text, font, new System.Drawing.PointF(), format);
                    }
                }
            }
        }
    }
    
    #endregion
}
