/*
 * Plays WMF records into an EmfCanvas, either drawing them or, in a measuring pass, collecting
 * transformed points into a bounding rectangle. Records come from the image's cached list or from
 * its data stream, and each goes to a handler from RecordHandlerFactory, which calls back into
 * SetOffset, SetArea and the flag accessors. Escape records with embedded EMF data are buffered
 * and, once complete, drawn as a separate metafile appended to the canvas, which can end WMF
 * playback depending on the render mode.
 */
using System;
using System.Drawing;

internal sealed class WmfBoundsRenderer : IBorderSettings
{
    private readonly SelneNo.FileFormats.Wmf.WmfImage image;

    private RectangleF bounds;

    /// <summary>
    /// Set at the start of each record pass; the first included point then zeroes bounds before
    /// growing it.
    /// </summary>
    private bool resetBounds;

    /// <summary>
    /// Embedded EMF bytes gathered across escape records; null when nothing is pending.
    /// </summary>
    private ByteBuffer2 embeddedEmf;

    /// <summary>
    /// Set after an embedded EMF is drawn in Auto or EmbeddedEmfOnly mode, to end the current
    /// record loop.
    /// </summary>
    private bool stopRendering;

    private SelneNo.FileFormats.Wmf.WmfRenderMode renderMode;

    private bool top;

    private bool right;

    private bool bottom;

    private EmfCanvas canvas;

    public WmfBoundsRenderer(SelneNo.FileFormats.Wmf.WmfImage a, EmfCanvas b, SelneNo.FileFormats.Wmf.WmfRenderMode c)
    {
        image = a;
        SetStyle(b);
        SetRenderMode(c);
    }

    public WmfBoundsRenderer(SelneNo.FileFormats.Wmf.WmfImage a, EmfCanvas b)
        : this(a, b, SelneNo.FileFormats.Wmf.WmfRenderMode.WmfRecordsOnly)
    {
    }

    public SelneNo.Rectangle ComputeBounds()
    {
        // Each value is rounded up: an X of -1.5 becomes -1 and a width of 10.2 becomes 11.
        return new SelneNo.Rectangle((int)Math.Ceiling(bounds.X), (int)Math.Ceiling(bounds.Y), (int)Math.Ceiling(bounds.Width), (int)Math.Ceiling(bounds.Height));
    }

    public SelneNo.FileFormats.Wmf.WmfRenderMode GetRenderMode()
    {
        return renderMode;
    }

    public void SetRenderMode(SelneNo.FileFormats.Wmf.WmfRenderMode a)
    {
        renderMode = a;
    }

    public bool GetTop()
    {
        return top;
    }

    public void SetTop(bool a)
    {
        top = a;
    }

    public bool GetRight()
    {
        return right;
    }

    public void SetRight(bool a)
    {
        right = a;
    }

    public bool GetBottom()
    {
        return bottom;
    }

    public void SetBottom(bool a)
    {
        bottom = a;
    }

    private void RenderRecords(SelneNo.FileFormats.Emf.MetaObjectList a, bool b)
    {
        resetBounds = true;
        foreach (SelneNo.FileFormats.Wmf.Objects.WmfObject item in a)
        {
            // In a measuring pass with top and right both set, only window origin and extent
            // records go on; embedded EMF handling consumes its records, and EmbeddedEmfOnly mode
            // plays no plain WMF record.
            if ((b && GetTop() && GetRight() && !(item is SelneNo.FileFormats.Wmf.Objects.WmfSetWindowOrg) && !(item is SelneNo.FileFormats.Wmf.Objects.WmfSetWindowExt)) || ProcessEmbeddedEmf(item, b) || GetRenderMode() == SelneNo.FileFormats.Wmf.WmfRenderMode.EmbeddedEmfOnly)
            {
                continue;
            }
            RecordHandlerFactory.CreateHandler(item).pmn(item, b, this);
            if (stopRendering)
            {
                break;
            }
        }
    }

