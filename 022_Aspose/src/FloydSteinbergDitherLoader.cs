using System;
using System.Collections.Generic;
using Aspose.PSD;

/// <summary>
/// Class for FloydSteinbergDithering 
/// </summary>
internal sealed partial class FloydSteinbergDitherLoader : DitheringPixelLoader
{
    private readonly IPartialArgb32PixelLoader resultLoader;
    private int[] topLine;
    private int[] bottomLine;
    private int bufferedLines;
    private IList<int> buffer;
    private Rectangle bufferBounds;
    private int processedLines;
    private IColorPalette palette;

    /// <summary>
    /// Palette colors in 32-bit format (max 256 entries).
    /// </summary>
    private readonly int[] paletteColors;

    /// <summary>
    /// Initializes a new instance of the <see cref="FloydSteinbergDitherLoader"/> class.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="bounds">The bounds.</param>
    /// <param name="colorType">Type of the color.</param>
    /// <param name="convertedPalette">The converted palette.</param>
    /// <param name="res">The result.</param>
    /// <param name="canUseDefaultPalette">if set to <c>true</c> [can use default palette].</param>
    /// <param name="componentsCount">The components count.</param>
    /// <param name="maxComponentValue">The maximum component value.</param>
    public FloydSteinbergDitherLoader(int width, int height, Rectangle bounds, int colorType, IColorPalette convertedPalette, IPartialArgb32PixelLoader res, bool canUseDefaultPalette, int componentsCount, int maxComponentValue)
        : base(width, height, colorType, bounds, res, canUseDefaultPalette, componentsCount, maxComponentValue, convertedPalette)
    {
        this.resultLoader = res;
        // Each line has a guard cell at each end, filled with ReplacementValue, so DiffuseErrors
        // can read i - 1 and i + 1. Pixel x lives at index x + 1.
        topLine = new int[width + 2];
        bottomLine = new int[width + 2];
        topLine[0] = ReplacementValue;
        topLine[width + 1] = ReplacementValue;
        bottomLine[0] = ReplacementValue;
        bottomLine[width + 1] = ReplacementValue;
        //Create simple color table 
        paletteColors = new int[Palette.EntriesCount];
        int[] entries = Palette.Argb32Entries;
        // BlockCopy counts bytes, hence 4 per entry. Argb32Entries must hold at least EntriesCount
        // items.
        Buffer.BlockCopy(entries, 0, paletteColors, 0, Palette.EntriesCount * 4);
    }

    /// <summary>
    /// Processes the specified line of data.
    /// </summary>
    /// <param name="bounds">Area of the image been resampled.</param>
    /// <param name="data">The data.</param>
    /// <param name="topLeft">The top left corner of a rectangle containing data.</param>
    /// <param name="bottomRight">The bottom right corner of a rectangle containing data.</param>
    public override void Process(Rectangle bounds, int[] data, Point topLeft, Point bottomRight)
    {
        InitializeBuffer();
        int width = bounds.Width;
        int total = width * bounds.Height;
        // A limit of zero or less means no limit.
        if (MemoryLimits.GetMaxBufferSize() > 0 && total > MemoryLimits.GetMaxBufferSize())
        {
            throw new OutOfMemoryException();
        }

        // A line copy never goes past the image width.
        int safeMaxWidth = Math.Min(GetWidth(), width);
        int leftOffset = bounds.Top;
        int curOffset = bounds.Left;
        bool lastInLine = bounds.Right == GetWidth();

        bool exitLoop = false;
        // After the data runs out, exitLoop keeps the loop going for one pass of replacement
        // values so the last row is diffused and emitted.
        for (int i = 0; i < total || exitLoop;)
        {
            int[] currentLine = bottomLine;
            // The very first line goes into topLine. Every later line goes into bottomLine.
            if (processedLines == 0)
            {
                currentLine = topLine;
            }

            if (exitLoop)
            {
                //fill with default values
                for (int j = 1; j < GetWidth() + 1; j++)
                {
                    currentLine[j] = ReplacementValue;
                }
            }
            else
            {
                Buffer.BlockCopy(data, i * 4, currentLine, (curOffset + 1) * 4, safeMaxWidth * 4);
            }

            i += safeMaxWidth;
            // Lines only count once the data reaches the image's right edge. Narrower strips just
            // fill in.
            if (lastInLine)
            {
                processedLines++;
                // A row is final only once the row below it has arrived, hence the -2. Width 100
                // and Top 0 give line 200/100 - 2 = 0 after the second row.
                if (processedLines > 1)
                {
                    DiffuseErrors(topLine, bottomLine);
                    int line = (i / width) - 2 + leftOffset;
                    ProcessLine(line);

                    //process last line
                    if (line == Bounds.Bottom - 1 || line == GetHeight() - 1)
                    {
                        break;
                    }

                    //switch buffers
                    int[] t = topLine;
                    // The finished row's array is reused for the next input. The row below, which
                    // already carries diffused error, becomes the top.
                    topLine = bottomLine;
                    bottomLine = t;

                    // When the row just emitted is second to last, one more padding pass follows.
                    exitLoop = line == GetHeight() - 2;
                }
            }
        }

        FlushBuffer();
    }

