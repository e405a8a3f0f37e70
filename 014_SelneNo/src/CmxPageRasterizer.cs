/*
 * RenderPage picks an output width and height and a source box for the active positioning mode,
 * using page sizes scaled by 96. BuildPage then draws the page through a VectorRenderer and may
 * replace the box with the drawn content's extents. It then creates the page with borders and
 * applies the page transform. The disposable that BuildPage returns is held until
 * ReleaseManagedResources, and images are painted afterwards unless the mode is VectorOnly.
 */
using SelneNo;
using SelneNo.FileFormats.Cmx;
using SelneNo.FileFormats.Cmx.ObjectModel;
using SelneNo.ImageOptions;
using Aspose.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Renders one CMX page into an GarmenixPage, sizing and positioning it according to the positioning
/// mode chosen in the rasterization options.
/// </summary>
internal sealed class CmxPageRasterizer : VectorPageRenderer<CmxImagePage, CmxRasterizationOptions>
{
    /// <summary>
    /// Set from BuildPage's result on each RenderPage call and disposed in ReleaseManagedResources;
    /// it stays null if RenderPage never ran, hence the null-conditional call there.
    /// </summary>
    private IDisposable resources;

    public CmxPageRasterizer(CmxImagePage page, ExportMode exportMode)
        : base(page, exportMode)
    {
    }

    protected override CmxRasterizationOptions CreateOptions()
    {
        return new CmxRasterizationOptions
        {
            PageSize = GetPageSize()
        };
    }

    protected override GarmenixPage RenderPage(CmxRasterizationOptions options, Rectangle bounds)
    {
        float width;
        float height;
        RectangleF box;
        GarmenixPage page = null;

        // A page with dqtx set treats options-defined positioning as relative. options.Positioning
        // itself is left unchanged, so BuildPage re-tests the same pair of conditions to reach its
        // extents branch.
        PositioningTypes positioningModel = options.Positioning;
        if (CmxDocumentContext.CmxPage.dqtx && positioningModel == PositioningTypes.DefinedByOptions)
        {
            positioningModel = PositioningTypes.Relative;
        }

        switch (positioningModel)
        {
            case PositioningTypes.DefinedByDocument:
                // With bounds.dqvu true, the output takes the bounds' size and the box is offset
                // by half the page size times 96; a page Width 2, Height 1 gives X = -96, Y = -48.
                if (bounds.dqvu)
                {
                    width = bounds.Width;
                    height = bounds.Height;
                    box = new RectangleF
                    {
                        X = -(CmxDocumentContext.CmxPage.Width * 96 / 2f),
                        Y = -(CmxDocumentContext.CmxPage.Height * 96 / 2f),
                        Width = bounds.Width,
                        Height = bounds.Height
                    };
                }
                else
                {
                    // Otherwise the context's float size is used and the box is centred on the
                    // origin, e.g. 200 x 100 gives X = -100, Y = -50.
                    width = CmxDocumentContext.WidthF;
                    height = CmxDocumentContext.HeightF;
                    box = new RectangleF
                    {
                        X = -width / 2,
                        Y = -height / 2,
                        Width = width,
                        Height = height
                    };
                }
                break;
            case PositioningTypes.DefinedByOptions:
                // These page-derived values only position the box. The box size comes from WidthF
                // and HeightF, and the output size is then replaced by the option page size.
                width = CmxDocumentContext.CmxPage.Width * 96;
                height = CmxDocumentContext.CmxPage.Height * 96;
                box = new RectangleF
                {
                    X = -width / 2,
                    Y = -height / 2,
                    Width = CmxDocumentContext.WidthF,
                    Height = CmxDocumentContext.HeightF
                };
                width = options.PageWidth;
                height = options.PageHeight;
                break;
            case PositioningTypes.Relative:
                // Uses the page BoundBox scaled by 96, or the whole page rectangle at the origin
                // when either scaled side is zero.
                box = CmxDocumentContext.CmxPage.BoundBox * 96;
                if (box.Width == 0 || box.Height == 0)
                {
                    box = new RectangleF(0, 0, CmxDocumentContext.CmxPage.Width * 96, CmxDocumentContext.CmxPage.Height * 96);
                }
                // Y is negated and negative sizes made positive, alongside the -96 vertical scale
                // set in BuildPage; Left 10, Top 20, Width -50 becomes X 10, Y -20, Width 50.
                box = new RectangleF
                {
                    X = box.Left,
                    Y = -box.Top,
                    Width = System.Math.Abs(box.Width),
                    Height = System.Math.Abs(box.Height)
                };
                if (bounds.dqvu)
                {
                    width = bounds.Width;
                    height = bounds.Height;
                }
                else
                {
                    width = box.Width;
                    height = box.Height;
                }
                // The inset comes after width and height are fixed, so it trims only the source
                // box, not the output size.
                box = InsetBox(box, 1.0f);
                break;
            default:
                throw new NotSupportedException(string.Format(StringTable.GetString(1522906283), options.Positioning));
        }

        // BuildPage may recompute width, height and box on its own copies; only page comes back,
        // through the ref argument.
        resources = BuildPage(ref page, width, height, box, options, bounds);
        if (renderFlags != ExportMode.VectorOnly)
        {
            ImageRasterizer3.PaintImage(page, CmxDocumentContext, ArgbColor.ckbi);
        }
        return page;
    }

