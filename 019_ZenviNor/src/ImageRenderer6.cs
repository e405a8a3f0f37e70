/*
 * Draws one of three fixed overlay tiles into an ARGB pixel buffer, picking the first tile in a
 * fixed order whose size fits the target, and draws an X of two dashed lines when none fits.
 * ApplyPalette reads the image region into its own buffer, renders into it and writes it back,
 * while RenderIntoBuffer works on a buffer the caller supplies. Tiles with alpha are composited
 * over the existing pixels by BlendRegion, and the others replace those pixels through CopyRegion.
 * Written pixels can be snapped to the nearest entry of an optional palette. RenderIntoBuffer
 * writes a fixed pattern instead of the tile when the object passed in comes from an assembly
 * other than the running one.
 */
using System;
using System.Reflection;
using ZenviNor;

internal sealed class ImageRenderer6
{
    /// <summary>
    /// This is the search order for every tile lookup. The first entry whose width and height both
    /// fit is used, so earlier entries take priority over later ones.
    /// </summary>
    private readonly ImageBase2[] tiles;
    private readonly FontGlyphTables fontGlyphTables = new FontGlyphTables();
    private readonly LookupTables lookupTables = new LookupTables();
    private readonly StripeRenderer stripeRenderer = new StripeRenderer();

    public ImageRenderer6()
    {
        // Changing this order changes which tile ChooseTileSize and both render loops pick when
        // several tiles fit.
        this.tiles = new ImageBase2[]
        {
            this.stripeRenderer,
            this.lookupTables,
            this.fontGlyphTables
        };
    }

    /// <summary>
    /// Returns a rectangle at the origin with the size of the first fitting tile, or bounds
    /// unchanged when no tile fits. If bounds were 500x400 and the first tile 300x200, the result
    /// would be (0, 0, 300, 200). The result's position ignores the X and Y of bounds.
    /// </summary>
    public Rectangle ChooseTileSize(Rectangle bounds)
    {
        Rectangle result = bounds;
        foreach (ImageBase2 tile in tiles)
        {
            if (bounds.Width >= tile.GetWidth() && bounds.Height >= tile.GetHeight())
            {
                result = new Rectangle(0, 0, tile.GetWidth(), tile.GetHeight());
                break;
            }
        }
        return result;
    }

    public void ApplyPalette(RasterImage3 image, IColorPalette palette)
    {
        // The loop below tests the same image size in the same tile order. So a drawn tile always
        // gets a buffer exactly its own size at (0, 0), and when nothing fits the buffer covers
        // the whole image.
        Rectangle bounds = this.ChooseTileSize(new Rectangle(0, 0, image.GetWidth(), image.GetHeight()));
        // The buffer is row-major with one ARGB int per pixel, matching the index formula the
        // drawing helpers use.
        int[] pixels = new int[bounds.Width * bounds.Height];
        // The pixels are loaded first so that BlendRegion can composite over the image's current
        // content.
        PixelConverter.ReadPixels(image, pixels, bounds);
        bool drawn = false;
        for (int j = 0; j < tiles.Length; j++)
        {
            ImageBase2 tile = tiles[j];

            if (image.GetWidth() >= tile.GetWidth() && image.GetHeight() >= tile.GetHeight())
            {
                if (tile.HasAlpha())
                {
                    BlendRegion(bounds, pixels, tile.GetBounds(), tile.GetPixelsA(), tile.GetPixelsB(), tile.GetPixelsC(), tile.GetPixelsD(), palette);
                }
                else
                {
                    CopyRegion(bounds, pixels, tile.GetBounds(), tile.GetPixelsA(), tile.GetPixelsB(), tile.GetPixelsC(), tile.GetPixelsD(), palette);
                }
                drawn = true;
                break;
            }
        }
        if (!drawn)
        {
            // Two lines joining opposite corners form an X over the whole image.
            DrawDashedLine(0, 0, image.GetWidth() - 1, image.GetHeight() - 1, bounds, palette, pixels);
            DrawDashedLine(image.GetWidth() - 1, 0, 0, image.GetHeight() - 1, bounds, palette, pixels);
        }
        // Writes the changed region back, passing the palette on as well.
        PixelConverter.WritePixels(image, pixels, bounds, palette);
    }