    private void RenderRecords(SelneNo.StreamContainer a, bool b)
    {
        resetBounds = true;
        WmfLoader loader = new WmfLoader(a.Stream);
        // adsf is called once before reading, and adsg once after the loop, also after a break.
        loader.adsf();
        SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject;
        while ((wmfObject = loader.adsh()) != null)
        {
            if (!b || !GetTop() || !GetRight() || wmfObject is SelneNo.FileFormats.Wmf.Objects.WmfSetWindowOrg || wmfObject is SelneNo.FileFormats.Wmf.Objects.WmfSetWindowExt)
            {
                if (ProcessEmbeddedEmf(wmfObject, b) || GetRenderMode() == SelneNo.FileFormats.Wmf.WmfRenderMode.EmbeddedEmfOnly)
                {
                    continue;
                }
                RecordHandlerFactory.CreateHandler(wmfObject).pmn(wmfObject, b, this);
                if (stopRendering)
                {
                    break;
                }
            }
        }
        loader.adsg();
    }

    public EmfCanvas GetStyle()
    {
        return canvas;
    }

    public void SetStyle(EmfCanvas a)
    {
        canvas = a;
    }

    public void Render()
    {
        // Bottom is the negation of dgpd(), the same test that picks the anisotropic map mode
        // below.
        SetBottom(!image.dqvd.dgpd());
        if (!image.dqvd.dgpb().azka())
        {
            GetStyle().GetState().cbvm(GraphicsConversions.ToDrawing(image.dqvd.dgpb().azjr().Location));
        }
        GetStyle().GetState().cbvi(new Size(image.dqvd.dgpb().azjv().Width, image.dqvd.dgpb().azjv().Height));
        GetStyle().GetState().cbvk(new Size(image.dqvd.dgpb().azjv().Width, image.dqvd.dgpb().azjv().Height));
        GetStyle().GetState().cbvg(image.dqvd.dgpd() ? SelneNo.FileFormats.Emf.Emf.Consts.EmfMapMode.MM_ANISOTROPIC : SelneNo.FileFormats.Emf.Emf.Consts.EmfMapMode.MM_TEXT);
        stopRendering = false;
        // The cached record list is used when the image is cached or has no data stream; otherwise
        // records are read from the stream.
        if (image.IsCached || image.DataStreamContainer == null)
        {
            RenderRecords(image.Records, b: false);
        }
        else
        {
            RenderRecords(image.DataStreamContainer, b: false);
        }
    }

    public SelneNo.Rectangle MeasureBounds()
    {
        stopRendering = false;
        if (image.IsCached || image.DataStreamContainer == null)
        {
            RenderRecords(image.Records, b: true);
        }
        else
        {
            RenderRecords(image.DataStreamContainer, b: true);
        }
        // If no handler includes a point during the pass, bounds keeps the values it held before.
        return ComputeBounds();
    }

    public void SetOffset(SelneNo.Point a)
    {
        PointF pt = GetStyle().GetTransform().upa().csnb(new PointF(a.X, a.Y));
        IncludePoint(pt);
    }

    public void SetArea(SelneNo.Rectangle a)
    {
        PointF[] array = new PointF[4]
        {
            new PointF(a.Left, a.Top),
            new PointF(a.Right, a.Top),
            new PointF(a.Right, a.Bottom),
            new PointF(a.Left, a.Bottom)
        };
        GetStyle().GetTransform().upa().csna(array);
        PointF[] array2 = array;
        for (int i = 0; i < array2.Length; i++)
        {
            PointF point = array2[i];
            IncludePoint(point);
        }
    }

    private void IncludePoint(PointF a)
    {
        // Resetting to an empty box at 0,0 means the origin always lies inside the result.
        if (resetBounds)
        {
            bounds.X = 0f;
            bounds.Y = 0f;
            bounds.Width = 0f;
            bounds.Height = 0f;
            resetBounds = false;
        }
        // Example after a reset: point 5,5 sets width and height to 5; then -2,3 moves X to -2 and
        // widens to 7, giving -2,0,7,5.
        if (a.X < bounds.Left)
        {
            bounds.Width += bounds.Left - a.X;
            bounds.X = a.X;
        }
        if (a.Y < bounds.Top)
        {
            bounds.Height += bounds.Top - a.Y;
            bounds.Y = a.Y;
        }
        if (a.X > bounds.Right)
        {
            bounds.Width = a.X - bounds.X;
        }
        if (a.Y > bounds.Bottom)
        {
            bounds.Height = a.Y - bounds.Y;
        }
    }

