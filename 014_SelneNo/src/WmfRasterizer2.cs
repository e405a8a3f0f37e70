using System;
using SelneNo;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.FileFormats.Wmf.Objects.EscapeRecords;
using SelneNo.ImageOptions;

/// <summary>
/// Replays the records of a WMF image.
/// </summary>
internal sealed class WmfRasterizer2 : IPositionable
{
    /// <summary>
    /// The WMF image.
    /// </summary>
    private readonly WmfImage image;

    /// <summary>
    /// Graphic context bounds
    /// </summary>
    private System.Drawing.RectangleF bounds;

    /// <summary>
    /// The is empty bounds
    /// </summary>
    private bool isBoundsEmpty;

    /// <summary>
    /// The buffer collecting the embedded EMF data.
    /// </summary>
    private ByteBuffer6 emfBuffer;

    /// <summary>
    /// True if record processing stops.
    /// </summary>
    private bool stopRendering;

    /// <summary>
    /// The render mode for the image.
    /// </summary>
    private WmfRenderMode renderMode;

    /// <summary>
    /// The locked flag
    /// </summary>
    private bool locked;

    /// <summary>
    /// The visible flag
    /// </summary>
    private bool visible;

    /// <summary>
    /// The selected flag
    /// </summary>
    private bool selected;

    /// <summary>
    /// The renderer
    /// </summary>
    private BitmapRenderer placement;

    /// <summary>
    /// Initializes a new instance of the <see cref="WmfRasterizer2"/> class.
    /// </summary>
    /// <param name="metafiles">The metafile.</param>
    /// <param name="renderer">The renderer.</param>
    /// <param name="fallbackRenderMode">The render mode.</param>
    public WmfRasterizer2(WmfImage metafiles, BitmapRenderer renderer, WmfRenderMode fallbackRenderMode)
    {
        this.image = metafiles;
        this.SetPlacement(renderer);
        this.SetRenderMode(fallbackRenderMode);
    }

    /// <summary>
    /// Gets frame bounds
    /// </summary>
    public Rectangle GetBounds()
    {
        // Each field is rounded up on its own, so the right edge can move: X 1.2 and Width 3.5
        // give X 2 and Width 4, ending at 6 instead of 4.7.
        return new Rectangle(
                (int)Math.Ceiling(this.bounds.X),
                (int)Math.Ceiling(this.bounds.Y),
                (int)Math.Ceiling(this.bounds.Width),
                (int)Math.Ceiling(this.bounds.Height));
    }

    /// <summary>
    /// Gets the render mode.
    /// </summary>
    public WmfRenderMode GetRenderMode()
    {
        return this.renderMode;
    }

    /// <summary>
    /// Sets the render mode.
    /// </summary>
    public void SetRenderMode(WmfRenderMode value)
    {
        this.renderMode = value;
    }

    /// <summary>
    /// Gets a value indicating whether the locked flag is set.
    /// </summary>
    public bool IsLocked()
    {
        return this.locked;
    }

    /// <summary>
    /// Sets the locked flag.
    /// </summary>
    public void SetLocked(bool value)
    {
        this.locked = value;
    }

    /// <summary>
    /// Gets the visible flag.
    /// </summary>
    public bool GetVisible()
    {
        return this.visible;
    }

    /// <summary>
    /// Sets the visible flag.
    /// </summary>
    public void SetVisible(bool value)
    {
        this.visible = value;
    }

    /// <summary>
    /// Gets the selected flag.
    /// </summary>
    public bool GetSelected()
    {
        return this.selected;
    }

    /// <summary>
    /// Sets the selected flag.
    /// </summary>
    public void SetSelected(bool value)
    {
        this.selected = value;
    }

    /// <summary>
    /// Gets the renderer.
    /// </summary>
    public BitmapRenderer GetPlacement()
    {
        return this.placement;
    }

    /// <summary>
    /// Sets the renderer.
    /// </summary>
    public void SetPlacement(BitmapRenderer value)
    {
        this.placement = value;
    }

    /// <summary>
    /// Renders a metafile.
    /// </summary>
    public void Prepare()
    {
        // The selected flag is the inverse of IsSpecialHeader.
        this.SetSelected(!this.image.Header.IsSpecialHeader);
        // When bjfa() returns true, the window origin already in the state is kept.
        if (!this.image.Header.SpecialHeader.bjfa())
        {
            this.GetPlacement().CurrentState().OrgWindow = GeometryConverter2.ToDrawing(this.image.Header.SpecialHeader.Frame.Location);
        }

        // Window and viewport extents are equal, so no scaling is applied between them; the map
        // mode is anisotropic only with a special header.
        this.GetPlacement().CurrentState().ExtWindow = new System.Drawing.Size(this.image.Header.SpecialHeader.CanvasSize.Width, this.image.Header.SpecialHeader.CanvasSize.Height);
        this.GetPlacement().CurrentState().ExtViewport = new System.Drawing.Size(this.image.Header.SpecialHeader.CanvasSize.Width, this.image.Header.SpecialHeader.CanvasSize.Height);
        this.GetPlacement().CurrentState().MapMode = this.image.Header.IsSpecialHeader ? EmfMapMode.MM_ANISOTROPIC : EmfMapMode.MM_TEXT;

        // Cleared so that a stop left by an earlier pass does not end this one at once.
        this.stopRendering = false;
        // Cached images and images without a data stream replay the in-memory list; the others
        // read records from the stream.
        if (this.image.IsCached || this.image.DataStreamContainer == null)
        {
            this.ProcessRecords(this.image.Records, false);
        }
        else
        {
            this.ProcessRecords(this.image.DataStreamContainer, false);
        }
    }

