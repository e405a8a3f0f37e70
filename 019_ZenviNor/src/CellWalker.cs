using System.Collections.Generic;
using ZenviNor;

/// <summary>
/// Collects filled regions of a canvas and passes them on once the whole area is covered.
/// </summary>
internal abstract class CellWalker : IRegionFiller
{
    /// <summary>
    /// The bounds
    /// </summary>
    private readonly Rectangle _bounds;

    /// <summary>
    /// The target canvas
    /// </summary>
    private readonly RasterCanvas _canvas;

    /// <summary>
    /// Whether the collected regions were flushed
    /// </summary>
    private bool _flushed;

    /// <summary>
    /// The collected outlines
    /// </summary>
    private readonly List<PolygonOutline> _outlines = new List<PolygonOutline>();

    /// <summary>
    /// Initializes a new instance of the <see cref="CellWalker"/> class.
    /// </summary>
    /// <param name="canvas">The canvas.</param>
    /// <param name="rectangle">The rectangle.</param>
    protected CellWalker(RasterCanvas canvas, Rectangle rectangle)
    {
        // Bounds are kept as given and compared against each region's right and bottom edges.
        _bounds = rectangle;
        _canvas = canvas;
    }

    /// <summary>
    /// Processes the collected outlines once the whole area is covered.
    /// </summary>
    /// <param name="canvas">The canvas</param>
    /// <param name="outlines">The collected outlines</param>
    protected abstract void Visit(RasterCanvas canvas, List<PolygonOutline> outlines);

    /// <summary>
    /// Gets whether the collected regions were flushed.
    /// </summary>
    /// <returns>True if flushed</returns>
    public bool IsFlushed()
    {
        return _flushed;
    }

    /// <summary>
    /// Sets the flushed state.
    /// </summary>
    /// <param name="value">The new state</param>
    public void SetFlushed(bool value)
    {
        _flushed = value;
    }

    /// <summary>
    /// Gets the bounds.
    /// </summary>
    /// <returns>Bounding rectangle</returns>
    protected Rectangle GetBounds()
    {
        return _bounds;
    }

    /// <summary>
    /// Stores the given region and visits all regions when the last one arrives.
    /// </summary>
    /// <param name="rectangle">Bounding rectangle</param>
    /// <param name="points">Region data</param>
    /// <param name="startPoint">Starting point</param>
    /// <param name="endReferencePoint">Ending point</param>
    public void FillRegion(Rectangle rectangle, int[] points, Point startPoint, Point endReferencePoint)
    {
        // Each region is stored even after a visit, so a later call adds to the same list and a
        // second bottom-right region visits every outline again.
        PolygonOutline outline = default(PolygonOutline);
        outline.SetBounds(rectangle);
        outline.SetPoints(points);
        _outlines.Add(outline);

        // Only a region whose right and bottom edges both meet the bounds triggers the visit, so
        // regions are assumed to arrive in row order ending at the bottom-right cell; an area with
        // no such region is never visited.
        int regionRight = rectangle.Right;
        int boundsRight = _bounds.Right;
        if (regionRight == boundsRight)
        {
            int regionBottom = rectangle.Bottom;
            int boundsBottom = _bounds.Bottom;
            if (regionBottom == boundsBottom)
            {
                // The visit receives the live list, not a copy, so changes made by the subclass
                // are seen by FlushEntries.
                Visit(_canvas, _outlines);
            }
        }
    }

    /// <summary>
    /// Lays out all collected outlines on the canvas.
    /// </summary>
    public void FlushEntries()
    {
        // Lays out in arrival order; an empty list draws nothing.
        foreach (PolygonOutline outline in _outlines)
        {
            _canvas.Layout(outline.Bounds(), outline.Points());
        }
    }

    /// <summary>
    /// Flushes the collected outlines unless this was already done.
    /// </summary>
    protected void Finish()
    {
        // The flushed flag is only read here; nothing in this class sets it, so callers must call
        // SetFlushed to prevent a second layout.
        if (!IsFlushed())
        {
            FlushEntries();
        }
    }
}