    protected override void NormalizePageSize(VectorRasterizationOptions options)
    {
        // Only options-defined positioning normalises the page size through the base; document and
        // relative modes keep the size they derive themselves.
        if (options.Positioning == PositioningTypes.DefinedByOptions)
            base.NormalizePageSize(options);
    }

    protected override void ReleaseManagedResources()
    {
        resources?.Dispose();
        base.ReleaseManagedResources();
    }

    private IDisposable BuildPage(ref GarmenixPage page, float width, float height, RectangleF box, CmxRasterizationOptions options, Rectangle bounds)
    {
        IDisposableProvider provider;
        GarmenixCanvas canvas;
        {
            provider = RenderFactory.cxzt(CmxDocumentContext.dobu());
            {
                var renderer = new VectorRenderer(options.ResolutionSettings, provider, options);
                renderer.PushCanvas(null);
                canvas = renderer.GetCanvas();
                SpecIdentifierFactory.CreateIdentifier<CmxPage>(CmxDocumentContext.CmxPage).pmn(renderer);
                renderer.ApplyStyles();
                GarmenixCanvas recordedCanvas = renderer.GetRecordedCanvas();
                // A transform is created when the canvas has none, so the following Scale has a
                // target.
                if (canvas.akwu() == null)
                {
                    canvas.akwv(new Transform2D());
                }
                // The factor of 96 matches the one applied to page sizes in RenderPage, and the
                // negative vertical factor flips the Y axis.
                canvas.akwu().Scale(96.0f, -96.0f);
                // Relative mode, including the fallback from options-defined to relative for a
                // flagged page, enters this branch.
                if (options.Positioning == PositioningTypes.Relative
                    || (CmxDocumentContext.CmxPage.dqtx && options.Positioning == PositioningTypes.DefinedByOptions))
                {
                    // Content extents replace the box for a flagged page, or when the BoundBox is
                    // zero on both sides; RenderPage's own fallback fires when either side is
                    // zero.
                    if (CmxDocumentContext.CmxPage.dqtx
                        || (CmxDocumentContext.CmxPage.BoundBox.Width == 0 && CmxDocumentContext.CmxPage.BoundBox.Height == 0))
                    {
                        // The points start at opposite extremes for akxa to update by ref. If any
                        // coordinate is still at its seed, the box from RenderPage is kept.
                        System.Drawing.PointF point1 = new System.Drawing.PointF(float.MaxValue, float.MaxValue);
                        System.Drawing.PointF point2 = new System.Drawing.PointF(float.MinValue, float.MinValue);
                        canvas.akxa(ref point1, ref point2, new Transform2D());
                        if (!(point1.X == float.MaxValue || point1.Y == float.MaxValue || point2.X == float.MinValue || point2.Y == float.MinValue))
                        {
                            // The measured rectangle is sized by absolute values and inset by 1,
                            // as in RenderPage's relative case.
                            box = new RectangleF(point1.X, point1.Y, point2.X - point1.X, point2.Y - point1.Y);
                            width = System.Math.Abs(box.Width);
                            height = System.Math.Abs(box.Height);
                            box = InsetBox(box, 1.0f);
                        }
                    }
                }

                // Each side gets its border twice before conversion at 96 dpi; width 960 with
                // BorderX 10 passes 980 pixels.
                page = new GarmenixPage(
                    (float)UnitConverter2.PixelsToPointsAtDpi(width + options.BorderX * 2, 96.0),
                    (float)UnitConverter2.PixelsToPointsAtDpi(height + options.BorderY * 2, 96.0));

                // A background canvas in the options' background colour is attached to the page,
                // and the recorded canvas is attached to that background.
                var background = CreateCanvasForOptions(options.BackgroundColor.ToArgb(), page.dpte());
                page.qoz(background);
                background.qoz(recordedCanvas);

                // The page transform uses the final width, height and box, including any values
                // replaced from content extents.
                VectorRasterizationHelper.ApplyPageTransform(
                    canvas,
                    width,
                    height,
                    options.BorderX,
                    options.BorderY,
                    96,
                    box,
                    bounds,
                    CmxDocumentContext);
            }

            return provider.CreateDisposable();
        }
    }

    /// <summary>
    /// X moves right by inset and Width and Height shrink by it, while Y stays put; (0, 0, 100, 50)
    /// with inset 1 becomes (1, 0, 99, 49).
    /// </summary>
    private RectangleF InsetBox(RectangleF box, float inset)
    {
        return new RectangleF
        {
            X = box.X + inset,
            Y = box.Y,
            Width = box.Width - inset,
            Height = box.Height - inset
        };
    }
}
