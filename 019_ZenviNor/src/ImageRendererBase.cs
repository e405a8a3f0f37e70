/*
 * Exports an image to PDF through a rasterizer picked by ImageHandlerRegistry2, while subclasses
 * supply the rasterization context, page rendering and layout rendering. Export sets each page's
 * size, margins and scale on the shared rasterization options before rendering it. When the
 * rasterizer reports IsEmpty, a page is drawn through RenderPage with its bounds; otherwise it is
 * drawn through RenderLayout. A blank page is added when nothing rendered, then document info is
 * written. CalculateSize converts page sizes between unit types and caps the larger side at 14390
 * while keeping the aspect ratio.
 */
using System;
using System.IO;
using System.Threading;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.U3d;
using ZenviNor.ImageOptions;

internal abstract class ImageRendererBase : IImageExporter
{
    /// <summary>
    /// Set by Export when the PDF options ask for 3D content but the source is not a U3dImage; left
    /// for subclasses to read.
    /// </summary>
    protected bool isNonU3dImage;
    /// <summary>
    /// Stored at the start of Export and passed by ConvertPage to U3dImageRenderer.PrepareScene.
    /// </summary>
    protected Image sourceImage;
    protected abstract FillMode CreateRasterizationContext();
    protected abstract bool RenderPage(GeometryLoader2 p0, ToleranceValue p1, Vector3D2 p2, Vector3D2 p3, IRasterizer p4, int p5, ImageOptionsBase p6, VisitableNode2 p7, Transform2 p8);
    protected abstract void RenderLayout(GeometryLoader2 p0, ToleranceValue p1, ImageOptionsBase p2, ref BitmapTexture p3);
    protected abstract void PrepareOptions(Rectangle p0, VectorRasterizationOptions p1);
    public Type GetImageType()
    {
        return null;
    }
    public void Export(Image a, Stream b, ImageOptionsBase c)
    {
        Export(a, b, c, Rectangle.Empty);
    }
    /// <summary>
    /// The node must be a ContainerElement. Its first child, when a VisitableNode2, gets an
    /// identity transform before the whole node is written to U3D in memory. The scene is then
    /// rebuilt from those bytes at size b×c, and when g is true it is wrapped in a VisitableNode2
    /// under a ToleranceValue of the same size.
    /// </summary>
    protected NodeBase5 ConvertPage(NodeBase5 a, float b, float c, bool g)
    {
        var container = (ContainerElement)a;
        if (container[0] is VisitableNode2)
        {
            (container[0] as VisitableNode2).SetCurrent(new Transform2());
        }

        byte[] d = null;
        using (MemoryStream e = new MemoryStream())
        {
            U3dImageWriter f = new U3dImageWriter(e, new U3dOptions(), null);
            f.Accept(a);
            d = e.ToArray();
        }

        NodeBase5 h;
        U3dImageRenderer.PrepareScene(d, b, c, sourceImage, out h);
        if (!g)
        {
            return h;
        }

        var i = new VisitableNode2();
        i.AddChild(h);
        var j = new ToleranceValue(b, c);
        j.AddChild(i);
        return j;
    }
    public void Export(Image a, Stream b, ImageOptionsBase c, Rectangle g)
    {
        IRasterizer i;
        CadRasterizationOptions j;
        RenderOptions k;
        CancellationToken m;
        // PrepareOptions and the PdfOptions cast run before the try block, so a non-PDF options
        // object raises InvalidCastException without the wrapping done in the catch.
        PrepareOptions(g, c.VectorRasterizationOptions);
        var n = (PdfOptions)c;
        var o = c.VectorRasterizationOptions;
        try
        {
            {
                k = new RenderOptions();
                // The compliance value is carried over by its integer value into the render state.
                if (!(n.CorePdfOptions is null)) k.SetState((Direction2)(int)(n.CorePdfOptions.Compliance));
                m = c.CancellationToken;
                sourceImage = a;
                isNonU3dImage = n.Is3DContent && !(a is U3dImage);
                j = (CadRasterizationOptions)o;
                i = CreateRasterizer(a, o);
                var p = i.RasterizeEntities(c, this);
                GeometryLoader2 q;
                // When the rasterizer reports IsEmpty, output goes through a DeferredElementFilter
                // instead of a plain GeometryLoader2.
                if (i.IsEmpty())
                    q = new DeferredElementFilter(b, k, m);
                else
                    q = new GeometryLoader2(b, k, m);
                var r = false;
                BitmapTexture ef = null;
                // r records whether any page was actually rendered, and ef is shared by reference
                // across every RenderLayout call.
                for (var s = 0; s < p.Count; s++)
                {
                    var t = p[s].GetResolution();
                    var u = new SizeF(p[s].GetPageWidth(), p[s].GetPageHeight());
                    o.PageSize = u;
                    o.Margins = p[s].GetPadding();
                    o.SetScale(p[s].GetScale());
                    // When the rasterizer reports IsEmpty, the page is built from the bounds,
                    // shapes and transform the rasterizer returns, and the loop then continues to
                    // the next page.
                    if (i.IsEmpty())
                    {
                        i.GetBoundsOut(c, t, out var dx, out var dy, out var shapes, out var ib, out var id);
                        var ia = i.GetOptions();
                        VisitableNode2 ie = new VisitableNode2();
                        ie.SetNestedEntity(shapes);
                        ie.SetCurrent(ib);
                        var ws = false;
                        // RenderPage is only attempted when the rasterizer supplies a
                        // ToleranceValue; its boolean result marks the page as rendered.
                        if (ia is not null)
                        {
                            ws = RenderPage(q, ia, dx, dy, i, t, c, ie, id);
                            if (ws)
                            {
                                r = true;
                            }
                        }

                        // An unrendered page gets a blank page of the current size only when
                        // Layouts is set and non-empty.
                        if (!ws)
                        {
                            if (j.Layouts is not null && (j.Layouts is null || j.Layouts.Length != 0))
                            {
                                q.Visit(new ToleranceValue(o.PageWidth, o.PageHeight));
                            }
                        }

                        continue;
                    }

                    // Otherwise the rasterizer is initialized for this resolution, and a non-null
                    // ToleranceValue means the layout is drawn and counted as rendered.
                    i.Initialize(c, t);
                    var eu = i.GetOptions();
                    bool br = eu is not null;
                    if (br)
                    {
                        r = true;
                        var dh = eu;
                        RenderLayout(q, dh, c, ref ef);
                    }
                    else
                    {
                        if (j.Layouts is not null)
                        {
                            if (j.Layouts is null || j.Layouts.Length != 0)
                            {
                                q.Visit(new ToleranceValue(o.PageWidth, o.PageHeight));
                            }
                        }
                    }
                }

                i.FinishRendering(j);
                // Ensures the output has at least one page when no page rendered, sized from the
                // last page settings applied.
                if (!r)
                {
                    q.Visit(new ToleranceValue(o.PageWidth, o.PageHeight));
                }

                WriteDocumentInfo(q, n);
            }
        }
        catch (Exception e)
        {
            // For EldeTix images, the file version is read from the header; a failed read is
            // printed to the console and treated as unknown. A version that neither registry
            // recognizes raises a not-supported exception for DXF and DWG. Every other failure is
            // rethrown wrapped, with the original message formatted into the new one.
            if (a is EldeTix)
            {
                CadStringParameter p1 = null;
                try
                {
                    p1 = (CadStringParameter)((EldeTix)a).Header.HeaderProperties[CadHeaderAttribute.ACADVER][0];
                }
                catch (Exception x)
                {
                    Console.WriteLine(x.ToString());
                }
                if (p1 is not null && !NameRegistry3.IsSupported(p1.Value) && !NameRegistry.IsKnown(p1.Value)) throw new ExceptionFactory2().CreateNotSupported(CadFileFormat2.Dxf | CadFileFormat2.Dwg);
            }
            throw new Exception(string.Format(ResourceStrings2.GetString(-923307521), e.Message), e);
        }
        finally
        {
            // Runs on success and on every failure path, so raster checks are re-enabled even when
            // export throws.
            RasterCheck.SetEnabled(true);
        }
    }
    /// <summary>
    /// The options must be CadRasterizationOptions, because their PDF product location is passed to
    /// the registry along with a fresh context from the subclass.
    /// </summary>
    private IRasterizer CreateRasterizer(Image a, VectorRasterizationOptions b)
    {
        return ImageHandlerRegistry2.Dispatch(a, CreateRasterizationContext(), ((CadRasterizationOptions)b).PdfProductLocation);
    }
    /// <summary>
    /// Producer and creator come from resource strings, and the creation date is the local time.
    /// Author, keywords, subject and title are copied from the options, and the loader is finished
    /// only after all info is set.
    /// </summary>
    private static void WriteDocumentInfo(GeometryLoader2 a, PdfOptions b)
    {
        a.GetReader().GetDocumentInfo().SetProducer(ResourceStrings2.GetString(-923307556));
        a.GetReader().GetDocumentInfo().SetCreationDate(DateTime.Now);
        a.GetReader().GetDocumentInfo().SetCreator(ResourceStrings2.GetString(-923307594));
        a.GetReader().GetDocumentInfo().SetAuthor(b.PdfDocumentInfo.Author);
        a.GetReader().GetDocumentInfo().SetKeywords(b.PdfDocumentInfo.Keywords);
        a.GetReader().GetDocumentInfo().SetSubject(b.PdfDocumentInfo.Subject);
        a.GetReader().GetDocumentInfo().SetTitle(b.PdfDocumentInfo.Title);
        a.Finish();
    }
    /// <summary>
    /// The base returns false, so CalculateSize converts units unless a subclass claims support for
    /// the unit.
    /// </summary>
    protected virtual bool SupportsUnit(UnitType a)
    {
        return false;
    }
    public SizeF CalculateSize(PageSizingOptions a, Image b, CadRasterizationOptions c, ImageOptionsBase g, int i, IRasterizer j, SizeF k)
    {
        // Explicit width and height override the fallback size k one dimension at a time.
        var l = (float)(a.Width ?? k.Width);
        var m = (float)(a.Height ?? k.Height);
        var n = new SizeF(l, m);
        // Conversion applies only to wireframe rendering or non-3D images.
        var o = !(c.RenderMode3D != RenderMode3D.Wireframe && b.Is3D);
        var p = b.UnitType;
        var q = a.OverrideOutputUnitType ?? (UnitType)21;
        if (o && !SupportsUnit(a.OverrideOutputUnitType ?? p))
        {
            double r = UnitConverter4.GetConversionFactor(p, q);
            // A unitless target takes its points-per-unit from the source unit instead.
            double s = q == UnitType.Unitless ? UnitConverter4.GetPointsPerUnit(p) : UnitConverter4.GetPointsPerUnit(q);
            double m1 = n.Height * r / s;
            double n1 = n.Width * r / s;
            // When both units are unitless, the size is divided by a further 1.333333.
            if (q == UnitType.Unitless && p == UnitType.Unitless)
            {
                m1 /= 1.333333d;
                n1 /= 1.333333d;
            }

            // Caps the larger side at 14390 and scales the other by the same factor. For example
            // 20000×10000 scales by 0.7195 to 14390×7195.
            if (m1 >= 14390 || n1 >= 14390)
            {
                double max = Math.Max(n1, m1);
                double s1 = 14390 / max;
                m1 *= s1;
                n1 *= s1;
            }

            n.Height = (float)m1;
            n.Width = (float)n1;
        }

        return n;
    }
    public UnitType GetUnitType(ImageOptionsBase a)
    {
        return UnitType.Point;
    }
}
