/*
 * Base for raster fills that recolor a canvas region. SetBounds optionally sets the canvas's
 * recursive flag, then uses either the subclass's direct fill or FillScanlines. FillScanlines
 * reads the region's pixels and skips those equal to keyColor. For other pixels it asks
 * TryMapIndex for an alpha and, on success, stores keyColor's RGB with that alpha. Runs of equal
 * adjacent pixels reuse the first pixel's outcome. The pixel array goes back through canvas.Layout
 * only when some pixel was mapped.
 */
using ZenviNor;
using System;

internal abstract class ScanlineFillBase : IBoundsMeasurable, IBoundsAware, IDataHolder
{
    protected readonly bool usesAlpha;

    protected readonly RasterCanvas canvas;

    protected readonly int keyColor;

    private readonly byte alpha;

    private readonly byte red;

    private readonly byte green;

    private readonly byte blue;

    private readonly bool setRecursiveFlag;

    /// <summary>
    /// The color is unpacked as ARGB with alpha in the top byte, so 0x80FF0000 gives alpha 128, red
    /// 255, green 0 and blue 0. usesAlpha comes from the owning RasterCanvas if there is one,
    /// otherwise from the canvas itself.
    /// </summary>
    internal ScanlineFillBase(int color, RasterCanvas canvas, bool setRecursiveFlag)
    {
        keyColor = color;
        alpha = (byte)(color >> 24);
        red = (byte)(color >> 16);
        green = (byte)(color >> 8);
        blue = (byte)color;
        this.canvas = canvas;
        this.setRecursiveFlag = setRecursiveFlag;
        RasterCanvas owner = canvas.GetOwner() as RasterCanvas;
        if (owner != null)
        {
            usesAlpha = owner.HasBackgroundColor() || owner.IsMultiPage2();
        }
        else
        {
            usesAlpha = (canvas.HasBackgroundColor() || canvas.IsMultiPage2());
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public CacheNode GetData()
    {
        return canvas.GetMemoryStrategy();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetData(CacheNode value)
    {
        // Data is read-only here, so any assignment throws.
        throw new NotSupportedException(ResourceStrings2.GetString(-923700976));
    }

    /// <summary>
    /// Returns height times MeasureHeight, which is width times 4. A rectangle 10 wide and 20 high
    /// gives 20 × (10 × 4) = 800.
    /// </summary>
    public ulong MeasureWidth(Rectangle bounds)
    {
        return (ulong)((long)bounds.Height * (long)MeasureHeight(bounds));
    }

    public ulong MeasureHeight(Rectangle bounds)
    {
        return (ulong)((long)bounds.Width * (long)MeasureArea());
    }

    public ulong MeasureArea()
    {
        return 4uL;
    }

    public void SetBounds(Rectangle bounds)
    {
        if (setRecursiveFlag)
        {
            canvas.SetRecursiveFlag(true);
        }
        if (TryFillDirect())
        {
            FillDirect(bounds);
        }
        else
        {
            FillScanlines(bounds);
        }
    }

    protected abstract bool TryFillDirect();

    protected abstract void FillDirect(Rectangle bounds);

    protected abstract bool TryMapIndex(int pixel, out byte mappedAlpha);

    protected void FillScanlines(Rectangle bounds)
    {
        int[] array = canvas.ReadPixels(bounds);
        int num = array.Length;
        // copyPrevious means the previous pixel was mapped and equals this one, so its result is
        // copied without calling TryMapIndex. skipRun means the previous pixel was rejected and
        // equals this one, so this pixel is skipped as well.
        bool copyPrevious = false;
        bool skipRun = false;
        bool changed = false;
        int width = bounds.Width;
        int height = bounds.Height;
        int rowOffset = 0;
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                int index = x + rowOffset;
                int pixel = array[index];
                if (pixel != keyColor && !skipRun)
                {
                    if (copyPrevious)
                    {
                        // The lookahead uses the next array element, which at a row's end is the
                        // first pixel of the next row, so runs continue across rows.
                        copyPrevious = (index + 1 < num && pixel == array[index + 1]);
                        array[index] = array[index - 1];
                    }
                    else
                    {
                        if (TryMapIndex(array[index], out byte mappedAlpha))
                        {
                            copyPrevious = (index + 1 < num && pixel == array[index + 1]);
                            SetPixel(array, index, mappedAlpha);
                            changed = true;
                        }
                        else
                        {
                            skipRun = (index + 1 < num && pixel == array[index + 1]);
                        }
                    }
                }
                else
                {
                    // A key-colored pixel ends a mapped run. A rejected run continues only while
                    // the next pixel matches.
                    if (skipRun)
                    {
                        skipRun = (index + 1 < num && pixel == array[index + 1]);
                    }
                    copyPrevious = false;
                }
            }
            rowOffset += width;
        }
        if (changed)
        {
            canvas.Layout(bounds, array);
        }
    }

    /// <summary>
    /// Stores keyColor's RGB with the mapped alpha. If that alpha equals the key's own, keyColor is
    /// stored directly.
    /// </summary>
    private void SetPixel(int[] pixels, int index, byte pixelAlpha)
    {
        if (pixelAlpha != alpha)
        {
            pixels[index] = (pixelAlpha << 24 | red << 16 | green << 8 | blue);
        }
        else
        {
            pixels[index] = keyColor;
        }
    }
}
