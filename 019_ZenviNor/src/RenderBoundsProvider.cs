/// <summary>
/// Computes the drawing's bounds as a WtzQuad. If the header body gives a box with nonzero width
/// and height, that box is returned with a pixel rectangle sized by ToPixels. That result is not
/// stored in _bounds, so it is rebuilt on every call. Otherwise the shape records are played
/// against an off-screen canvas and a DeviceContext2; their clipped device rectangles are unioned,
/// and the result is cached.
/// </summary>
internal sealed class RenderBoundsProvider
{
    private readonly GlbNode header;
    /// <summary>
    /// Stays null until GetBounds caches the measured result.
    /// </summary>
    private WtzQuad _bounds;
    /// <summary>
    /// Sets the width and height of the off-screen canvas used for measuring.
    /// </summary>
    private PixelPoint pixelSize;

    public RenderBoundsProvider(GlbNode header, RenderSettings10 data)
    {
        this.header = header;
        this.pixelSize = data.GetBounds();
    }
		
		
    public WtzQuad GetBounds()
    {
        if (_bounds == null)
        {
            if (this.header.GetBody() != null) // for 2D bounding
            {
                var mergedDomainBoundining = this.header.GetBody().dorq().bfsc();
                // A box with zero width or zero height falls back to measuring the elements.
                if (mergedDomainBoundining.GetWidth() == 0 || mergedDomainBoundining.GetHeight() == 0)
                {
                    _bounds = calculateModelBoundaryFromElements();
                }
                else
                {
                    int i = (int) System.Math.Round(ToPixels(mergedDomainBoundining.GetWidth()));
                    int j = (int) System.Math.Round(ToPixels(mergedDomainBoundining.GetHeight()));
                    return new WtzQuad(mergedDomainBoundining, new IntRectangle(0, 0, i, j));
                }
            }
            else
            {
                _bounds = calculateModelBoundaryFromElements();
            }
        }

        return _bounds;
    }

    private float ToPixels(int val)
    {
        // For example, a value of 2540 with GetOpacity returning 254 gives 2540 / 254 * 96 = 960.
        return val / (float) header.GetOpacity() * 96f;
    }

    private WtzQuad calculateModelBoundaryFromElements()
    {
        // The flag passed to the context is true only when CreateMetadata returns Drawing.
        DeviceContext2 worstCase = new DeviceContext2(header.CreateMetadata() == ColorMode8.Drawing);
        RenderResult2 modelBoundary = new RenderResult2();

        // Every return below happens inside these using blocks, so the canvas and the bridge are
        // disposed on every path.
        using (RasterImage3 canvas = new RasterImage3(pixelSize.GetX(), pixelSize.GetY()))
        using (RenderBridge transform = RenderBridge.FromHandle(canvas))
        {
            worstCase.SetHandleTable(new object[(int)header.GetHeader().dvrn()]);
            worstCase.SetMapMode(LineStyle4.Anisotropic);
            worstCase.SetViewportRect(new IntRectangle(0, 0, canvas.GetWidth(), canvas.GetHeight()));
            // The window starts equal to the viewport, which covers the whole canvas. Records
            // played below may change it, and the final window rect is read back after the loop.
            worstCase.SetWindowRect(worstCase.GetViewportRect());

            foreach (ShapeRecord5 o in header.GetState())
            {
                // Each record is measured by the handler picked from its link. A reported box is
                // clipped to the context's clip rect, mapped to device space, then unioned into
                // modelBoundary.
                RenderResult2 itemBox = abzy.ffix(o.GetLink()).__n689e43459e5ac6394fa3bd97(o, transform, worstCase);
                if (itemBox.cdwb())
                {
                    IntRectangle rect = itemBox.cdvz();
                    rect.IntersectWith(worstCase.GetClipRect());

                    if (modelBoundary.cdwb())
                    {
                        modelBoundary.cdwa(IntRectangle.Union(ToDeviceRect(rect, transform, worstCase), modelBoundary.cdvz()));
                    }
                    else
                    {
                        modelBoundary = new RenderResult2(ToDeviceRect(rect, transform, worstCase));
                    }
                }

                // The loop stops after a record whose link has zero low 16 bits; that record has
                // already been measured.
                if ((ushort)o.GetLink() == 0)
                {
                    break;
                }
            }

            EmfDocument[] namedViews = header.ReadPayloadChunks();

            int namedViewsMaxWidth = 0, namedViewsMaxHeight = 0;
            bool boundariesRetreived = false;

            if (namedViews.Length > 0)
            {
                boundariesRetreived = true;
                foreach (EmfDocument view in namedViews)
                {
                    namedViewsMaxWidth = System.Math.Max(namedViewsMaxWidth, view.GetWidth());
                    namedViewsMaxHeight = System.Math.Max(namedViewsMaxHeight, view.GetHeight());
                }
            }

            // A negative width or height is normalised by moving the edge. For example, left 100
            // with width -40 becomes left 60 with width 40.
            IntRectangle totalBoundaryFromElements = worstCase.GetWindowRect();
            if (totalBoundaryFromElements.GetWidth() < 0) {
                totalBoundaryFromElements.SetLeft(totalBoundaryFromElements.GetLeft() + totalBoundaryFromElements.GetWidth());
                totalBoundaryFromElements.SetWidth(-totalBoundaryFromElements.GetWidth());
            }

            if (totalBoundaryFromElements.GetHeight() < 0) {
                totalBoundaryFromElements.SetTop(totalBoundaryFromElements.GetTop() + totalBoundaryFromElements.GetHeight());
                totalBoundaryFromElements.SetHeight(-totalBoundaryFromElements.GetHeight());
            }

            if (!modelBoundary.cdwb())
            {
                // If no record reported a box, the window is paired with a 2 by 2 pixel rectangle.
                return new WtzQuad(IntRectangle.CreateRounded((FloatRect)totalBoundaryFromElements), new IntRectangle(0, 0, 2, 2));
            }

            // Named views take precedence: their largest width and largest height form the pixel
            // rectangle.
            if (boundariesRetreived)
            {
                return new WtzQuad(IntRectangle.CreateRounded((FloatRect)totalBoundaryFromElements), new IntRectangle(0, 0, namedViewsMaxWidth, namedViewsMaxHeight));
            }
            else if (!modelBoundary.cdvz().IsEmpty())
            {
                return new WtzQuad(totalBoundaryFromElements, totalBoundaryFromElements, worstCase.GetViewportRect(), modelBoundary.cdvz());
            }
            else
            {
                // This branch is reached when boxes were reported but their union is empty.
                return new WtzQuad(totalBoundaryFromElements, worstCase.GetViewportRect());
            }
        }
    }

    private IntRectangle ToDeviceRect(IntRectangle r, RenderBridge t, DeviceContext2 range)
    {
        StoreHandle handle = new StoreHandle(r);
        // The context's base transform is applied first, then the bridge, and the result is
        // rounded to integers.
        handle.Apply(range.ComputeBaseTransform());
        return IntRectangle.CreateRounded(handle.Find(t));
    }
}