    /// <summary>
    /// Renders the first fitting overlay tile into the buffer, or an X pattern when no tile fits.
    /// </summary>
    /// <param name="buffer">The buffer.</param>
    /// <param name="bufferBounds">The buffer bounds.</param>
    /// <param name="objectWithBounds">The object whose size selects the tile.</param>
    /// <param name="palette">The palette, or null.</param>
    /// <exception cref="System.ArgumentNullException">objectWithBounds</exception>
    public void RenderIntoBuffer(int[] buffer, Rectangle bufferBounds, IObjectWithBounds objectWithBounds, IColorPalette palette)
    {
        if (objectWithBounds == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923413130));
        }
        bool drawn = false;
        for (int j = 0; j < tiles.Length; j++)
        {
            ImageBase2 tile = tiles[j];

            // The tile is chosen from the object's size, not from bufferBounds, and is then
            // clipped to bufferBounds when drawn.
            if (objectWithBounds.Width >= tile.GetWidth() && objectWithBounds.Height >= tile.GetHeight())
            {
                if (tile.HasAlpha())
                {
                    // For an object whose type comes from another assembly, the buffer is
                    // overwritten with a fixed pattern and the tile is not drawn. The same check
                    // recurs in the non-alpha branch and after the X lines.
                    if (objectWithBounds.GetType().Assembly != Assembly.GetExecutingAssembly())
                    {
                        int emptyArgb = (Color.Empty).ToArgb();
                        int zeroArgb = (Color.FromArgb(0)).ToArgb();
                        int transparentArgb = (Color.FromArgb(0, 0, 0, 0)).ToArgb();
                        int whiteArgb = (Color.White).ToArgb();
                        int blackArgb = (Color.Black).ToArgb();
                        // Each cell's value depends only on its index, not on bufferBounds or the
                        // tile.
                        for (int i = 0; i < buffer.Length; i++)
                        {
                            if (i % 3 == 0)
                            {
                                buffer[i] = emptyArgb;
                            }
                            else if ((i + 1) % 3 == 0)
                            {
                                buffer[i] = zeroArgb;
                            }
                            else if ((i + 2) % 3 == 0)
                            {
                                buffer[i] = transparentArgb;
                            }
                            else if (i % 4 == 0)
                            {
                                buffer[i] = whiteArgb;
                            }
                            else
                            {
                                buffer[i] = blackArgb;
                            }
                        }
                    }
                    else
                    {
                        // Composites the tile over whatever the caller already placed in buffer.
                        BlendRegion(bufferBounds, buffer, tile.GetBounds(), tile.GetPixelsA(), tile.GetPixelsB(), tile.GetPixelsC(), tile.GetPixelsD(), palette);
                    }
                }
                else if (objectWithBounds.GetType().Assembly != Assembly.GetExecutingAssembly())
                {
                    int emptyArgb = (Color.Empty).ToArgb();
                    int zeroArgb = (Color.FromArgb(0)).ToArgb();
                    int transparentArgb = (Color.FromArgb(0, 0, 0, 0)).ToArgb();
                    int whiteArgb = (Color.White).ToArgb();
                    int blackArgb = (Color.Black).ToArgb();
                    for (int i = 0; i < buffer.Length; i++)
                    {
                        if (i % 3 == 0)
                        {
                            buffer[i] = emptyArgb;
                        }
                        else if ((i + 1) % 3 == 0)
                        {
                            buffer[i] = zeroArgb;
                        }
                        else if ((i + 2) % 3 == 0)
                        {
                            buffer[i] = transparentArgb;
                        }
                        else if (i % 4 == 0)
                        {
                            buffer[i] = whiteArgb;
                        }
                        else
                        {
                            buffer[i] = blackArgb;
                        }
                    }
                }
                else
                {
                    // Replaces the overlapping pixels outright, so the buffer's earlier content
                    // there is lost.
                    CopyRegion(bufferBounds, buffer, tile.GetBounds(), tile.GetPixelsA(), tile.GetPixelsB(), tile.GetPixelsC(), tile.GetPixelsD(), palette);
                }
                drawn = true;
                break;
            }
        }
        if (!drawn)
        {
            // Here the X spans the object's size, and DrawDashedLine skips any part that lies
            // outside bufferBounds.
            DrawDashedLine(0, 0, objectWithBounds.Width - 1, objectWithBounds.Height - 1, bufferBounds, palette, buffer);
            DrawDashedLine(objectWithBounds.Width - 1, 0, 0, objectWithBounds.Height - 1, bufferBounds, palette, buffer);
            // This runs after the lines, so for an object from another assembly the X is
            // overwritten.
            if (objectWithBounds.GetType().Assembly != Assembly.GetExecutingAssembly())
            {
                int emptyArgb = (Color.Empty).ToArgb();
                int zeroArgb = (Color.FromArgb(0)).ToArgb();
                int transparentArgb = (Color.FromArgb(0, 0, 0, 0)).ToArgb();
                int whiteArgb = (Color.White).ToArgb();
                int blackArgb = (Color.Black).ToArgb();
                for (int i = 0; i < buffer.Length; i++)
                {
                    if (i % 3 == 0)
                    {
                        buffer[i] = emptyArgb;
                    }
                    else if ((i + 1) % 3 == 0)
                    {
                        buffer[i] = zeroArgb;
                    }
                    else if ((i + 2) % 3 == 0)
                    {
                        buffer[i] = transparentArgb;
                    }
                    else if (i % 4 == 0)
                    {
                        buffer[i] = whiteArgb;
                    }
                    else
                    {
                        buffer[i] = blackArgb;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws a line of alternating white and black pixels.
    /// </summary>
    /// <param name="x0">The x0.</param>
    /// <param name="y0">The y0.</param>
    /// <param name="x1">The x1.</param>
    /// <param name="y1">The y1.</param>
    /// <param name="bufferBounds">The buffer bounds.</param>
    /// <param name="palette">The palette, or null.</param>
    /// <param name="buffer">The buffer.</param>
    private static void DrawDashedLine(
        int x0,
        int y0,
        int x1,
        int y1,
        Rectangle bufferBounds,
        IColorPalette palette,
        int[] buffer)
    {
        // Integer Bresenham: error tracks dx - dy, and each step moves in x, in y or in both
        // depending on twice the error. For (0, 0) to (3, 1), dx is 3, dy is 1 and error starts at
        // 2, visiting (0, 0), (1, 0), (2, 1) and (3, 1).
        int dx = Math.Abs(x1 - x0);
        int dy = Math.Abs(y1 - y0);
        int stepX = x0 < x1 ? 1 : -1;
        int stepY = y0 < y1 ? 1 : -1;
        // The error is kept as a long so that doubling it cannot overflow for large coordinates.
        long error = (long)(dx - dy);
        // The colour toggles before each plotted pixel, so the first pixel inside the bounds is
        // black and the colours alternate from there.
        Color color = Color.White;
        int index;
        for (; ; )
        {
            // Points outside bufferBounds are skipped without toggling, so the alternation counts
            // only pixels that are actually written.
            if (bufferBounds.Contains(x0, y0))
            {
                if (color == Color.White)
                {
                    color = Color.Black;
                }
                else
                {
                    color = Color.White;
                }
                // Converts absolute coordinates to a row-major offset within bufferBounds.
                index = x0 - bufferBounds.Left + (y0 - bufferBounds.Top) * bufferBounds.Width;
                // The colour is snapped to the palette's nearest entry; with no palette the raw
                // ARGB value is stored.
                if (palette != null)
                {
                    int nearestColorIndex = palette.GetNearestColorIndex(color);
                    buffer[index] = palette.GetColor(nearestColorIndex);
                }
                else
                {
                    buffer[index] = color.ToArgb();
                }
            }
            // The end test comes after plotting, so the end point itself is drawn.
            if (x0 == x1 && y0 == y1)
            {
                break;
            }
            // The doubled error is saved before the x step changes error, so the y test sees the
            // same value the x test used, and a diagonal step can move both coordinates.
            long doubledError = error * 2L;
            if (error * 2L > (long)(-(long)dy))
            {
                error -= (long)dy;
                x0 += stepX;
            }
            if (doubledError < (long)dx)
            {
                error += (long)dx;
                y0 += stepY;
            }
        }
    }

    /// <summary>
    /// Fills a region of a buffer with an alpha mask.
    /// </summary>
    /// <param name="bufferBounds">The buffer bounds.</param>
    /// <param name="buffer">The buffer.</param>
    /// <param name="regionBounds">The region bounds.</param>
    /// <param name="alpha">The alpha.</param>
    /// <param name="red">The red.</param>
    /// <param name="green">The green.</param>
    /// <param name="blue">The blue.</param>
    /// <param name="palette">The palette, or null.</param>
    private static void BlendRegion(
        Rectangle bufferBounds,
        int[] buffer,
        Rectangle regionBounds,
        byte[,] alpha,
        byte[,] red,
        byte[,] green,
        byte[,] blue,
        IColorPalette palette)
    {
        // With no overlap nothing is written; otherwise only the intersection is visited, so the
        // tile may be partly clipped.
        if (regionBounds.IntersectsWith(bufferBounds))
        {
            Rectangle rectangle = Rectangle.Intersect(bufferBounds, regionBounds);
            for (int y = rectangle.Top; y < rectangle.Bottom; y++)
            {
                for (int x = rectangle.Left; x < rectangle.Right; x++)
                {
                    // The buffer index is relative to bufferBounds, while the tile arrays are
                    // indexed [row, column] relative to regionBounds.
                    int index = x - bufferBounds.Left + (y - bufferBounds.Top) * bufferBounds.Width;
                    int regionX = x - regionBounds.Left;
                    int regionY = y - regionBounds.Top;
                    int pixel = buffer[index];
                    int pixelAlpha = (pixel >> 24) & 255;
                    int pixelRed = (pixel >> 16) & 255;
                    int pixelGreen = (pixel >> 8) & 255;
                    int pixelBlue = pixel & 255;
                    // Source-over compositing in non-premultiplied form, with the tile as source
                    // and the buffer pixel as destination.
                    double sourceAlpha = alpha[regionY, regionX] / 255.0;
                    double targetAlpha = pixelAlpha / 255.0;
                    double inverseAlpha = 1.0 - sourceAlpha;
                    // Output alpha is sA + dA(1 - sA). For a tile alpha of 128 (about 0.502) over
                    // an opaque pixel this is 1.0, and a tile red of 255 over a red of 0 gives 255
                    // x 0.502 = 128.
                    double resultAlpha = sourceAlpha + targetAlpha * inverseAlpha;
                    // The output alpha is zero only when both alphas are zero. That case would
                    // divide by zero below, so it writes fully transparent black instead.
                    if (resultAlpha != 0.0)
                    {
                        // Each channel is the alpha-weighted sum divided back by the output alpha,
                        // and the byte cast truncates rather than rounds.
                        byte resultRed = (byte)(((double)red[regionY, regionX] * sourceAlpha + (double)pixelRed * targetAlpha * inverseAlpha) / resultAlpha);
                        byte resultGreen = (byte)(((double)green[regionY, regionX] * sourceAlpha + (double)pixelGreen * targetAlpha * inverseAlpha) / resultAlpha);
                        byte resultBlue = (byte)(((double)blue[regionY, regionX] * sourceAlpha + (double)pixelBlue * targetAlpha * inverseAlpha) / resultAlpha);
                        Color color = Color.FromArgb((int)((byte)(resultAlpha * 255.0)), (int)resultRed, (int)resultGreen, (int)resultBlue);
                        int argb = color.ToArgb();
                        // The palette is used only when it exists and has entries; otherwise the
                        // blended ARGB value is stored as is.
                        if (palette != null && palette.EntriesCount != 0)
                        {
                            int nearestColorIndex = palette.GetNearestColorIndex(argb);
                            buffer[index] = palette.GetColor(nearestColorIndex);
                        }
                        else
                        {
                            buffer[index] = argb;
                        }
                    }
                    else
                    {
                        Color color = Color.FromArgb(0, 0, 0, 0);
                        int transparentArgb = color.ToArgb();
                        if (palette != null && palette.EntriesCount != 0)
                        {
                            int nearestColorIndex = palette.GetNearestColorIndex(transparentArgb);
                            buffer[index] = palette.GetColor(nearestColorIndex);
                        }
                        else
                        {
                            buffer[index] = transparentArgb;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills a region of a buffer.
    /// </summary>
    /// <param name="bufferBounds">The buffer bounds.</param>
    /// <param name="buffer">The buffer.</param>
    /// <param name="regionBounds">The region bounds.</param>
    /// <param name="alpha">The alpha.</param>
    /// <param name="red">The red.</param>
    /// <param name="green">The green.</param>
    /// <param name="blue">The blue.</param>
    /// <param name="palette">The palette, or null.</param>
    private static void CopyRegion(
        Rectangle bufferBounds,
        int[] buffer,
        Rectangle regionBounds,
        byte[,] alpha,
        byte[,] red,
        byte[,] green,
        byte[,] blue,
        IColorPalette palette)
    {
        if (regionBounds.IntersectsWith(bufferBounds))
        {
            Rectangle rectangle = Rectangle.Intersect(bufferBounds, regionBounds);
            for (int y = rectangle.Top; y < rectangle.Bottom; y++)
            {
                for (int x = rectangle.Left; x < rectangle.Right; x++)
                {
                    int index = x - bufferBounds.Left + (y - bufferBounds.Top) * bufferBounds.Width;
                    int regionX = x - regionBounds.Left;
                    int regionY = y - regionBounds.Top;
                    // The tile's own alpha is copied into the pixel rather than used for blending.
                    int argb = (Color.FromArgb((int)alpha[regionY, regionX], (int)red[regionY, regionX], (int)green[regionY, regionX], (int)blue[regionY, regionX])).ToArgb();
                    if (palette != null && palette.EntriesCount != 0)
                    {
                        int nearestColorIndex = palette.GetNearestColorIndex(argb);
                        buffer[index] = palette.GetColor(nearestColorIndex);
                    }
                    else
                    {
                        buffer[index] = argb;
                    }
                }
            }
        }
    }
}