    /// <summary>
    /// Renders to get frame bounds
    /// </summary>
    /// <returns>returns bounds</returns>
    public Rectangle RenderBounds()
    {
        this.stopRendering = false;
        // Same source choice as Prepare; ProcessRecords rebuilds the bounds from empty.
        if (this.image.IsCached || this.image.DataStreamContainer == null)
        {
            this.ProcessRecords(this.image.Records, true);
        }
        else
        {
            this.ProcessRecords(this.image.DataStreamContainer, true);
        }

        return this.GetBounds();
    }

    /// <summary>
    /// Extends frame bounds when a point is required 
    /// </summary>
    /// <param name="point">The point.</param>
    public void SetPosition(Point point)
    {
        // The point goes through the world transform first, so the bounds are in transformed
        // coordinates.
        var pt = this.GetPlacement().GetState().GetWorldTransform().bonn(new System.Drawing.PointF(point.X, point.Y));
        this.ExtendBounds(pt);
    }

    /// <summary>
    /// Extends frame bounds when a rectangle is required 
    /// </summary>
    /// <param name="rect">The rectangle.</param>
    public void SetPosition(Rectangle rect)
    {
        // All four corners are transformed because, under rotation or shear, any corner can become
        // the extreme one.
        System.Drawing.PointF[] points = new System.Drawing.PointF[4];
        points[0] = new System.Drawing.PointF(rect.Left, rect.Top);
        points[1] = new System.Drawing.PointF(rect.Right, rect.Top);
        points[2] = new System.Drawing.PointF(rect.Right, rect.Bottom);
        points[3] = new System.Drawing.PointF(rect.Left, rect.Bottom);
        this.GetPlacement().GetState().GetWorldTransform().bonm(points);
        foreach (var p in points)
        {
            this.ExtendBounds(p);
        }
    }

    /// <summary>
    /// Extends frame bounds when a point is required 
    /// </summary>
    /// <param name="point">The point.</param>
    private void ExtendBounds(System.Drawing.PointF point)
    {
        // After a reset the first point does not seed the bounds: they start at the origin with
        // zero size, so a single point (5, 7) gives (0, 0, 5, 7).
        if (this.isBoundsEmpty)
        {
            this.bounds.X = 0;
            this.bounds.Y = 0;
            this.bounds.Width = 0;
            this.bounds.Height = 0;
            this.isBoundsEmpty = false;
        }

        // Growing left keeps the right edge fixed: X 2, Width 3 and a point at -1 give X -1 and
        // Width 6, with the right edge still at 5.
        if (point.X < this.bounds.Left)
        {
            this.bounds.Width += this.bounds.Left - point.X;
            this.bounds.X = point.X;
        }

        if (point.Y < this.bounds.Top)
        {
            this.bounds.Height += this.bounds.Top - point.Y;
            this.bounds.Y = point.Y;
        }

        // Checked after the left and top cases, so the width is measured from the possibly moved
        // X.
        if (point.X > this.bounds.Right)
        {
            this.bounds.Width = point.X - this.bounds.X;
        }

        if (point.Y > this.bounds.Bottom)
        {
            this.bounds.Height = point.Y - this.bounds.Y;
        }
    }

    /// <summary>
    /// Handles the embedded EMF escape records.
    /// </summary>
    /// <param name="element">The record.</param>
    /// <param name="isBound">if set to <c>true</c> [is bound].</param>
    /// <returns>True if the record is handled and must not be processed.</returns>
    private bool ProcessEmbeddedEmf(WmfObject element, bool isBound)
    {
        bool handled = true;
        WmfEscape escapeElement = element as WmfEscape;
        WmfEscapeEnhancedMetafile data = null;
        if (escapeElement != null)
        {
            data = escapeElement.EscapeRecord as WmfEscapeEnhancedMetafile;
        }

        if (data != null)
        {
            // In the bounds pass, for unchecked data or in WmfRecordsOnly mode, the escape is
            // consumed without buffering and never reaches a record handler.
            if (isBound || !data.Checked || this.GetRenderMode() == WmfRenderMode.WmfRecordsOnly)
            {
                return true;
            }

            // Chunks from consecutive escape records collect in one buffer, sized on the first
            // chunk from EnhancedMetafileDataSize; when Append returns true the data is rendered
            // and the buffer dropped.
            if (this.emfBuffer != null)
            {
                if (this.emfBuffer.Append(data.EnhancedMetafileData))
                {
                    this.RenderEmbeddedEmf();
                }
            }
            else
            {
                this.emfBuffer = new ByteBuffer6(data.EnhancedMetafileDataSize);
                if (this.emfBuffer.Append(data.EnhancedMetafileData))
                {
                    this.RenderEmbeddedEmf();
                }
            }
        }
        else if (this.emfBuffer != null)
        {
            this.RenderEmbeddedEmf();
        }
        else
        {
            // Only records that are neither EMF escapes nor flush triggers go on to the record
            // handlers.
            handled = false;
        }

        return handled;
    }

