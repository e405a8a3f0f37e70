/*
 * Builds a square raster tile of straight hatch lines for a pen. The constructor stores line
 * spacing and angle and sizes the tile; for angles off the axes it snaps both tile sides to whole
 * multiples of the axis-measured spacing, recomputes angle and spacing from those sides, and
 * rescales custom dash lengths. BuildBytes later draws horizontal and vertical lines at that
 * spacing on a larger canvas, applies the angle about its centre, crops the page-sized middle and
 * returns it as BMP bytes, relying on the fields and page size the constructor set.
 */
using System;
using System.IO;
using System.Linq;
using ZenviNor.Primitives;

internal sealed class PatternTile : CachedBufferBase
{
    /// <summary>
    /// Tile side over cellVerticalCount; only its parity is read, to put lines on or off the
    /// centre.
    /// </summary>
    private int alternateWeightLines;
    /// <summary>
    /// Pen from CreateFormat; every line is drawn with it and its custom dashes are rescaled in
    /// place.
    /// </summary>
    private Pen4 stepPen;
    /// <summary>
    /// Hatch angle in degrees, kept in [0, 360).
    /// </summary>
    private float stepSize;
    /// <summary>
    /// Pixel distance between neighbouring lines; recomputed for angles off the axes.
    /// </summary>
    private float cellSize;
    /// <summary>
    /// Line spacing measured along an axis, in whole pixels; both tile sides are snapped to
    /// multiples of it.
    /// </summary>
    private int cellVerticalCount;
    internal PatternTile(float width, float height, PenSettings knownHatch)
    {
        // Base tile length; a custom dash adds the pattern sum and scales by pen width, e.g. {2,
        // 1} at width 2 gives (40 + 3) * 2 = 86.
        float delta = 40;
        if (knownHatch.GetDashStyle() == LineDashStyle.Custom)
        {
            foreach (float ds in knownHatch.GetDashPattern())
            {
                delta += ds;
            }
            delta *= knownHatch.GetWidth();
        }

        float scale = delta;
        // Keeps the tile at least ten spacings long: spacing 10 and delta 40 give 4 < 10, so scale
        // becomes 100.
        if (scale / width < 10)
        {
            scale = width * 10;
        }

        knownHatch.SetStartCap(LineCap3.Square);
        knownHatch.SetEndCap(LineCap3.Square);
        TrySetLeftYStartPoint(width);
        TrySetTopXStartPoint(height);
        // -30 % 360 stays -30 in C#, so the next step adds 360 to give 330.
        TrySetTopXStartPoint(this.GetTopXStartPoint() % 360);
        if (this.GetTopXStartPoint() < 0)
        {
            this.TrySetTopXStartPoint(this.GetTopXStartPoint() + 360);
        }

        this.SetHatchStyles(this.CreateFormat(knownHatch));

        // The cast binds before %, giving 0 to 89; a multiple of 90 keeps the plain scale-by-scale
        // page.
        int hatchAngle = (int)this.GetTopXStartPoint() % 90;
        int sideHeight = (int)Math.Round(scale);
        int sideWidth = (int)Math.Round(scale);
        this.SetPageSize(new PixelPoint(sideWidth, sideHeight));

        switch (hatchAngle)
        {
            case 0:
            case 90:
                break;
            default:
                // Folds to at most 45 degrees; the fold is undone when the angle is stored back.
                int halfAngle = hatchAngle > 45 ? 90 - hatchAngle : hatchAngle;
                // Example used below: spacing 10, angle 30, scale 100 gives round(10 / cos 30) =
                // round(11.547) = 12.
                SetCellVerticalCount((int)Math.Round(width / Math.Cos(halfAngle * (Math.PI / 180))));
                sideHeight = (int)Math.Round(scale * Math.Sin(halfAngle * (Math.PI / 180)));
                // Rounds to the nearest multiple, ties down, never below one: 50 over 12 is 4
                // remainder 2, so 48.
                int temp = sideHeight / GetCellVerticalCount();
                if ((sideHeight % GetCellVerticalCount()) * 2 > GetCellVerticalCount())
                {
                    temp++;
                }

                if (temp == 0)
                {
                    temp++;
                }

                sideHeight = temp * GetCellVerticalCount();
                // 48 / sin 30 = 96 along the line, and round(96 * cos 30) = 83, which snaps to 84.
                float scaledHeight = (float)(sideHeight / Math.Sin(halfAngle * (Math.PI / 180)));
                sideWidth = (int)Math.Round(scaledHeight * Math.Cos(halfAngle * (Math.PI / 180)));
                temp = sideWidth / GetCellVerticalCount();
                if ((sideWidth % GetCellVerticalCount()) * 2 > GetCellVerticalCount())
                {
                    temp++;
                }

                if (temp == 0)
                {
                    temp++;
                }

                sideWidth = temp * GetCellVerticalCount();
                // atan(48 / 84) is about 29.745 degrees, so the spacing becomes 12 * cos(29.745) ≈
                // 10.42 and the stored angle 29.745.
                float adjustedAngle = (float)(Math.Atan(sideHeight / (float)sideWidth) * (180 / Math.PI));
                TrySetLeftYStartPoint((float)(GetCellVerticalCount() * Math.Cos(adjustedAngle * (Math.PI / 180))));
                TrySetTopXStartPoint(((int)GetTopXStartPoint() / 90) * 90 + ((hatchAngle > 45)
                    ? 90 - adjustedAngle
                    : adjustedAngle));
                // A side over the DefaultSize limit is set to that limit and the other scaled by
                // the same ratio in integer arithmetic.
                int maxWidth = sideHeight;
                if (maxWidth > DefaultSize().GetY())
                {
                    PixelPoint test = DefaultSize();
                    int newWidth = test.GetY();
                    sideWidth *= newWidth;
                    sideWidth /= sideHeight;
                    sideHeight = newWidth;
                }

                int maxHeight = sideWidth;
                if (maxHeight > DefaultSize().GetX())
                {
                    PixelPoint test = DefaultSize();
                    int newHeight = test.GetX();
                    sideHeight *= newHeight;
                    sideHeight /= sideWidth;
                    sideWidth = newHeight;
                }

                // Square page of the larger side, 84 here, with 84 / 12 = 7 spacings across.
                int maxPositionValues = Math.Max(sideHeight, sideWidth);
                this.SetAlternateWeightLines(maxPositionValues / this.GetCellVerticalCount());
                this.SetPageSize(new PixelPoint(maxPositionValues, maxPositionValues));
                // Each custom dash is scaled by (diagonal / repeats) / delta, where repeats is how
                // many delta lengths fit the rounded diagonal, at least one: round(sqrt(84² +
                // 48²)) = 97, 97 / 40 gives 2, factor 48.5 / 40.
                scaledHeight =
                    (float) Math.Round(Math.Sqrt(Math.Pow(sideWidth, 2) + Math.Pow(sideHeight, 2)));
                if (this.GetHatchStyles().GetDashStyle() == LineDashStyle.Custom &&
                    this.GetHatchStyles().GetDashPattern().Length > 0)
                {
                    int tempCount = (int)(scaledHeight / delta);
                    if (tempCount == 0)
                    {
                        tempCount++;
                    }

                    scaledHeight /= tempCount;
                    float[] dashSize = this.GetHatchStyles().GetDashPattern();
                    float[] newDashSize = new float[dashSize.Length];
                    for (int i = 0; i < dashSize.Length; i++)
                    {
                        newDashSize[i] = dashSize[i] * scaledHeight / delta;
                    }

                    this.GetHatchStyles().SetDashPattern(newDashSize);
                }

                break;
        }
    }