    private bool ProcessEmbeddedEmf(SelneNo.FileFormats.Wmf.Objects.WmfObject a, bool b)
    {
        // Returns true when the record was consumed here and must not go to a handler.
        bool result = true;
        SelneNo.FileFormats.Wmf.Objects.WmfEscape wmfEscape = a as SelneNo.FileFormats.Wmf.Objects.WmfEscape;
        SelneNo.FileFormats.Wmf.Objects.EscapeRecords.WmfEscapeEnhancedMetafile wmfEscapeEnhancedMetafile = null;
        if (wmfEscape != null)
        {
            wmfEscapeEnhancedMetafile = wmfEscape.EscapeRecord as SelneNo.FileFormats.Wmf.Objects.EscapeRecords.WmfEscapeEnhancedMetafile;
        }
        if (wmfEscapeEnhancedMetafile != null)
        {
            // While measuring, for unchecked blocks, or in WmfRecordsOnly mode, the escape is
            // consumed without buffering.
            if (b || !wmfEscapeEnhancedMetafile.Checked || GetRenderMode() == SelneNo.FileFormats.Wmf.WmfRenderMode.WmfRecordsOnly)
            {
                return true;
            }
            if (embeddedEmf == null)
            {
                // The buffer is sized from the declared total; AppendBytes returning true triggers
                // drawing and clearing.
                embeddedEmf = new ByteBuffer2(wmfEscapeEnhancedMetafile.EnhancedMetafileDataSize);
                if (embeddedEmf.AppendBytes(wmfEscapeEnhancedMetafile.EnhancedMetafileData))
                {
                    FlushEmbeddedEmf();
                }
            }
            else if (embeddedEmf.AppendBytes(wmfEscapeEnhancedMetafile.EnhancedMetafileData))
            {
                FlushEmbeddedEmf();
            }
        }
        else if (embeddedEmf != null)
        {
            // A record that is not an EMF escape arriving while data is pending flushes it, and
            // that record is itself reported as consumed.
            FlushEmbeddedEmf();
        }
        else
        {
            result = false;
        }
        return result;
    }

    private void ClearEmbeddedEmf()
    {
        embeddedEmf = null;
    }

    private void FlushEmbeddedEmf()
    {
        RenderEmbeddedEmf();
        ClearEmbeddedEmf();
    }

    private void RenderEmbeddedEmf()
    {
        // Any exception while loading or drawing the embedded EMF is caught and discarded, leaving
        // stopRendering unchanged.
        try
        {
            using SelneNo.StreamContainer streamContainer = SelneNo.Cache.djss(embeddedEmf.GetBuffer().Length);
            streamContainer.Write(embeddedEmf.GetBuffer(), 0, embeddedEmf.GetBuffer().Length);
            streamContainer.Position = 0L;
            using SelneNo.FileFormats.Emf.MetaImage metaImage = (SelneNo.FileFormats.Emf.MetaImage)SelneNo.Image.Load(streamContainer.Stream);
            // Default rasterization options use a white background and the metafile's own width
            // and height.
            SelneNo.ImageOptions.MetafileRasterizationOptions options = (SelneNo.ImageOptions.MetafileRasterizationOptions)metaImage.GetDefaultOptions(new object[] { SelneNo.Color.White, metaImage.Size.Width, metaImage.Size.Height }).VectorRasterizationOptions;
            GetStyle().AppendCanvas(metaImage.dmda(options).GetRecordedCanvas());
            // Auto and EmbeddedEmfOnly modes end WMF playback once an embedded EMF has been drawn.
            stopRendering = GetRenderMode() == SelneNo.FileFormats.Wmf.WmfRenderMode.Auto || GetRenderMode() == SelneNo.FileFormats.Wmf.WmfRenderMode.EmbeddedEmfOnly;
        }
        catch (Exception)
        {
        }
    }
}
