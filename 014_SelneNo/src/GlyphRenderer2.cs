/*
 * Draws a glyph run into a layered image in one of two ways. It either builds an editable text
 * layer with font, fill, stroke and matrix settings, or rasterizes the run with GDI+ and adds the
 * PNG as a new layer. Render calls layers.buim first and layers.buin last around whichever path
 * dpsb selects. Both paths read the same transform list from layers.buil, and both share one
 * typographic StringFormat whose per-run changes go only into clones.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using GarmenixGlyphs = Aspose.Rendering.GarmenixGlyphs;
using Color = SelneNo.Color;
using DrBrushType = Aspose.Drawing.DrBrushType;
using FontCapitals = Aspose.Drawing.FontCapitals;
using Rectangle = SelneNo.Rectangle;

internal sealed class GlyphRenderer2
{
    /// <summary>
    /// Supplies the transform list read by both paths, and is notified before and after each run.
    /// </summary>
    readonly LayerCollection layers;
    /// <summary>
    /// Shared by every run and never changed after construction; MeasureTrailingSpaces keeps
    /// trailing spaces in the drawn extent.
    /// </summary>
    readonly StringFormat stringFormat;

    public GlyphRenderer2(LayerCollection graphics)
    {
        layers = graphics;
        stringFormat = new StringFormat(StringFormat.GenericTypographic);
        stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
    }

    public void Render(PsdImage2 graphics, GarmenixGlyphs p)
    {
        // buim runs before and buin after the chosen path, both with the same run, and buin is
        // reached only if that path returns normally.
        layers.buim((IPathProvider)p);
        if (p.dpsb())
            RenderBitmap(graphics, p);
        else
            RenderTextLayer(graphics, p);
        layers.buin(p);
    }

    void RenderTextLayer(PsdImage2 graphics, GarmenixGlyphs p)
    {
        // Starts from identity and appends each transform, so the first transform in the list is
        // applied to points first.
        Transform2D transformImpl = new Transform2D();
        foreach (Transform2D transform in layers.buil())
            transformImpl.Multiply(transform, MatrixOrder.Append);

        // The run bounds are transformed here only to size the layer.
        RectangleF glyphsSize = p.dpry();
        glyphsSize = transformImpl.TransformRectangle(glyphsSize);

        // The layer box keeps the untransformed origin of dpry but is twice the absolute
        // transformed size, e.g. a transformed 50 by -20 becomes 100 by 40; Abs covers flipping
        // transforms.
        TextLayer graphicsImpl = graphics.AddTextLayer(p.qni(), new Rectangle((int) p.dpry().X, (int) p.dpry().Y, (int) (Math.Abs(glyphsSize.Width) * 2), (int) (Math.Abs(glyphsSize.Height) * 2)));

        EntryCollectionBase font = graphicsImpl.GetRenderer();
        // Every text setting below goes to the first entry returned by pzl.
        IDocumentMetadata textFragment = font.pzl()[0];
        EntryFormatter textFragmentText = textFragment.GetPageSettings();

        // Font settings apply only with a fill brush that is non-solid or solid but not
        // Color00000000.
        if (p.dpqx() != null)
        {
            if (p.dpqx().GetBrushType() != DrBrushType.Solid ||
                ((SolidBrushHolder)p.dpqx()).GetBrush() != ArgbColor.Color00000000)
            {
                // akei is the same value used as the em size and as the visibility threshold in
                // the bitmap path.
                textFragmentText.wlz(p.dpqv().akeh());
                textFragmentText.aytm(p.dpqv().akei());

                // Single style values are handled directly; a combined value such as Bold | Italic
                // sets each of its flags, and unknown bits throw.
                switch (p.dpqv().akec())
                {
                    case FontStyle.Regular:
                        break;
                    case FontStyle.Bold:
                        textFragmentText.ayuf(true);
                        break;
                    case FontStyle.Italic:
                        textFragmentText.ayuh(true);
                        break;
                    case FontStyle.Underline:
                        textFragmentText.ayuj(true);
                        break;
                    case FontStyle.Strikeout:
                        textFragmentText.ayul(true);
                        break;
                    default:
                        FontStyle style = p.dpqv().akec();
                        // For example, Bold | Underline passes this mask check and sets exactly
                        // ayuf and ayuj.
                        if ((style & ~(FontStyle.Bold | FontStyle.Italic | FontStyle.Underline | FontStyle.Strikeout)) != 0)
                            throw new ArgumentOutOfRangeException();
                        if ((style & FontStyle.Bold) != 0)
                            textFragmentText.ayuf(true);
                        if ((style & FontStyle.Italic) != 0)
                            textFragmentText.ayuh(true);
                        if ((style & FontStyle.Underline) != 0)
                            textFragmentText.ayuj(true);
                        if ((style & FontStyle.Strikeout) != 0)
                            textFragmentText.ayul(true);
                        break;
                }

                // Only SmallCaps is mapped; any other capitals value leaves the case mode
                // unchanged.
                if (p.dpqv().akef() == FontCapitals.SmallCaps)
                    textFragmentText.ayur(CaseMode.SmallCaps);
            }
        }

        // The stroke needs both the pen holder and its brush, and uses the same transparent-solid
        // test as the fill.
        if (p.dpra() != null && p.dpra().btlr() != null)
        {
            if (p.dpra().btlr().GetBrushType() != DrBrushType.Solid ||
                ((SolidBrushHolder)p.dpra().btlr()).GetBrush() != ArgbColor.Color00000000)
            {
                FillKind fillKind;
                // Maps the stroke brush to a fill kind before any stroke exists, so an unknown
                // brush type throws with nothing created.
                switch (p.dpra().btlr().GetBrushType())
                {
                    case DrBrushType.Solid:
                        fillKind = FillKind.Color;
                        break;
                    case DrBrushType.Hatch:
                    case DrBrushType.Texture:
                        fillKind = FillKind.Pattern;
                        break;
                    case DrBrushType.LinearGradient:
                    case DrBrushType.PathGradient:
                        fillKind = FillKind.Gradient;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                StrokeWrapper textFragmentBorderText = graphicsImpl.GetLayerTracker().cydb(fillKind);
                // The stroke width is truncated toward zero, e.g. 1.7 becomes 1.
                textFragmentBorderText.SetWidth((int) p.dprc());
                textFragmentBorderText.SetColor(ClipMode.Outside);

                // Only the red, green and blue of dpqz are passed; its alpha is not used.
                textFragment.GetPageSettings().ayub(Color.FromArgb(p.dpqz().GetRed(), p.dpqz().GetGreen(), p.dpqz().GetBlue()));
                switch (p.dpra().btlr().GetBrushType())
                {
                    // Only a solid stroke gets its color set on the cap node; pattern and gradient
                    // strokes keep whatever the cap already had.
                    case DrBrushType.Solid:
                        ((ColorFillNode)textFragmentBorderText.GetCap()).SetColor(Color.FromArgb(p.dpqz().GetRed(), p.dpqz().GetGreen(), p.dpqz().GetBlue()));
                        break;
                    case DrBrushType.Hatch:
                    case DrBrushType.Texture:
                    case DrBrushType.LinearGradient:
                    case DrBrushType.PathGradient:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        // Runs even when no fill or stroke was set, so every text layer gets this color from dpqw.
        textFragment.GetPageSettings().aytz(Color.FromArgb(p.dpqw().ToArgb()));

        // Reads the layer's six matrix values in the order ScaleX, ShearY, ShearX, ScaleY,
        // OffsetX, OffsetY, combines them with the layer transforms, and writes them back in the
        // same order.
        Transform2D charMatrixTransform = new Transform2D(
            (float) graphicsImpl.GetTransformMatrix()[0],
            (float) graphicsImpl.GetTransformMatrix()[1],
            (float) graphicsImpl.GetTransformMatrix()[2],
            (float) graphicsImpl.GetTransformMatrix()[3],
            (float) graphicsImpl.GetTransformMatrix()[4],
            (float) graphicsImpl.GetTransformMatrix()[5]);

        transformImpl.Multiply(charMatrixTransform);

        graphicsImpl.GetTransformMatrix()[0] = transformImpl.ScaleX;
        graphicsImpl.GetTransformMatrix()[1] = transformImpl.ShearY;
        graphicsImpl.GetTransformMatrix()[2] = transformImpl.ShearX;
        graphicsImpl.GetTransformMatrix()[3] = transformImpl.ScaleY;
        graphicsImpl.GetTransformMatrix()[4] = transformImpl.OffsetX;
        graphicsImpl.GetTransformMatrix()[5] = transformImpl.OffsetY;

        // Called last, after all text, stroke and matrix values are written.
        font.bavs();
    }

    void RenderBitmap(PsdImage2 graphics, GarmenixGlyphs p)
    {
        // Runs whose size value is below 0.1 produce no layer at all.
        if (p.dpqv().akei() < 0.1f)
            return;

        // One cleaner serves every font created for this run and is disposed in finally, even if
        // the bitmap cannot be made.
        FontFileCleaner fontCleaner = new FontFileCleaner();
        try
        {
            // The size comes from dprk truncated to whole pixels; a zero size makes the Bitmap
            // constructor throw an ArgumentException, which the catch below rewraps.
            using (Bitmap bitmap = new Bitmap((int) p.dprk().Width, (int) p.dprk().Height))
            {
                // At 96 dpi with Point units, one point draws as 96 / 72 = 1.333 pixels.
                bitmap.SetResolution(96, 96);
                bitmap.MakeTransparent();
                using (Graphics gBitmap = Graphics.FromImage(bitmap))
                {
                    gBitmap.PageUnit = GraphicsUnit.Point;
                    gBitmap.PageScale = 1;
                    var point = new PointF(p.dpro(), p.dprm());

                    // Sets the world transform before anything is drawn, so the text position and
                    // the outline path both go through it.
                    ApplyTransforms(gBitmap);

                    if (p.dpqx() != null)
                    {
                        if (p.dpqx().GetBrushType() != DrBrushType.Solid ||
                            ((SolidBrushHolder)p.dpqx()).GetBrush() != ArgbColor.Color00000000)
                        {
                            using (Brush brush = BrushConverter3.CreateBrush(p.dpqx()))
                            using (Font font = FontFactory.CreateFont(p.dpqv(), fontCleaner))
                            {
                                // A right-to-left run draws with a clone, so its flag never leaks
                                // into later runs.
                                StringFormat format = p.dpsb() ? CreateRunFormat(true) : stringFormat;

                                try
                                {
                                    gBitmap.DrawString(p.qni(), font, brush, point, format);
                                }
                                finally
                                {
                                    // Disposes only a clone and never the shared field.
                                    if (!ReferenceEquals(format, stringFormat))
                                        format.Dispose();
                                }
                            }
                        }
                    }
                    // The outline is drawn after the fill, so it lies on top of it.
                    if (p.dpra() != null && p.dpra().btlr() != null)
                    {
                        if (p.dpra().btlr().GetBrushType() != DrBrushType.Solid ||
                            ((SolidBrushHolder)p.dpra().btlr()).GetBrush() != ArgbColor.Color00000000)
                        {
                            using (GraphicsPath graphicsPath = new GraphicsPath())
                            {
                                // The outline uses the same direction and alignment as the fill.
                                using (Font font = FontFactory.CreateFont(p.dpqv(), fontCleaner))
                                using (StringFormat format = CreateRunFormat(p.dpsb()))
                                    graphicsPath.AddString(p.qni(), font.FontFamily, (int) font.Style, p.dpqv().akei(), point, format);
                                // The pen is built with the transform in effect when the outline
                                // is drawn.
                                using (Pen pen = PenFactory.CreatePen(p.dpra(), gBitmap.Transform))
                                    gBitmap.DrawPath(pen, graphicsPath);
                            }
                        }
                    }
                }

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // PNG keeps the transparent background; the stream is rewound so the layer
                    // reads it from the start.
                    bitmap.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
                    memoryStream.Position = 0;
                    PsdLayer pngImage = null;

                    try
                    {
                        // If creating or adding the layer throws, a created layer is disposed
                        // before rethrowing; on success it is not disposed here.
                        pngImage = new PsdLayer(memoryStream);
                        graphics.AddLayer(pngImage);
                    }
                    catch (Exception)
                    {
                        if (pngImage != null)
                            pngImage.Dispose();

                        throw;
                    }
                }
            }
        }
        catch (ArgumentException ex)
        {
            // Any ArgumentException from the bitmap work is rewrapped with a message built from
            // the dprk width, height and inner message, and keeps the original as its inner
            // exception.
            throw new ArgumentException(string.Format(StringTable.GetString(1523032768), p.dprk().Width, p.dprk().Height, ex.Message), ex);
        }
        finally
        {
            fontCleaner.Dispose();
        }
    }

    /// <summary>
    /// Clones the shared format; for a right-to-left run the clone gets the right-to-left flag and
    /// mirrored alignment. The caller disposes the clone.
    /// </summary>
    StringFormat CreateRunFormat(bool rightToLeft)
    {
        StringFormat format = (StringFormat) stringFormat.Clone();
        if (rightToLeft)
        {
            format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            // Mirrors the alignment by |value - 2|: Near (0) becomes Far (2), Center (1) stays,
            // Far becomes Near.
            format.Alignment = (StringAlignment) Math.Abs((int)format.Alignment - 2);
        }

        return format;
    }

    /// <summary>
    /// Each transform is prepended, so the last one in the list is applied to points first, the
    /// reverse of the text layer path.
    /// </summary>
    void ApplyTransforms(Graphics graphics)
    {
        foreach (Transform2D transform in layers.buil())
        {
            using (Matrix mtx = MatrixConverter.ToMatrix(transform))
                graphics.MultiplyTransform(mtx, MatrixOrder.Prepend);
        }
    }
}
