/*
 * Wraps a rendering visitor that Create picks from the render options: an SVG exporter or a shape
 * container, either one given a font fallback resolver. Each WriteTo overload sends the page to a
 * forwarding visitor when the page's limit is below the threshold, and otherwise to the main
 * visitor cast to the type that target needs. The threshold starts at 0 and changes only through
 * SetThreshold.
 */
using System.Drawing;


internal sealed class RecordWriter4
{
    private ReportVisitor visitor;

    private ForwardingVisitor fallback;

    private int threshold;

    internal RecordWriter4(ReportVisitor writer)
    {
        this.visitor = writer;
        this.fallback = new ForwardingVisitor(writer);
        this.threshold = 0;
    }

    internal ReportVisitor GetWriter()
    {
        return visitor;
    }

    internal void Reset()
    {
        visitor.ClearSections();
    }

    internal void Commit()
    {
        visitor.VisitBegin();
    }

    /// <summary>
    /// This overload casts the visitor to SvgExporter, while the Graphics and IGraphicsState
    /// overloads cast to ContainerShape. A visitor of the other kind makes the cast throw
    /// InvalidCastException.
    /// </summary>
    internal void WriteTo(PageRenderer3 page, System.IO.Stream stream)
    {
        if (page.GetPageLimit() < this.threshold)
        {
            this.fallback.VisitBegin(page);
        }
        else
        {
            ((SvgExporter)this.visitor).Write(page, stream);
        }
    }

    internal void WriteTo(PageRenderer3 page, Graphics graphics)
    {
        if (page.GetPageLimit() < this.threshold)
        {
            this.fallback.VisitBegin(page);
        }
        else
        {
            ((ContainerShape)this.visitor).BeginWithGraphics(page, graphics);
        }
    }

    internal void WriteTo(PageRenderer3 page, IGraphicsState state)
    {
        if (page.GetPageLimit() < this.threshold)
        {
            this.fallback.VisitBegin(page);
        }
        else
        {
            ((ContainerShape)this.visitor).Begin(page, state);
        }
    }

    internal void WriteTo(PageRenderer3 page)
    {
        if (page.GetPageLimit() < this.threshold)
        {
            this.fallback.VisitBegin(page);
        }
        else
        {
            this.visitor.VisitBegin(page);
        }
    }

    internal int GetThreshold()
    {
        return this.threshold;
    }

    internal void SetThreshold(int seq)
    {
        this.threshold = seq;
    }

    /// <summary>
    /// Workbook font sources feed the resolver only when the options ask for workbook fonts. SVG
    /// output gets an SvgExporter; every other format gets a ContainerShape that uses an HDC only
    /// for EMF. High-quality interpolation sets the visitor active.
    /// </summary>
    internal static RecordWriter4 Create(RenderOptions5 options, Workbook3 workbook)
    {
        RenderContext4 data;
        if (options.UseWorkbookFonts())
        {
            data = new FontFallbackResolver(workbook.GetFontSettings().GetSources(), options.GetDefaultFont());
        }
        else
        {
            data = new FontFallbackResolver(null, options.GetDefaultFont());
        }

        ReportVisitor result;
        if (options.GetImageFormat() == ImageFormatCode.Svg)
        {
            result = new SvgExporter(data, options.GetSvgOptions());
        }
        else
        {
            ContainerShape shape = new ContainerShape(data);
            shape.SetUseHdc(options.GetImageFormat() == ImageFormatCode.Emf);
            result = shape;
        }
        result.SetActive(options.GetInterpolation() == InterpolationMode2.HighQuality);
        return new RecordWriter4(result);
    }
}
