using System;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;

/// <summary>
/// Processes rows only within source 
/// </summary>
internal sealed class PartialRasterLoader : DisposableObject, IPartialArgb32PixelLoader, IOffsetConverter
{
    // Region with pixels data to be processed
    private readonly Rectangle src;
    // Shift relative to source Image for current processor
    private readonly Point origin;

    private readonly bool hasSeparateRect;

    private IPartialArgb32PixelLoader loader;
    
    private int processedRows;
    private int processedWidth = -1;

    public PartialRasterLoader(RasterImage image, Rectangle rect, IPartialArgb32PixelLoader chain, IColorPalette palette, bool addMissingRows)
    {
        var imageBounds = image.Bounds;
        int dx = imageBounds.X - rect.X;
        int dy = imageBounds.Y - rect.Y;
        origin = new Point(dx,dy);
        this.src = rect;
        this.hasSeparateRect = !imageBounds.Equals(rect) && addMissingRows;

        Initialize(image, rect, chain, palette);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PartialRasterLoader"/> class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="rect">The rectangle.</param>
    /// <param name="processorChain">The processor chain.</param>
    /// <param name="palette">The palette.</param>
    public PartialRasterLoader(RasterImage image, Rectangle rect, IPartialArgb32PixelLoader processorChain, IColorPalette palette)
        : this(image, rect, processorChain, palette, false)
    {
    }

    /// <summary>
    /// Called when the spceified block of pixels is loaded defined by Rectangle structure.
    /// </summary>
    /// <param name="area">Area part of whole image defines where to set block of pixels in source raster.</param>
    /// <param name="pixels">Block of pixels in ARGB.</param>
    /// <param name="pointTopLeft">The point in the Image where sits first pixel in pixels array.</param>
    /// <param name="pointBottomRight">The point in the Image where sits last pixel in pixels array.</param>
    public void Process(Rectangle area, int[] pixels, Point pointTopLeft, Point pointBottomRight)
    {
        area.X += origin.X;
        area.Y += origin.Y;

        // if required add missing rows to match
        if (hasSeparateRect)
        {
            AddMissingRows(area);
            ProcessRows(area, pixels, pointTopLeft, pointBottomRight);
        }
        else
        {
            loader.Process(area, pixels, pointTopLeft, pointBottomRight);
        }
    }

    /// <summary>
    /// Adds the missing rows.
    /// </summary>
    public void FlushPendingRows()
    {
        if (!hasSeparateRect)
        {
            return;
        }

        // add missing rows at bottom
        if (processedRows < src.Height)
        {
            var rect = new Rectangle(0, processedRows, src.Width, src.Height - processedRows);
            AddMissingEmptyRows(rect);
        }
    }

    public long ToOffset(long value)
    {
        var converter = this.loader as IOffsetConverter;
        var result = 0L;

        if (converter != null)
        {
            result += converter.ToOffset(value);
        }

        return result;
    }

    protected override void ReleaseManagedResources()
    {
        EmbeddedResourceHost.GetHostInstance()
            .PublishProductEvent(EmbeddedResourceHost.GetResourceStream(), string.Empty, new object[] {this});
    }

    private void Initialize(RasterImage image, Rectangle rect, IPartialArgb32PixelLoader chain, IColorPalette palette)
    {
        EmbeddedResourceHost.GetHostInstance().PublishProductEvent(EmbeddedResourceHost.GetResourceStream(), string.Empty, new object[] {this, image, rect, chain, palette});
    }
    /// <summary>
    /// Adds the missing rows.
    /// </summary>
    /// <param name="area">The area.</param>
    private void AddMissingRows(Rectangle area)
    {
        if (processedWidth < 0)
        {
            processedWidth = area.Width;
        }
        else if (processedWidth != area.Width)
        {
            throw new FrameworkException("Invalid block width");
        }            

        // add missing rows
        if (processedRows < area.Y)
        {
            var rect = new Rectangle(0, processedRows, src.Width, area.Y - processedRows);
            AddMissingEmptyRows(rect);
        }
    }

    /// <summary>
    /// Processes the rect by padding zero alpha rgba values.
    /// </summary>
    /// <param name="area">The area.</param>
    /// <param name="pixels">The pixels.</param>
    /// <param name="startPoint">The start point.</param>
    /// <param name="endPoint">The end point.</param>
    /// <exception cref="FrameworkException">Styled rows already proceeded.</exception>
    private void ProcessRows(Rectangle area, int[] pixels, Point startPoint, Point endPoint)
    {
        if (processedRows != area.Y)
        {
            throw new FrameworkException("Styled rows already proceeded.");
        }

        if (area.Width < src.Width)
        {
            var newArea = new Rectangle(0, processedRows, src.Width, area.Height);
            var block = new int[newArea.Width * newArea.Height];
            int destX = area.X;
            int copyWidth = area.Width;
            int shiftAtRight = src.Right - (area.Right - origin.X);
            int destIndex = 0;
            int sourceIndex = 0;

            for(int y=0;y<area.Height;y++)
            {
                destIndex += destX;
                Array.Copy(pixels, sourceIndex, block, destIndex, copyWidth);
                destIndex += copyWidth + shiftAtRight;
                sourceIndex += copyWidth;
            }
            
            loader.Process(newArea, block, newArea.Location, new Point(newArea.Right, newArea.Bottom));
        }
        else
            loader.Process(area, pixels, startPoint, endPoint);
        
        processedRows += area.Height;
    }

    /// <summary>
    /// Adds the missing empty rows.
    /// </summary>
    /// <param name="area">The area.</param>
    private void AddMissingEmptyRows(Rectangle area)
    {
        int pixelAmount = area.Width * area.Height;
        int[] block = new int[pixelAmount];

        loader.Process(area, block, area.Location, new Point(area.Right, area.Bottom));
        processedRows += area.Height;
    }
}
