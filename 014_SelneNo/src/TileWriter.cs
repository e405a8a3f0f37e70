/*
 * Draws a tile either as a preview image or as a placeholder. Render tries the preview collection
 * first: the first image whose width and height both fit the area reported by propertyWriter is
 * rasterized into a Bitmap, encoded as JPEG and drawn at the origin by renderer. If no image fits,
 * DrawPlaceholder builds a crossed path through operationWriter, applies a dotted white stroke,
 * sets a font and saves the state. All four collaborators are required at construction, and the
 * preview collection is created by the constructor and only read afterwards.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class TileWriter
{
    private readonly FloatPropertyWriter propertyWriter;

    private readonly GraphicsOperationWriter operationWriter;

    private readonly CadGraphicsRenderer renderer;

    private readonly StrokeStyler strokeStyler;

    private readonly PreviewImageCollection previewImages;

    public TileWriter(FloatPropertyWriter propertyWriter,
                      GraphicsOperationWriter operationWriter,
                      CadGraphicsRenderer renderer,
                      StrokeStyler strokeStyler)
    {
        if (propertyWriter == null) throw new ArgumentNullException(StringDecoder.DecodeString(312989639));
        if (operationWriter == null) throw new ArgumentNullException(StringDecoder.DecodeString(312989658));
        if (renderer == null) throw new ArgumentNullException(StringDecoder.DecodeString(312989649));
        if (strokeStyler == null) throw new ArgumentNullException(StringDecoder.DecodeString(312989668));
        this.propertyWriter = propertyWriter;
        this.operationWriter = operationWriter;
        this.renderer = renderer;
        this.strokeStyler = strokeStyler;
        previewImages = new PreviewImageCollection();
    }

    public void Render()
    {
        if (!TryDrawPreview())
        {
            DrawPlaceholder();
        }
    }

    private static StrokeStyle CreateDottedStroke()
    {
        // Opaque-looking white (255, 255, 255) at width 1, with a dotted dash style.
        StrokeStyle stroke = new StrokeStyle(new ArgbColor(255, 255, 255), 1f);
        stroke.SetDashStyle(DashStyle.Dot);
        return stroke;
    }

    private bool TryDrawPreview()
    {
        // The first image that fits wins, in enumeration order, not the best fit. For an area of
        // 100x80 with images 120x60 and then 90x70, the first is too wide, so 90x70 is drawn.
        foreach (RawPixelSource image in previewImages.GetImages())
        {
            if (propertyWriter.GetWidth() >=
                image.GetWidth())
            {
                if (propertyWriter.GetHeight() >=
                    image.GetHeight()) {
                    DrawPreview(image);
                    return true;
                }
            }
        }
        return false;
    }

    private void DrawPreview(RawPixelSource image)
    {
        // The using block disposes the bitmap only after its JPEG bytes and size have been handed
        // to the renderer.
        using (Bitmap bitmap = CreateBitmap(image))
        {
            var jpegBytes = ImageConversions.ToJpegBytes(bitmap);
            renderer.DrawImage(new PointF(0, 0),
                               bitmap.Size,
                               jpegBytes);
        }
    }

    private Bitmap CreateBitmap(RawPixelSource image)
    {
        // The bitmap is sized from the chosen image, and the collection's DrawTo then paints into
        // it with both extra arguments null.
        Bitmap bitmap = new Bitmap(
                                   image.GetWidth(),
                                   image.GetHeight());
        previewImages.DrawTo(bitmap, null, null);
        return bitmap;
    }

    private void DrawPlaceholder()
    {
        // Two diagonals, (0,0) to (w,h) and (0,h) to (w,0), form an X over the full area reported
        // by propertyWriter before Fill is called.
        operationWriter.BeginPath();
        operationWriter.MoveTo(0,
                               0);
        operationWriter.LineTo(
                               propertyWriter.GetWidth(),
                               propertyWriter.GetHeight());
        operationWriter.MoveTo(0,
                               propertyWriter.
                               GetHeight());
        operationWriter.LineTo(
                               propertyWriter.
                               GetWidth(),
                               0);
        operationWriter.Fill();
        strokeStyler.Apply(
                           CreateDottedStroke());
        operationWriter.SetFont(
                                StringDecoder.
                                DecodeString(312989691));
        operationWriter.SaveState();
    }
}
