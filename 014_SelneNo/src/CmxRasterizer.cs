/// <summary>
/// Turns a CMX page into paper settings that hold a drawable scene. Rasterize picks the output page
/// size and a view rectangle from the positioning mode. BuildScene draws the page into a shape tree
/// and, for relative placement, may refit the view and page size to the drawn content. It then
/// wraps the tree in a background container whose size includes the borders. The disposable
/// returned by BuildScene is stored in renderResources, and ReleaseManagedResources disposes it.
/// </summary>
internal sealed class CmxRasterizer : VectorRasterizerBase2<SelneNo.FileFormats.Cmx.CmxImagePage, SelneNo.ImageOptions.CmxRasterizationOptions>
{
    private System.IDisposable renderResources;

    [System.Runtime.CompilerServices.SpecialName]
    protected override SelneNo.ImageOptions.CmxRasterizationOptions CreateDefaultOptions()
    {
        // Default options set only PageSize, from GetPageSize. Every other property keeps whatever
        // the options type sets when it is constructed.
        return new SelneNo.ImageOptions.CmxRasterizationOptions
        {
            PageSize = GetPageSize()
        };
    }

    protected override PaperSettings Rasterize(SelneNo.ImageOptions.CmxRasterizationOptions rasterizationOptions, SelneNo.Rectangle size)
    {
        float pageWidth;
        float pageHeight;
        SelneNo.RectangleF viewRect;
        SelneNo.ImageOptions.PositioningTypes positioning = rasterizationOptions.Positioning;
        // A page flagged relative-only cannot use option-defined placement, so that request falls
        // back to Relative. BuildScene runs the same test to decide whether to refit the view to
        // the drawn content.
        if (image.CmxPage.IsRelativeOnly && positioning == SelneNo.ImageOptions.PositioningTypes.DefinedByOptions)
        {
            positioning = SelneNo.ImageOptions.PositioningTypes.Relative;
        }

        switch (positioning)
        {
            case SelneNo.ImageOptions.PositioningTypes.DefinedByDocument:
                // When size.cyto holds, the requested size sets both the page and the view extent.
                // The view origin is then moved back by half the page dimensions times 96, so a
                // page width of 2 gives X = -96. Otherwise the image's float size is used and
                // centered the same way.
                if (size.cyto)
                {
                    pageWidth = size.Width;
                    pageHeight = size.Height;
                    viewRect = new SelneNo.RectangleF
                    {
                        X = -(image.CmxPage.Width * 96f / 2f),
                        Y = -(image.CmxPage.Height * 96f / 2f),
                        Width = size.Width,
                        Height = size.Height
                    };
                }
                else
                {
                    pageWidth = image.WidthF;
                    pageHeight = image.HeightF;
                    viewRect = new SelneNo.RectangleF
                    {
                        X = -pageWidth / 2f,
                        Y = -pageHeight / 2f,
                        Width = pageWidth,
                        Height = pageHeight
                    };
                }

                break;
            case SelneNo.ImageOptions.PositioningTypes.DefinedByOptions:
                // The view is centered on the page dimensions times 96 but spans the image's float
                // size.
                pageWidth = image.CmxPage.Width * 96f;
                pageHeight = image.CmxPage.Height * 96f;
                viewRect = new SelneNo.RectangleF
                {
                    X = -pageWidth / 2f,
                    Y = -pageHeight / 2f,
                    Width = image.WidthF,
                    Height = image.HeightF
                };
                // The output page size comes from the options, replacing the two values computed
                // above, which only served to center the view.
                pageWidth = rasterizationOptions.PageWidth;
                pageHeight = rasterizationOptions.PageHeight;
                break;
            case SelneNo.ImageOptions.PositioningTypes.Relative:
                // Relative placement starts from the page bound box times 96. A box with zero
                // width or zero height falls back to the whole page, placed at the origin.
                viewRect = image.CmxPage.BoundBox * 96f;
                if (viewRect.Width == 0f || viewRect.Height == 0f)
                {
                    viewRect = new SelneNo.RectangleF(0f, 0f, image.CmxPage.Width * 96f, image.CmxPage.Height * 96f);
                }

                // The top is negated and the sizes are made positive. For example, (10, 50, 100,
                // -40) becomes (10, -50, 100, 40).
                viewRect = new SelneNo.RectangleF(viewRect.Left, -viewRect.Top, System.Math.Abs(viewRect.Width), System.Math.Abs(viewRect.Height));
                if (size.cyto)
                {
                    pageWidth = size.Width;
                    pageHeight = size.Height;
                }
                else
                {
                    pageWidth = viewRect.Width;
                    pageHeight = viewRect.Height;
                }

                // The page size is taken before the inset, so the output keeps the full box size
                // while only the view rectangle shrinks.
                viewRect = ShrinkRectangle(viewRect, 1f);
                break;
            default:
                // Only Relative can follow a fallback, and it is handled above, so the message
                // reports the value from the options.
                throw new System.NotSupportedException(string.Format(StringDecoder.DecodeString(312535082), rasterizationOptions.Positioning));
        }

        PaperSettings result;
        // result receives the paper built from the final page size. The returned disposable must
        // live until ReleaseManagedResources runs.
        renderResources = BuildScene(out result, pageWidth, pageHeight, viewRect, rasterizationOptions, size);
        // Unless renderFlags is Disabled, the finished paper goes to the external write step with
        // white as the color.
        if (renderFlags != RasterMode.Disabled)
        {
            VectorRasterizerBase.CallExternalWrite(result, image, ArgbColor.White);
        }

        return result;
    }

