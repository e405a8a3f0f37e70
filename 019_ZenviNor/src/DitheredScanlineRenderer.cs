/*
 * Takes ARGB rows through FillRegion and keeps them in two padded line buffers. Each row is
 * dithered against a colour palette by diffusing its error into later pixels, then passed to the
 * wrapped region filler. FilterSierra quantizes _line1 and pushes its error right and into _line2.
 * Flush then writes _line1 out, and the two buffers swap. Full-width rows are batched in
 * _outputData until _outputRect's height is reached, then FlushOutput draws them. Narrower rows
 * are drawn in chunks.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

/// <summary>
/// Surface to draw on
/// </summary>
internal sealed partial class DitheredScanlineRenderer : RasterImageBase
{
    /// <summary>
    /// Receives the quantized pixels from DrawLines.
    /// </summary>
    private readonly IRegionFiller _canvas;
    /// <summary>
    /// Copy of the palette's ARGB entries, indexed by the nearest-colour index that FilterSierra
    /// looks up.
    /// </summary>
    private readonly int[] _palette;
    /// <summary>
    /// Each row holds width+2 cells, and pixel x sits at index x+1, so FilterSierra can read i-1
    /// and i+1 without bounds checks. _line1 is the row being quantized and _line2 the row below it
    /// that receives error.
    /// </summary>
    private int[] _line1, _line2;
    /// <summary>
    /// _outputLine counts rows loaded by FillRegion; while it is 0 the next row goes into _line1.
    /// _outputLineCount counts full-width rows waiting in _outputData.
    /// </summary>
    private int _outputLine, _outputLineCount;
    private IList<int> _outputData;
    private Rectangle _outputRect;
    private IColorPalette _colorPalette;

    /// <summary>
    /// Initializes a new instance of the <see cref="DitheredScanlineRenderer" /> class.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="clipRect">The clip rect.</param>
    /// <param name="backgroundColor">Color of the background.</param>
    /// <param name="palette">The palette.</param>
    /// <param name="canvas">The canvas.</param>
    /// <param name="useDithering">Use or not dithering</param>
    /// <param name="limitDepth">The limit depth</param>
    /// <param name="renderingQuality">The rendering quality.</param>
    public DitheredScanlineRenderer(int width, int height, Rectangle clipRect, int backgroundColor, IColorPalette palette,
        IRegionFiller canvas, bool useDithering, int limitDepth, int renderingQuality) : base(width, height, backgroundColor,
        clipRect, canvas, useDithering, limitDepth, renderingQuality, palette)
    {
        _canvas = canvas;
        _line1 = new int[width + 2];
        _line2 = new int[width + 2];
        // Pad cells at both ends start as TargetReplacement.
        _line1[0] = TargetReplacement;
        _line1[width + 1] = TargetReplacement;
        _line2[0] = TargetReplacement;
        _line2[width + 1] = TargetReplacement;
        _palette = new int[Palette.EntriesCount];
        // BlockCopy counts bytes, so EntriesCount * 4 copies EntriesCount ints.
        Buffer.BlockCopy(Palette.Argb32Entries,0 , _palette, 0, Palette.EntriesCount * 4);
    }

    private void Flush(int index)
    {
        var outputLine = new Rectangle(0, index, GetWidth(), 1);
        var outputRect = Rectangle.Intersect(Bounds, outputLine);
        // Rows outside Bounds are dropped without output.
        if (outputRect.Width <= 0 || outputRect.Height <= 0)
            return;

        // For full-width output, FlushOutput first draws any full batch. The row is then appended
        // at offset _outputLineCount * width; for example, the third row in a 100-wide batch lands
        // at 200. Bounds.Left + 1 skips the pad cell.
        if (_outputRect.Width == Bounds.Width)
        {
            FlushOutput();
            MemoryUtility.CopyList(_line1, Bounds.Left + 1, _outputData, _outputLineCount * _outputRect.Width,
                _outputRect.Width);
            _outputLineCount++;
            return;
        }

        // Otherwise the row is drawn in chunks of at most _outputRect.Width. For example, Bounds
        // 0..250 with width 100 gives chunks of 100, 100 and 50.
        var x = Bounds.Left;
        var right =  Bounds.Right;
        var w = _outputRect.Width;
        var count = Math.Min(right - x, w);

        while (count > 0)
        {
            MemoryUtility.CopyList(_line1, x + 1, _outputData, 0, count);
            var line = new Rectangle(x, _outputRect.Top, count, 1);
            DrawLines(line);

            x += count;
            count = Math.Min(right - x, w);
        }

        _outputRect.Offset(0, 1);
    }

    private void FlushOutput()
    {
        // Draws nothing until _outputLineCount reaches _outputRect.Height; a height of 8 means 8
        // buffered rows.
        if (_outputLineCount <= _outputRect.Height - 1)
        {
            return;
        }

        var f = new Rectangle(Bounds.Left, _outputRect.Top, _outputRect.Width, _outputRect.Height);
        DrawLines(f);

        // Moves down by the rows just drawn, clips the bottom to Bounds and restarts the count.
        _outputRect.Offset(0, _outputLineCount);
        if (_outputRect.Bottom > Bounds.Bottom)
        {
            _outputRect = Rectangle.FromLeftTopRightBottom(_outputRect.Left, _outputRect.Top, _outputRect.Right, Bounds.Bottom);
        }

        _outputLineCount = 0;
    }

    private void DrawLines(Rectangle outputRect)
    {
        // For a paged buffer, each page's dots are drawn only where the page intersects the
        // rectangle. Any other buffer is used whole as an int array.
        if (_outputData is PixelBuffer8<int>)
        {
            foreach (var o in ((PixelBuffer8<int>) _outputData).GetPageItems(true))
            {
                var r = Rectangle.Intersect(o.Bound, outputRect);

                if (r.IsEmpty)
                    continue;

                _canvas.FillRegion(r, o.Dots, r.Location, new Point(r.Right, r.Bottom));
            }
        }
        else
        {
            _canvas.FillRegion(outputRect, (int[]) _outputData, outputRect.Location,
                new Point(outputRect.Right, outputRect.Bottom));
        }
    }

    /// <summary>
    /// Error weights are 7/16 to the right, 3/16 below-left, 5/16 below and 1/16 below-right. For
    /// example, red 200 mapped to 192 gives er = 0.5, so the right neighbour's red gains 3.5, which
    /// LimitUint truncates.
    /// </summary>
    private void FilterSierra(int[] line1, int[] line2)
    {
        for (var i = 1; i < GetWidth() + 1; i++)
        {
            var k = line1[i];
            var right = line1[i + 1];
            var bottomLeft = line2[i - 1];
            var bottom = line2[i];
            var bottomRight = line2[i + 1];
            // With UseSubstitution on, a pixel is skipped when it or any of its four neighbours
            // equals SourceMatch. Such a pixel is neither quantized nor diffuses error.
            if (!UseSubstitution || k != SourceMatch && right != SourceMatch && bottomLeft != SourceMatch &&
                bottom != SourceMatch && bottomRight != SourceMatch)
            {
                var nearestColor = RemapValue(_palette[_colorPalette.GetNearestColorIndex(k)]);

                var kE = (nearestColor >> 16) & 0xff;
                var kG = (nearestColor >> 8) & 0xff;
                var kB = nearestColor & 0xff;
                var aR = k >> 16 & 0xff;
                var aG = k >> 8 & 0xff;
                var aB = k & 0xff;

                var er = (aR - kE) / 16.0;
                var eg = (aG - kG) / 16.0;
                var eb = (aB - kB) / 16.0;

                // Because line1[i + 1] is updated too, the next iteration quantizes the
                // error-adjusted neighbour.
                line1[i] = nearestColor;

                var index = LimitUint((right >> 16 & 0xff) + 7 * er);
                var index2 = LimitUint((right >> 8 & 0xff) + 7 * eg);
                var index3 = LimitUint((right & 0xff) + 7 * eb);
                line1[i + 1] = FixColor32(index, index2, index3);

                index = LimitUint((bottomLeft >> 16 & 0xff) + 3 * er);
                index2 = LimitUint((bottomLeft >> 8 & 0xff) + 3 * eg);
                index3 = LimitUint((bottomLeft & 0xff) + 3 * eb);
                line2[i - 1] = FixColor32(index, index2, index3);

                index = LimitUint((bottom >> 16 & 0xff) + 5 * er);
                index2 = LimitUint((bottom >> 8 & 0xff) + 5 * eg);
                index3 = LimitUint((bottom & 0xff) + 5 * eb);
                line2[i] = FixColor32(index, index2, index3);

                index = LimitUint((bottomRight >> 16 & 0xff) + er);
                index2 = LimitUint((bottomRight >> 8 & 0xff) + eg);
                index3 = LimitUint((bottomRight & 0xff) + eb);
                line2[i + 1] = FixColor32(index, index2, index3);
            }
        }
    }

    private int FixColor32(int red, int green, int blue)
    {
        // Alpha is forced to 0xff. unchecked is needed because 0xff000000 exceeds int.MaxValue.
        return RemapValue(unchecked((int) 0xff000000) | red << 16 | green << 8 | blue);
    }

    private static int LimitUint(double value)
    {
        // The cast truncates toward zero, then the result is clamped to 0..255: 255.9 gives 255
        // and -0.5 gives 0.
        var result = (int) value;
        if (result > 255)
            return 255;

        if (result < 0)
            return 0;

        return result;
    }

    /// <summary>
    /// Writes an array of ARGB pixels.
    /// </summary>
    /// <param name="rect">The rectangle.</param>
    /// <param name="argb">An array of pixel colors.</param>
    public override void FillRegion(Rectangle rect, int[] argb,
        Point start, Point end)
    {
        InitQueues();

        // The pixel count is checked against MaxPixelCount only when that limit is positive.
        var length = rect.Width * rect.Height;
        if (PixelBufferAllocator.MaxPixelCount > 0)
        {
            if (length > PixelBufferAllocator.MaxPixelCount)
            {
                throw new OutOfMemoryException();
            }
        }
        // Each loop step consumes one source row of rectWidth pixels.
        var rectWidth = Math.Min(GetWidth(), rect.Width);
        var top = rect.Top;
        var clipLeft = rect.Left;
        // Rows are counted, filtered and flushed only when the rectangle ends at the surface's
        // right edge. Narrower rectangles just fill their columns of the current buffer.
        bool needFlush = rect.Right == GetWidth();

        var endOfLine = false;
        // endOfLine keeps the loop running for one extra pass after the source data ends.
        for (var index = 0; index < length || endOfLine; index += rectWidth)
        {
            var line = _outputLine == 0 ? _line1 : _line2;

            // That extra pass fills a row with TargetReplacement so the last real row has a row
            // below it to diffuse into.
            if (endOfLine)
            {
                for (var i = 1; i < GetWidth(); i++)
                {
                    line[i] = TargetReplacement;
                }
            }
            else
            {
                // Shifting left by 2 turns int counts into byte offsets, and clipLeft + 1 skips
                // the pad.
                Buffer.BlockCopy(argb, index << 2, line, (clipLeft + 1) << 2, rectWidth << 2);
            }

            if (needFlush)
            {
                _outputLine++;
                // Filtering starts once two rows are loaded. From then on _outputLine stays above
                // 0, so every new row goes into _line2.
                if (_outputLine > 1)
                {
                    FilterSierra(_line1, _line2);
                    // index1 is the row now in _line1. For a full-width rect at top 0, the second
                    // pass gives (W + W) / W - 2 + 0 = 0, so row 0 is flushed.
                    var index1 = (index + rectWidth) / rect.Width - 2 + top;
                    Flush(index1);
                    if (index1 == Bounds.Bottom - 1 || index1 == GetHeight() - 1)
                    {
                        break;
                    }

                    // The diffused-into row becomes _line1, and the old buffer is reused for the
                    // next input row.
                    var tmp = _line1;
                    _line1 = _line2;
                    _line2 = tmp;
                    endOfLine = index1 == GetHeight() - 2;
                }
            }
        }

        // Draws any remaining full batch of buffered rows.
        FlushOutput();
    }

    protected override void ReleaseManagedResources()
    {
        // Disposes the output buffer only when it implements IDisposable.
        if(_outputData is IDisposable disposable) disposable.Dispose();

        base.ReleaseManagedResources();
    }
}
