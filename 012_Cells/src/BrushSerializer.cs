/// <summary>
/// Writes System.Drawing brushes as text elements through a TextElementWriter, with numbers, colors
/// and matrices formatted by the EncoderOptions given at construction. WriteBrush picks a writer by
/// the brush's runtime type. A solid brush becomes a single color element, and a two-color brush is
/// turned into a temporary LinearGradientBrush and written as a gradient with stops. Texture and
/// GradientCapableBrush brushes are reduced to image bytes and passed to WriteImageBrush, which
/// registers the bytes with the brw resource set and writes viewbox, viewport, transform and wrap
/// mode for them.
/// </summary>
internal sealed class BrushSerializer
{
    private EncoderOptions options;

    internal BrushSerializer(EncoderOptions options)
    {
        this.options = options;
    }

    internal void WriteBrush(TextElementWriter writer, brw resources, System.Drawing.Brush brush)
    {
        // A null brush writes nothing. Types are tested in the order shown and the first match
        // wins; a brush of any other type also writes nothing.
        if (brush == null)
        {
            return;
        }
        if (brush is System.Drawing.SolidBrush)
        {
            this.WriteSolidBrush(writer, (System.Drawing.SolidBrush)brush);
            return;
        }
        if (brush is System.Drawing.TextureBrush)
        {
            this.WriteTextureBrush(writer, resources, brush as System.Drawing.TextureBrush);
            return;
        }
        if (brush is GradientCapableBrush)
        {
            this.WriteGradientCapableBrush(writer, resources, (GradientCapableBrush)brush);
            return;
        }
        if (brush is ColorPairBrush)
        {
            ColorPairBrush pairBrush = (ColorPairBrush)brush;
            // The temporary gradient is built from the pair brush's four values and is disposed as
            // soon as it has been written.
            using (System.Drawing.Drawing2D.LinearGradientBrush gradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(pairBrush.cacw(), pairBrush.cacv(), pairBrush.cacu(), pairBrush.cact()))
            {
                this.WriteLinearGradientBrush(writer, gradientBrush);
            }
        }
    }

    internal void WriteImageBrush(TextElementWriter writer, brw resources, byte[] imageData, System.Drawing.RectangleF bounds, System.Drawing.Drawing2D.WrapMode wrapMode, System.Drawing.Drawing2D.Matrix transform)
    {
        // The image bytes are registered first, and the returned hib supplies both the reference
        // written next and the image size used for the viewbox.
        hib returnImage = resources.acfo(imageData);
        writer.WriteStart(StringPool.Lookup(-187839003));
        writer.WriteElement(StringPool.Lookup(-187838988), returnImage.bksh());
        ScaledRectangle imageSize = returnImage.bksi();
        // The viewbox always starts at 0,0 and spans the image's scaled width and height, each
        // formatted by the options.
        string viewbox = new System.Text.StringBuilder().Append(0).Append(',').Append(0).Append(',').Append(this.options.bzqx(imageSize.GetScaledWidth())).Append(',').Append(this.options.bzqx(imageSize.GetScaledHeight())).ToString();
        writer.WriteElement(StringPool.Lookup(-187839034), viewbox);
        // A bound that is not positive falls back to the image's scaled size. RectangleF.Empty,
        // which WriteGradientCapableBrush passes, therefore gives a viewport of 0,0 plus the full
        // image size.
        float viewportWidth = (bounds.Width > 0f) ? bounds.Width : (float)imageSize.GetScaledWidth();
        float viewportHeight = (bounds.Height > 0f) ? bounds.Height : (float)imageSize.GetScaledHeight();
        string viewport = new System.Text.StringBuilder().Append(StringConverter.FloatToTextAlt(bounds.X)).Append(',').Append(StringConverter.FloatToTextAlt(bounds.Y)).Append(',').Append(StringConverter.FloatToTextAlt(viewportWidth)).Append(',').Append(StringConverter.FloatToTextAlt(viewportHeight)).ToString();
        writer.WriteElement(StringPool.Lookup(-187839020), viewport);
        writer.WriteElement(StringPool.Lookup(-187839067), StringPool.Lookup(-187839050));
        writer.WriteElement(StringPool.Lookup(-187839097), StringPool.Lookup(-187839050));
        if (transform != null)
        {
            // Only a clone of the caller's matrix is formatted and disposed here; the caller still
            // owns and disposes the original.
            using (System.Drawing.Drawing2D.Matrix copy = transform.Clone())
            {
                writer.WriteElement(StringPool.Lookup(-187695254), this.options.bzqw(copy));
            }
        }
        writer.WriteElement(StringPool.Lookup(-187839085), this.options.bzqw(wrapMode));
        writer.NewLine();
    }