    private void ClearEmfBuffer()
    {
        this.emfBuffer = null;
    }

    private void RenderEmbeddedEmf()
    {
        // Loaded before clearing because loading reads the buffer; the buffer is dropped even when
        // loading fails.
        this.LoadEmbeddedEmf();
        this.ClearEmfBuffer();
    }

    /// <summary>
    /// Creates the metafile from EMF data
    /// </summary>
    private void LoadEmbeddedEmf()
    {
        // Any failure while loading or rendering is swallowed: no canvas is appended,
        // stopRendering keeps its value and WMF replay goes on.
        try
        {
            // The container is sized to the length of the collected data.
            using (StreamContainer ms = Cache.cspp(this.emfBuffer.GetBuffer().Length))
            {
                ms.Write(this.emfBuffer.GetBuffer(), 0, this.emfBuffer.GetBuffer().Length);
                ms.Position = 0;
                using (var image = (MetaImage)Image.Load(ms.Stream))
                {
                    // A white background and the EMF's own size are the arguments for its default
                    // options.
                    object[] args = new object[] { Color.White, image.Size.Width, image.Size.Height };
                    MetafileRasterizationOptions rasterizationOptions = (MetafileRasterizationOptions)image.GetDefaultOptions(args).VectorRasterizationOptions;
                    this.GetPlacement().AppendCanvas(image.__n96cf9354c633e972bb2fc414(rasterizationOptions).GetRootCanvas());
                    // Replay stops after a rendered EMF in Auto and EmbeddedEmfOnly modes and
                    // continues in every other mode.
                    this.stopRendering = this.GetRenderMode() == WmfRenderMode.Auto ? true : this.GetRenderMode() == WmfRenderMode.EmbeddedEmfOnly;
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Processes the records.
    /// </summary>
    /// <param name="records">The object list.</param>
    /// <param name="isBound">if set to <c>true</c> [is bound].</param>
    private void ProcessRecords(MetaObjectList records, bool isBound)
    {
        // Marking the bounds empty makes the first ExtendBounds call reset them.
        this.isBoundsEmpty = true;

        foreach (WmfObject record in records)
        {
            if (isBound)
            {
                // In the bounds pass, a locked and visible rasterizer replays only window origin
                // and extent records.
                if (this.IsLocked() && this.GetVisible() && !(record is WmfSetWindowOrg) && !(record is WmfSetWindowExt))
                {
                    continue;
                }
            }

            if (!this.ProcessEmbeddedEmf(record, isBound) && this.GetRenderMode() != WmfRenderMode.EmbeddedEmfOnly)
            {
                WmfRecordFactory2.CreateRecord(record).__n50a9e8da05598094b863c3ea(record, isBound, this);
                if (this.stopRendering)
                {
                    // Returning ends the pass at once, and later records are not looked at.
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Processes the records.
    /// </summary>
    /// <param name="records">The record stream.</param>
    /// <param name="isBound">if set to <c>true</c> [is bound].</param>
    private void ProcessRecords(StreamContainer records, bool isBound)
    {
        this.isBoundsEmpty = true;

        WmfObject record = null;

        WmfImageLoader2 recordReader = new WmfImageLoader2(records.Stream);
        // Reset so replay starts at the first record.
        recordReader.Reset();

        while ((record = recordReader.ReadRecord()) != null)
        {
            if (isBound && this.IsLocked() && this.GetVisible() && !(record is WmfSetWindowOrg) && !(record is WmfSetWindowExt))
            {
                continue;
            }

            // In EmbeddedEmfOnly mode, plain records are read but not passed to handlers.
            if (!this.ProcessEmbeddedEmf(record, isBound) && this.GetRenderMode() != WmfRenderMode.EmbeddedEmfOnly)
            {
                WmfRecordFactory2.CreateRecord(record).__n50a9e8da05598094b863c3ea(record, isBound, this);
                if (this.stopRendering)
                {
                    // Break rather than return, so the reader position is still restored below.
                    break;
                }
            }
        }

        // Runs whether the loop ended at the last record or on a stop.
        recordReader.RestorePosition();
    }
}