    protected override void ReleaseManagedResources()
    {
        if (buffer is IDisposable basicDisp)
            basicDisp.Dispose();
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Process line into <see cref="buffer"/> 
    /// </summary>
    /// <param name="line">The line to process</param>
    private void ProcessLine(int line)
    {
        // Rows outside Bounds are dropped.
        Rectangle lineRect = new Rectangle(0, line, GetWidth(), 1);
        Rectangle intersection = Rectangle.Intersect(Bounds, lineRect);
        if (intersection.Width <= 0 || intersection.Height <= 0)
        {
            return;
        }

        // If the buffer spans Bounds, whole lines pile up until it is full. Otherwise each line is
        // sent right away in slices as wide as the buffer. Source indices are +1 for the guard
        // cell.
        if (bufferBounds.Width == Bounds.Width)
        {
            FlushBuffer();
            int bufferLocation = bufferedLines * bufferBounds.Width;
            //just copy whole line
            ArrayHelper2.Copy<int>(topLine, Bounds.Left + 1, buffer, bufferLocation,
                bufferBounds.Width);
            bufferedLines++;
        }
        else
        {
            int cur = Bounds.Left;
            int to = Bounds.Right;
            int h = bufferBounds.Width;
            int width = Math.Min(to - cur, h);
            while (width > 0)
            {
                //copy next slice 
                ArrayHelper2.Copy<int>(topLine, cur + 1, buffer, 0, width);
                Rectangle intersection1 = new Rectangle(cur, bufferBounds.Top, width, 1);
                FlushRegion(intersection1);
                cur += width;
                width = Math.Min(to - cur, h);
            }

            bufferBounds.Offset(0, 1);
        }
    }

    /// <summary>
    /// Process current buffer of <see cref="buffer"/> if needed.
    /// </summary>
    private void FlushBuffer()
    {
        // Flushes only once bufferedLines reaches the buffer height. The next block is clipped to
        // Bounds.Bottom so nothing is sent past the image.
        if (bufferedLines > bufferBounds.Height - 1)
        {
            Rectangle line = new Rectangle(Bounds.Left, bufferBounds.Top, bufferBounds.Width, bufferBounds.Height);
            FlushRegion(line);
            bufferBounds.Offset(0, bufferedLines);

            if (bufferBounds.Bottom > Bounds.Bottom)
            {
                //rect containg data bigger than image bounds, 
                bufferBounds =
                    Rectangle.FromLeftTopRightBottom(bufferBounds.Left, bufferBounds.Top, bufferBounds.Right, Bounds.Bottom);
            }

            bufferedLines = 0;
        }
    }

    /// <summary>
    /// Procceses the specified line from area of <see cref="buffer"/>
    /// </summary>
    /// <param name="line">The line.</param>
    private void FlushRegion(Rectangle line)
    {
        // A tiled buffer sends each block's overlap with the line. Any other buffer must be an
        // int[].
        if (buffer is TiledBuffer<int> linearBuffer)
        {
            IEnumerable<SourceRegion<int>> slices = linearBuffer.GetBlocks(true);

            foreach (SourceRegion<int> slice in slices)
            {
                Rectangle intersection = Rectangle.Intersect(slice.Bounds, line);

                if (!intersection.IsEmpty)
                {
                    resultLoader.Process(intersection, slice.Items, intersection.Location,
                        new Point(intersection.Right, intersection.Bottom));
                }
            }
        }
        else
        {
            resultLoader.Process(line, (int[])buffer, line.Location, new Point(line.Right, line.Bottom));
        }
    }

    /// <summary>
    /// Process two lines from top.
    /// </summary>
    /// <param name="left">The left line.</param>
    /// <param name="right">The right line.</param>
    private void DiffuseErrors(int[] left, int[] right)
    {
        // The error is spread 7/16 right, 3/16 down-left, 5/16 down and 1/16 down-right. Red 200
        // matched to 180 gives dR = 1.25, so a right neighbour with red 100 becomes (int)(100 +
        // 8.75) = 108.
        for (int i = 1; i < GetWidth() + 1; i++)
        {
            //diffuse error forward along a 7/16, 3/16, 5/16, 1/16 pattern
            int c = left[i]; //pX,Y			
            int cr = left[i + 1]; //pX + 1, Y
            int dl = right[i - 1]; //pX - 1, Y + 1
            int d = right[i]; //pX, Y + 1
            int dr = right[i + 1]; //pX + 1, Y + 1


            int color;
            // With replacement on, a pixel is left unquantised, spreading no error, whenever it or
            // any of the four neighbours equals MatchValue.
            if (!UseReplacement || c != MatchValue && cr != MatchValue && dl != MatchValue &&
                d != MatchValue && dr != MatchValue)
            {
                //find closest color
                color = paletteColors[palette.GetNearestColorIndex(c)];
                //apply replacement value
                color = this.ApplyReplacement(color);

                //get errors
                double dR, dG, dB;
                int cR = (color >> 16) & 0xFF;
                int cG = (color >> 8) & 0xFF;
                int cB = (color) & 0xFF;

                int pR = (c >> 16) & 0xFF;
                int pG = (c >> 8) & 0xFF;
                int pB = (c) & 0xFF;

                dR = ((double)pR - cR) / 16;
                dG = ((double)pG - cG) / 16;
                dB = ((double)pB - cB) / 16;

                //Set current
                left[i] = color;

                //Add next
                int nR = ClampComponent((int)(((cr >> 16) & 0xFF) + (7 * dR)));
                int nG = ClampComponent((int)(((cr >> 8) & 0xFF) + (7 * dG)));
                int nB = ClampComponent((int)(((cr) & 0xFF) + (7 * dB)));

                // Written neighbours are forced opaque. Their alpha is not kept.
                left[i + 1] = this.ApplyReplacement(unchecked((int)(-16777216 | (nR << 16) | (nG << 8) | nB)));

                //Add new limit next 
                int nlR = ClampComponent((int)(((dl >> 16) & 0xFF) + (3 * dR)));
                int nlG = ClampComponent((int)(((dl >> 8) & 0xFF) + (3 * dG)));
                int nlB = ClampComponent((int)(((dl) & 0xFF) + (3 * dB)));

                right[i - 1] =
                    this.ApplyReplacement(unchecked((int)(-16777216 | (nlR << 16) | (nlG << 8) | nlB)));

                //Add down
                int ndR = ClampComponent((int)(((d >> 16) & 0xFF) + (5 * dR)));
                int ndG = ClampComponent((int)(((d >> 8) & 0xFF) + (5 * dG)));
                int ndB = ClampComponent((int)(((d) & 0xFF) + (5 * dB)));

                right[i] = this.ApplyReplacement(unchecked((int)(-16777216 | (ndR << 16) | (ndG << 8) | ndB)));

                //Add new limit down
                int ndlR = ClampComponent((int)(((dr >> 16) & 0xFF) + (dR)));
                int nldG = ClampComponent((int)(((dr >> 8) & 0xFF) + (dG)));
                int nldB = ClampComponent((int)(((dr) & 0xFF) + (dB)));

                right[i + 1] =
                    this.ApplyReplacement(unchecked((int)(-16777216 | (ndlR << 16) | (nldG << 8) | nldB)));
            }
        }
    }

    /// <summary>
    /// Clamps the color component.
    /// </summary>
    /// <param name="a">The component value.</param>
    /// <returns>The clamped value.</returns>
    private int ClampComponent(int a)
    {
        // Keeps a component in 0..255, so 270 becomes 255 and -4 becomes 0.
        if (a > 255)
        {
            return 255;
        }
        else if (a < 0)
        {
            return 0;
        }

        return a;
    }
}