    private void WriteSolidBrush(TextElementWriter writer, System.Drawing.SolidBrush brush)
    {
        writer.WriteStart(StringPool.Lookup(-187839392));
        writer.WriteElement(StringPool.Lookup(-187839362), this.options.bzqw(brush.Color));
        writer.NewLine();
    }

    private void WriteLinearGradientBrush(TextElementWriter writer, System.Drawing.Drawing2D.LinearGradientBrush brush)
    {
        writer.WriteStart(StringPool.Lookup(-187839422));
        writer.WriteElement(StringPool.Lookup(-187839452), StringPool.Lookup(-187839050));
        // The start point is the rectangle's top-left and the end point its top-right, so the
        // gradient runs horizontally. A rectangle at 10,20 sized 30 by 40 writes 10,20 and 40,20.
        writer.WriteElement(StringPool.Lookup(-187839434), new System.Text.StringBuilder().Append(StringConverter.FloatToTextAlt(brush.Rectangle.X)).Append(',').Append(StringConverter.FloatToTextAlt(brush.Rectangle.Y)).ToString());
        writer.WriteElement(StringPool.Lookup(-187839487), new System.Text.StringBuilder().Append(StringConverter.FloatToTextAlt(brush.Rectangle.Right)).Append(',').Append(StringConverter.FloatToTextAlt(brush.Rectangle.Top)).ToString());
        writer.WriteElement(StringPool.Lookup(-187839466), StringPool.Lookup(-187839261));
        if (brush.Transform != null)
        {
            writer.WriteElement(StringPool.Lookup(-187695254), this.options.bzqw(brush.Transform));
        }
        else
        {
            // Without a transform, an identity Matrix is written, so the element always carries
            // one.
            writer.WriteElement(StringPool.Lookup(-187695254), this.options.bzqw(new System.Drawing.Drawing2D.Matrix()));
        }
        writer.WriteStart(StringPool.Lookup(-187839242));
        if (brush.LinearColors != null)
        {
            for (int i = 0; i < brush.LinearColors.Length; i++)
            {
                // Offsets are the color indices rather than fractions: two colors get offsets 0
                // and 1, and three colors get 0, 1 and 2.
                this.WriteGradientStop(writer, brush.LinearColors[i], (float)i);
            }
        }
        // Each NewLine here matches one of the two WriteStart calls in this method.
        writer.NewLine();
        writer.NewLine();
    }

    private void WriteGradientStop(TextElementWriter writer, System.Drawing.Color color, float offset)
    {
        writer.WriteStart(StringPool.Lookup(-187839266));
        writer.WriteElement(StringPool.Lookup(-187839362), this.options.bzqw(color));
        writer.WriteElement(StringPool.Lookup(-187839317), StringConverter.FloatToTextAlt(offset));
        writer.NewLine();
    }

    private void WriteGradientCapableBrush(TextElementWriter writer, brw resources, System.Drawing.Brush brush)
    {
        byte[] array = BrushBytes.qnh((GradientCapableBrush)brush);
        this.WriteImageBrush(writer, resources, array, System.Drawing.RectangleF.Empty, System.Drawing.Drawing2D.WrapMode.Tile, null);
    }

    private void WriteTextureBrush(TextElementWriter writer, brw resources, System.Drawing.TextureBrush brush)
    {
        // The texture's image bytes come from the wrapper. Their pixel width and height, read back
        // from those bytes, become the viewport, and the brush's wrap mode and transform are
        // passed along.
        using (BrushWrapper wrapper = new BrushWrapper(brush))
        {
            byte[] array = StreamUtil2.buzh(wrapper);
            // Any exception while reading the size or writing the image is caught and dropped, so
            // WriteBrush returns normally.
            try
            {
                ScaledRectangle size = BiffStreamReader.adlq(array);
                System.Drawing.RectangleF rect = new System.Drawing.RectangleF(0f, 0f, (float)size.GetWidth(), (float)size.GetHeight());
                using (System.Drawing.Drawing2D.Matrix transform = brush.Transform)
                {
                    this.WriteImageBrush(writer, resources, array, rect, brush.WrapMode, transform);
                }
            }
            catch
            {
            }
        }
    }
}
