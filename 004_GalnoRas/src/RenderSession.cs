/*
 * Holds the shared state for drawing one metafile: an object table, a drawing context with a
 * saved-state stack, a shape formatter and an optional page renderer overlay. Calls to Begin,
 * Draw, End and Complete go out to every registered loader in the order they were added. The shape
 * formatter is always first, and CreateOverlay appends the page renderer after it. Dispose
 * releases only the page renderer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class RenderSession : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly DrawingContext2 drawingContext;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly WmfObjectTable objectTable;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ShapeFormatter shapeFormatter;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly MetafileReader metafileReader;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly LayoutContext2 layoutContext;

    /// <summary>
    /// PushState and PopState use this as a LIFO stack of saved drawing-context states.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stack<DrawingContext3> states = new Stack<DrawingContext3>();

    /// <summary>
    /// Loaders receive each element callback in list order, so the shape formatter always runs
    /// before any overlay.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<IResourceLoader> loaders = new List<IResourceLoader>();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PageRenderer3 pageRenderer;

    public RenderSession(MetafileReader metafileReader, bool skipRasterImages, LayoutContext2 options)
    {
        this.metafileReader = metafileReader;
        this.layoutContext = options;
        // objectTable must be assigned before drawingContext is built, because GetDrawingSurface
        // returns this field.
        this.objectTable = new WmfObjectTable(skipRasterImages);
        // When raster images are skipped the table gets default objects. Otherwise it reserves one
        // slot per metafile record.
        if (skipRasterImages)
        {
            this.objectTable.AddDefaultObjects();
        }
        else
        {
            this.objectTable.ReserveSlots(metafileReader.GetRecordCount());
        }

        this.drawingContext = new DrawingContext2(this.GetDrawingSurface(), metafileReader, skipRasterImages, this.layoutContext);
        // The shape formatter needs the drawing context's clip region and page transform, so it
        // has to be built after drawingContext.
        this.shapeFormatter = new ShapeFormatter(metafileReader.GetBounds(), this.drawingContext.GetClipRegion(), this.drawingContext.GetPageTransform());

        this.loaders.Add(this.shapeFormatter);
    }

    public void Dispose()
    {
        // The page renderer exists only after CreateOverlay. Setting it to null makes a second
        // Dispose call do nothing.
        if (this.pageRenderer != null)
        {
            this.pageRenderer.Dispose();

            this.pageRenderer = null;
        }
    }

    public void PushState()
    {
        var context = this.drawingContext.SaveState();

        this.states.Push(context);
    }

    public void PopState()
    {
        // An unmatched PopState is ignored rather than throwing.
        if (this.states.Count == 0)
        {
            return;
        }
        
        var context = this.states.Pop();

        this.drawingContext.RestoreState(context);
    }

    public void Complete()
    {
        foreach (var processor in this.loaders)
        {
            processor.Reset();
        }
    }

    public void Begin(DrawingElement2 d)
    {
        foreach (var processor in this.loaders)
        {
            processor.Load(d);
        }
    }

    /// <summary>
    /// Draw forwards to Unload on each loader.
    /// </summary>
    public void Draw(DrawingElement2 d)
    {
        foreach (var processor in this.loaders)
        {
            processor.Unload(d);
        }
    }

    /// <summary>
    /// End forwards to Refresh on each loader.
    /// </summary>
    public void End(DrawingElement2 d)
    {
        foreach (var processor in this.loaders)
        {
            processor.Refresh(d);
        }
    }

    public void CreateOverlay()
    {
        // The overlay uses the same bounds, clip region and page transform as the shape formatter,
        // plus the layout context's font provider.
        this.pageRenderer = new PageRenderer3(this.metafileReader.GetBounds(), this.drawingContext.GetClipRegion(), this.drawingContext.GetPageTransform(), this.GetResourceProvider());
        // The page renderer draws the main group the shape formatter has built so far.
        this.pageRenderer.DrawPage(this.shapeFormatter.GetMainGroup());

        // Once added, the renderer also gets every later Begin, Draw, End and Complete call.
        this.loaders.Add(this.pageRenderer);
    }

    
    public DrawingContext2 GetRenderContext()
    {
        return this.drawingContext;
    }

    
    public WmfObjectTable GetDrawingSurface()
    {
        return this.objectTable;
    }

    
    public ShapeFormatter GetRootLayer()
    {
        return this.shapeFormatter;
    }

    public IFontProvider GetResourceProvider()
    {
        return this.layoutContext.GetContext();
    }

    
    /// <summary>
    /// Returns null until CreateOverlay has been called, and again after Dispose.
    /// </summary>
    public PageRenderer3 GetOverlayLayer()
    {
        return this.pageRenderer;
    }
}
