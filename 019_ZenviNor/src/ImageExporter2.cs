/*
 * Exports one page by resolving the page object to a raster canvas and handing that canvas to the
 * abstract ExportImage hook. A sized element is rendered through CreateRenderer after the page
 * context is given RenderSettings2 built from white and the element's DPI. A cached context with a
 * text-style provider uses that provider's font canvas, and any other object is cast to a canvas
 * directly. Owner notifications bracket both the rendering and the export, and a canvas created
 * here is disposed afterwards.
 */
using System.IO;
using ZenviNor;

internal abstract class ImageExporter2 : ImageExporter4
{
    protected abstract void ExportImage(ImageExporter4.PageInfo cd, RasterCanvas destinationStream, Stream cacheProxy, ImageBase pageContext, Rectangle iso);

    protected override void ExportPage(
      ImageExporter4.PageInfo cd,
      CadRasterImage2 obj,
      Stream cacheProxy,
      ImageBase pageContext,
      Rectangle iso,
      Rectangle box)
    {
        RasterCanvas container;
        if (obj is SizedElementBase)
        {
            // Only a missing loader or one whose exact type is RenderSettings2 is replaced; the
            // context is cloned first, so the new loader is set on the clone rather than the
            // passed-in context.
            if (pageContext.GetLoader() == null || pageContext.GetLoader().GetType() == typeof(RenderSettings2))
            {
                pageContext = pageContext.Clone();
                RenderSettings2 settings = (RenderSettings2) GetSource().CreateDataSource(new object[3]
                {
                    Color.White,
                    obj.GetDpiX(),
                    obj.GetDpiY()
                });
                // Falls back to the page object's own factory when the source returns null for the
                // same arguments.
                if (settings == null)
                    settings = (RenderSettings2) obj.CreateDataSource(new object[3]
                    {
                        Color.White,
                        obj.GetDpiX(),
                        obj.GetDpiY()
                    });
                // Settings from the existing loader, if any, are copied into the new settings
                // before they replace it.
                pageContext.GetLoader()?.CopyTo(settings);
                pageContext.SetLoader(settings);
            }
            SizedElementBase element = (SizedElementBase) obj;
            BeginExport(cd, element);
            container = CreateRenderer(pageContext, box, element);
            EndExport(cd, element);
        }
        else if (pageContext.GetIsCached() && obj is ITextStyleProvider)
        {
            container = ((ITextStyleProvider) obj).GetFont();
        }
        else
        {
            // Any other object must itself be a RasterCanvas, otherwise this cast throws
            // InvalidCastException.
            container = (RasterCanvas) obj;
        }
        try
        {
            BeginExport(cd, container);
            // Source bounds act as a marker for the whole page and are swapped for the canvas's
            // own bounds.
            if (iso == GetSourceBounds())
                iso = container.GetBounds();
            ExportImage(cd, container, cacheProxy, pageContext, iso);
            EndExport(cd, container);
        }
        finally
        {
            // Only a canvas produced here is disposed; when the page object was itself the canvas,
            // it stays with the caller.
            if (container != obj)
                container.Dispose();
        }
    }

    protected virtual RasterCanvas CreateRenderer(ImageBase pageContext, Rectangle box, SizedElementBase grc) => ImageRenderer2.Render(grc, pageContext, box);

    private void BeginExport(ImageExporter4.PageInfo cd, SizedElementBase element)
    {
        (element.GetOwner() as CompositeItem)?.OnPageStart(cd.GetOrdinal(), element);
    }

    private void EndExport(ImageExporter4.PageInfo cd, SizedElementBase element)
    {
        (element.GetOwner() as CompositeItem)?.OnPageEnd(cd.GetOrdinal(), element);
    }

    private void BeginExport(ImageExporter4.PageInfo cd, RasterCanvas container)
    {
        (container.GetOwner() as CompositeLayer)?.RaiseChanged(cd.GetOrdinal(), container);
    }

    private void EndExport(ImageExporter4.PageInfo cd, RasterCanvas container)
    {
        (container.GetOwner() as CompositeLayer)?.DisposeChild(cd.GetOrdinal(), container);
    }
}