    protected override void NormalizePageSize(SelneNo.ImageOptions.VectorRasterizationOptions options)
    {
        // Only option-defined placement lets the base class normalize the page size. The other
        // modes take their size from the document, the requested size or the content.
        if (options.Positioning == SelneNo.ImageOptions.PositioningTypes.DefinedByOptions)
        {
            base.NormalizePageSize(options);
        }
    }

    protected override void ReleaseManagedResources()
    {
        // The field is null until Rasterize has run, which is why the call is conditional.
        renderResources?.Dispose();
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Builds the shape tree and returns the resolver's disposable. size1 and size2 are the page
    /// width and height, and they may be replaced below, along with viewRect, by the bounds of the
    /// drawn content.
    /// </summary>
    private System.IDisposable BuildScene(out PaperSettings result, float size1, float size2, SelneNo.RectangleF viewRect, SelneNo.ImageOptions.CmxRasterizationOptions imageOptions, SelneNo.Rectangle resultImageBounds)
    {
        IResolver resolver = ContextFactory2.CreateContext(image.cwen());
        CmxRenderContext renderContext = new CmxRenderContext(imageOptions.ResolutionSettings, resolver, imageOptions);
        // The steps run in this order: open the context, take rootGroup, let the page's smart
        // object draw into the context, close the context, and then take contentGroup.
        renderContext.xzw(null);
        ShapeGroup2 rootGroup = renderContext.bpmk();
        SmartObjectFactory.Create(image.CmxPage).__n50a9e8da05598094b863c3ea(renderContext);
        renderContext.xzx();
        ShapeGroup2 contentGroup = renderContext.bpmr();
        // A transform is created when none exists, so the call on the next line always has a
        // target.
        if (rootGroup.RenderTransform == null)
        {
            rootGroup.SetRenderTransform(new TransformMatrix());
        }

        rootGroup.RenderTransform.bonp(96f, -96f);
        // The content bounds replace the view only for relative placement, whether requested or
        // forced by a relative-only page. The page must also be relative-only or have a bound box
        // with both zero width and zero height.
        if ((imageOptions.Positioning == SelneNo.ImageOptions.PositioningTypes.Relative || (image.CmxPage.IsRelativeOnly && imageOptions.Positioning == SelneNo.ImageOptions.PositioningTypes.DefinedByOptions)) && (image.CmxPage.IsRelativeOnly || (image.CmxPage.BoundBox.Width == 0f && image.CmxPage.BoundBox.Height == 0f)))
        {
            // Min starts at float.MaxValue and max at float.MinValue, so any visited point narrows
            // them. If no point is found, they stay at these values and the current view is kept.
            System.Drawing.PointF minPoint = new System.Drawing.PointF(float.MaxValue, float.MaxValue);
            System.Drawing.PointF maxPoint = new System.Drawing.PointF(float.MinValue, float.MinValue);
            rootGroup.__ne456776b0aceee722e944f52(ref minPoint, ref maxPoint, new TransformMatrix());
            if (minPoint.X != float.MaxValue && minPoint.Y != float.MaxValue && maxPoint.X != float.MinValue && maxPoint.Y != float.MinValue)
            {
                // For example, min (10, 20) and max (110, 70) give a view of (10, 20, 100, 50) and
                // a page of 100 by 50. The inset then turns the view into (11, 20, 99, 49).
                viewRect = new SelneNo.RectangleF(minPoint.X, minPoint.Y, maxPoint.X - minPoint.X, maxPoint.Y - minPoint.Y);
                size1 = System.Math.Abs(viewRect.Width);
                size2 = System.Math.Abs(viewRect.Height);
                viewRect = ShrinkRectangle(viewRect, 1f);
            }
        }

        // Each border counts twice, once per side, before MathHelper.aodt is applied with 96. A
        // width of 100 with BorderX 5 passes 110.
        result = new PaperSettings((float)MathHelper.aodt(size1 + imageOptions.BorderX * 2f, 96.0), (float)MathHelper.aodt(size2 + imageOptions.BorderY * 2f, 96.0));
        var container = BuildContainer(imageOptions.BackgroundColor.ToArgb(), result.GetSize());
        // The background container is sized from the paper and holds the content group. rootGroup
        // is drawn separately with the view and borders.
        result.AddChild(container);
        container.AddChild(contentGroup);
        VectorRasterizer.DrawVectorElement(rootGroup, size1, size2, imageOptions.BorderX, imageOptions.BorderY, 96f, viewRect, resultImageBounds, image);
        return resolver.__n14eddeacb322566ef583be5e();
    }

    /// <summary>
    /// Moves the left edge in by inset and reduces the width and height by inset, leaving Y
    /// unchanged. An inset of 1 on (0, 0, 10, 10) gives (1, 0, 9, 9).
    /// </summary>
    private SelneNo.RectangleF ShrinkRectangle(SelneNo.RectangleF v, float inset)
    {
        SelneNo.RectangleF result = new SelneNo.RectangleF
        {
            X = v.X + inset,
            Y = v.Y,
            Width = v.Width - inset,
            Height = v.Height - inset
        };
        return result;
    }
}