    private int GetCellVerticalCount()
    {
        return cellVerticalCount;
    }

    private void SetCellVerticalCount(int value)
    {
        cellVerticalCount = value;
    }
    
    private Pen4 GetHatchStyles()
    {
        return stepPen;
    }
    
    private void SetHatchStyles(Pen4 value)
    {
        stepPen = value;
    }

    /// <summary>
    /// TopXStartPoint reads and writes stepSize, the angle; LeftYStartPoint reads and writes
    /// cellSize, the spacing.
    /// </summary>
    private float GetTopXStartPoint()
    {
        return stepSize;
    }
    
    private void TrySetTopXStartPoint(float value)
    {
        stepSize = value;
    }

    private float GetLeftYStartPoint()
    {
        return cellSize;
    }

    private void TrySetLeftYStartPoint(float value)
    {
        cellSize = value;
    }
    
    private int GetAlternateWeightLines()
    {
        return alternateWeightLines;
    }
    
    private void SetAlternateWeightLines(int value)
    {
        alternateWeightLines = value;
    }

    /// <summary>
    /// The canvas side is the page diagonal, so lines turned by any angle still cover the centre
    /// crop: an 84 by 84 page gives 119.
    /// </summary>
    protected override byte[] BuildBytes()
    {
        PixelPoint penSize = this.PageSize();
        double width = Math.Pow(penSize.GetX(), 2);
        penSize = this.PageSize();
        int diagonal = (int) Math.Round(Math.Sqrt(width + Math.Pow(penSize.GetY(), 2)));
        RasterImage3 line = new RasterImage3(diagonal, diagonal);
        byte[] pixelData;
        try
        {
            using (RenderBridge graph = RenderBridge.FromHandle(line))
            {
                graph.Attach(Color2.fgmq());
                graph.SetStyle(Image2.HighQuality);
                graph.SetBounds(Clip.HighQualityBicubic);

                // Hide takes the angle between moves to the centre and back, so it acts about the
                // centre; a zero angle skips it.
                if (this.GetTopXStartPoint() > 0)
                {
                    float offsetX = line.GetWidth() / 2f;
                    float offsetY = line.GetHeight() / 2f;
                    graph.Pan(offsetX, offsetY);
                    graph.Hide(this.GetTopXStartPoint());
                    graph.Pan(-offsetX, -offsetY);
                }

                // Even alternateWeightLines puts lines half a spacing off centre, odd puts one
                // through it; this pass steps toward larger y.
                float stepSizeFloat = line.GetHeight() / 2f - ((this.GetAlternateWeightLines() % 2 == 0) ? this.GetLeftYStartPoint() / 2 : 0);
                graph.Connect(GetHatchStyles(), new Offset2D(0f, stepSizeFloat), new Offset2D(line.GetWidth(), stepSizeFloat));
                stepSizeFloat = stepSizeFloat + this.GetLeftYStartPoint();
                while (stepSizeFloat < line.GetHeight())
                {
                    graph.Connect(GetHatchStyles(), new Offset2D(0f, stepSizeFloat), new Offset2D(line.GetWidth(), stepSizeFloat));
                    stepSizeFloat = stepSizeFloat + this.GetLeftYStartPoint();
                }

                // Same start, stepping toward smaller y while above zero and skipping the start
                // line already drawn.
                stepSizeFloat = line.GetHeight() / 2f - ((this.GetAlternateWeightLines() % 2 == 0) ? this.GetLeftYStartPoint() / 2 : 0);
                stepSizeFloat = stepSizeFloat - this.GetLeftYStartPoint();
                while (stepSizeFloat > 0)
                {
                    graph.Connect(GetHatchStyles(), new Offset2D(0f, stepSizeFloat), new Offset2D(line.GetWidth(), stepSizeFloat));
                    stepSizeFloat = stepSizeFloat - this.GetLeftYStartPoint();
                }

                // The same two passes repeat for vertical lines.
                stepSizeFloat = line.GetWidth() / 2f - ((this.GetAlternateWeightLines() % 2 == 0) ? this.GetLeftYStartPoint() / 2 : 0);
                graph.Connect(GetHatchStyles(), new Offset2D(stepSizeFloat, 0f), new Offset2D(stepSizeFloat, line.GetHeight()));
                stepSizeFloat = stepSizeFloat + this.GetLeftYStartPoint();
                while (stepSizeFloat < line.GetWidth())
                {
                    graph.Connect(GetHatchStyles(), new Offset2D(stepSizeFloat, 0f), new Offset2D(stepSizeFloat, line.GetHeight()));
                    stepSizeFloat = stepSizeFloat + this.GetLeftYStartPoint();
                }

                stepSizeFloat = line.GetWidth() / 2f - ((this.GetAlternateWeightLines() % 2 == 0) ? this.GetLeftYStartPoint() / 2 : 0);
                stepSizeFloat = stepSizeFloat - this.GetLeftYStartPoint();
                while (stepSizeFloat > 0)
                {
                    graph.Connect(GetHatchStyles(), new Offset2D(stepSizeFloat, 0f), new Offset2D(stepSizeFloat, line.GetHeight()));
                    stepSizeFloat = stepSizeFloat - this.GetLeftYStartPoint();
                }
            }

            // Crops a page-sized rectangle centred in the canvas.
            float halfWidth = line.GetWidth() / 2f;
            penSize = this.PageSize();
            float left = halfWidth - (penSize.GetX() / 2f);
            float halfHeight = line.GetHeight() / 2f;
            penSize = this.PageSize();
            float top = halfHeight - (penSize.GetY() / 2f);
            penSize = this.PageSize();
            FloatRect hatchRectangle = new FloatRect(left, top, penSize.GetX(), penSize.GetY());
            RasterImage3 img = line.CloneRegionFromBounds(hatchRectangle, line.GetHandle());
            try
            {
                // Stream, crop and canvas are each disposed in finally blocks, so an encoding
                // failure still releases them.
                MemoryStream stream = new MemoryStream();
                try
                {
                    img.Write6(stream, ImageFormatId.GetBmp());
                    pixelData = stream.ToArray();
                }
                finally
                {
                    stream.Dispose();
                }
            }
            finally
            {
                if (img != null)
                {
                    img.Dispose();
                }
            }
        }
        finally
        {
            line.Dispose();
        }

        return pixelData;
    }
}
