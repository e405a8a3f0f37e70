/*
 * Draws a page image through the pipeline when possible and a placeholder otherwise. Render asks
 * the rasterizer for its tiles and takes the first one whose width and height fit within the
 * writer's abkb and abkd values. That tile is rendered into a bitmap, JPEG-encoded and drawn at
 * the origin. If no tile fits, two crossing diagonals spanning the same extent are built through
 * the state builder and a dotted white pen is applied.
 */
using System;
using System.Drawing;

internal sealed class PageTiler
{
    private readonly FloatEntityWriter writer;
    private readonly GraphicsStateBuilder stateBuilder;
    private readonly GraphicsRenderPipeline pipeline;
    private readonly PenStyleApplier penApplier;
    private readonly ImageRasterizer2 rasterizer;

    /// <summary>
    /// All four collaborators are required and checked before any is stored; the rasterizer is
    /// created here instead of being passed in.
    /// </summary>
    public PageTiler(FloatEntityWriter writer, GraphicsStateBuilder stateBuilder, GraphicsRenderPipeline pipeline, PenStyleApplier penApplier)
    {
        if (writer == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522696664));
        }

        if (stateBuilder == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522696653));
        }

        if (pipeline == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522696630));
        }

        if (penApplier == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522696635));
        }

        this.writer = writer;
        this.stateBuilder = stateBuilder;
        this.pipeline = pipeline;
        this.penApplier = penApplier;
        rasterizer = new ImageRasterizer2();
    }

    public void Render()
    {
        if (!TryRenderTile())
        {
            DrawPlaceholder();
        }
    }

    private static PenStyle2 CreateDottedPen()
    {
        PenStyle2 pen = new PenStyle2(new ArgbColor(255, 255, 255), 1f);
        pen.SetDashStyle(System.Drawing.Drawing2D.DashStyle.Dot);
        return pen;
    }

    private bool TryRenderTile()
    {
        // Tiles are tried in the order the rasterizer returns them and the first that fits wins,
        // so that order decides which tile size is drawn.
        foreach (RenderTile tile in rasterizer.GetTiles())
        {
            if (writer.abkb() >= tile.zto() && writer.abkd() >= tile.ztq())
            {
                DrawTile(tile);
                return true;
            }
        }

        return false;
    }

    private void DrawTile(RenderTile tile)
    {
        using (Bitmap bitmap = CreateTileBitmap(tile))
        {
            // Encoding happens inside the using block because the bitmap is disposed when the
            // block ends; only its size is read after encoding.
            byte[] imageBytes = ImageConverter.ToJpegBytes(bitmap);
            pipeline.DrawImage(new PointF(0f, 0f), bitmap.Size, imageBytes);
        }
    }

    private Bitmap CreateTileBitmap(RenderTile tile)
    {
        // zto and ztq serve as the bitmap's width and height, the same values the fit test in
        // TryRenderTile compares.
        Bitmap bitmap = new Bitmap(tile.zto(), tile.ztq());
        rasterizer.Render(bitmap, null!, null!);
        return bitmap;
    }

    private void DrawPlaceholder()
    {
        stateBuilder.BeginPath();
        // The two lines form an X from corner to corner; for extents of 100 by 50 they run from
        // (0,0) to (100,50) and from (0,50) to (100,0).
        stateBuilder.MoveTo(0f, 0f);
        stateBuilder.LineTo(writer.abkb(), writer.abkd());
        stateBuilder.MoveTo(0f, writer.abkd());
        stateBuilder.LineTo(writer.abkb(), 0f);
        stateBuilder.RestoreState();
        penApplier.Apply(CreateDottedPen());
        stateBuilder.SetFontName(StringTable.GetString(1522696620));
        stateBuilder.ClosePath();
    }
}
