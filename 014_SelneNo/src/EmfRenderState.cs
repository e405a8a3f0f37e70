/*
 * Holds the drawing state that is read and changed while metafile records are replayed. This
 * includes the mapping mode, the window and viewport origins and extents, colors, palette, layout,
 * raster operation and a pending data blob. The constructor derives fixed scale factors from
 * either an EMF header or another header type, then calls ResetState to set the defaults. Setters
 * for the mapping mode, extents and origins call the base class's ClearCaches after storing their
 * value. CreateTransform turns the current mapping mode and those fields into a Transform2D.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Consts;

internal sealed class EmfRenderState : ShapeBase
{
    /// <summary>
    /// In the EMF case this is the header frame size divided by its bounds size. In the other
    /// header case it is the reciprocal of units per millimetre. It is set only in the constructor.
    /// </summary>
    private readonly float frameScaleX;
    private readonly float frameScaleY;
    private EmfMapMode mapMode;
    private Size windowExtent;
    private Size viewportExtent;
    private Point windowOrigin;
    private Point viewportOrigin;
    /// <summary>
    /// True once SetWindowExtent has run since the last ResetState or SetMapMode. CreateTransform
    /// checks it to decide whether MM_ISOTROPIC uses the extents or a fixed scale.
    /// </summary>
    private bool windowExtentSet;
    private readonly int defaultTextColor;
    private readonly float pixelsPerMmX;
    private readonly float pixelsPerMmY;
    private PendingBlob pendingBlob;
    private EmfPixelFormatDescriptor pixelFormat;
    private EmfLogPalette palette;
    private int textColor;
    private EmfBackgroundMode backgroundMode;
    private PointF currentPosition;
    private EmfColorAdjustment colorAdjustment;
    private EmfIcmMode icmMode;
    private DataPacket objectHandle;
    private EmfSetLayout.LayoutModeEnum layoutMode;
    private EmfUniversalFontId[] universalFontIds;
    private int deviceOffsetX;
    private int deviceOffsetY;
    private WmfBinaryRasterOperation rasterOperation;
    private EmfStretchMode stretchMode;
    private int extraSpaceX;
    private int extraSpaceY;
    private OffsetPair offsetPair;
    private readonly float mmPerPixelX;
    private readonly float mmPerPixelY;
    /// <summary>
    /// The (1,1) size that ResetState gives both extents. CreateTransform treats a viewport extent
    /// equal to it on an axis as not set, and uses the window extent on that axis instead.
    /// </summary>
    private readonly Size defaultExtent = new Size(1, 1);

    public EmfRenderState(MetaObject baseObject, ShapeBase.ChangedHandler weakRepository, int defaultTextColor) : base(weakRepository)
    {
        if (baseObject is EmfHeaderObject emfHeader)
        {
            // The division is done in float, so a zero bounds width gives infinity or NaN rather
            // than an exception.
            frameScaleX = emfHeader.Frame.Width/(float) emfHeader.Bounds.Width;
            frameScaleY = emfHeader.Frame.Height/(float) emfHeader.Bounds.Height;
            pixelsPerMmX = emfHeader.Device.Width/(float) emfHeader.Millimeters.Width;
            pixelsPerMmY = emfHeader.Device.Height/(float) emfHeader.Millimeters.Height;
            // Millimetres are divided by 25.4 and then by device pixels. For example, 320 mm over
            // 1280 pixels gives 320/25.4/1280 ≈ 0.00984.
            mmPerPixelX = emfHeader.Millimeters.Width/25.4f/emfHeader.Device.Width;
            mmPerPixelY = emfHeader.Millimeters.Height/25.4f/emfHeader.Device.Height;
        }
        else if (baseObject is EmfHeader wmfHeader)
        {
            // For example, 1440 units per inch gives about 56.69 units per millimetre, which makes
            // both frame scales about 0.01764.
            var unitsPerMm = wmfHeader.GetContext().GetUnitsPerInch()/25.4f;
            frameScaleX = 1/unitsPerMm;
            frameScaleY = 1/unitsPerMm;
            // This branch stores units per inch unchanged. The pixelsPerMm fields stay at 0 here,
            // so MM_LOMETRIC and MM_HIMETRIC take their fallback scales.
            mmPerPixelX = wmfHeader.GetContext().GetUnitsPerInch();
            mmPerPixelY = wmfHeader.GetContext().GetUnitsPerInch();
        }
        else throw new SelneNo.CoreExceptions.ImageLoadException(StringTable.GetString(1522681746));

        this.defaultTextColor = defaultTextColor;
        // This must come after defaultTextColor is assigned, because ResetState copies that field
        // into textColor.
        this.ResetState(); // set defaults
    }

    public float GetPixelsPerMmX()
    {
        return pixelsPerMmX;
    }

    public float GetPixelsPerMmY()
    {
        return pixelsPerMmY;
    }

    public PendingBlob GetPendingBlob()
    {
        return pendingBlob;
    }

    public void SetPendingBlob(PendingBlob value)
    {
        pendingBlob = value;
    }

    public EmfPixelFormatDescriptor GetPixelFormat()
    {
        return pixelFormat;
    }

    public void SetPixelFormat(EmfPixelFormatDescriptor value)
    {
        pixelFormat = value;
    }

    public EmfLogPalette GetPalette()
    {
        return palette;
    }

    public void SetPalette(EmfLogPalette value)
    {
        palette = value;
    }

    private int GetTextColor()
    {
        return textColor;
    }

    public void SetTextColor(int value)
    {
        textColor = value;
    }

    public int GetBackgroundColor()
    {
        // In TRANSPARENT mode the top byte of the text color is masked off, so 0xFF112233 becomes
        // 0x00112233. In any other mode the text color is returned unchanged.
        return GetBackgroundMode() == EmfBackgroundMode.TRANSPARENT ? GetTextColor() & 0xFFFFFF : GetTextColor();
    }

    public EmfBackgroundMode GetBackgroundMode()
    {
        return backgroundMode;
    }

    public void SetBackgroundMode(EmfBackgroundMode value)
    {
        backgroundMode = value;
    }

    public PointF GetCurrentPosition()
    {
        return currentPosition;
    }

    public void SetCurrentPosition(PointF value)
    {
        currentPosition = value;
    }

    public EmfColorAdjustment GetColorAdjustment()
    {
        return colorAdjustment;
    }

    public void SetColorAdjustment(EmfColorAdjustment value)
    {
        colorAdjustment = value;
    }

    public EmfIcmMode GetIcmMode()
    {
        return icmMode;
    }

    public void SetIcmMode(EmfIcmMode value)
    {
        icmMode = value;
    }

    public DataPacket GetObjectHandle()
    {
        return objectHandle;
    }

    public void SetObjectHandle(DataPacket value)
    {
        objectHandle = value;
    }

    public EmfSetLayout.LayoutModeEnum GetLayoutMode()
    {
        return layoutMode;
    }

    public void SetLayoutMode(EmfSetLayout.LayoutModeEnum value)
    {
        layoutMode = value;
    }

    public EmfUniversalFontId[] GetUniversalFontIds()
    {
        return universalFontIds;
    }

    public void SetUniversalFontIds(EmfUniversalFontId[] value)
    {
        universalFontIds = value;
    }

    public int GetDeviceOffsetX()
    {
        return deviceOffsetX;
    }

    public void SetDeviceOffsetX(int value)
    {
        deviceOffsetX = value;
    }

    public int GetDeviceOffsetY()
    {
        return deviceOffsetY;
    }

    public void SetDeviceOffsetY(int value)
    {
        deviceOffsetY = value;
    }

    public WmfBinaryRasterOperation GetRasterOperation()
    {
        return rasterOperation;
    }

    public void SetRasterOperation(WmfBinaryRasterOperation value)
    {
        rasterOperation = value;
    }

    public EmfStretchMode GetStretchMode()
    {
        return stretchMode;
    }

    public void SetStretchMode(EmfStretchMode value)
    {
        stretchMode = value;
    }

    public int GetExtraSpaceX()
    {
        return extraSpaceX;
    }

    public void SetExtraSpaceX(int value)
    {
        extraSpaceX = value;
    }

    public int GetExtraSpaceY()
    {
        return extraSpaceY;
    }

    public void SetExtraSpaceY(int value)
    {
        extraSpaceY = value;
    }

    public OffsetPair GetOffsetPair()
    {
        return offsetPair;
    }

    public void SetOffsetPair(OffsetPair value)
    {
        offsetPair = value;
    }

    public float GetMmPerPixelX()
    {
        return mmPerPixelX;
    }

    public float GetMmPerPixelY()
    {
        return mmPerPixelY;
    }

    public EmfMapMode GetMapMode()
    {
        return mapMode;
    }

    public void SetMapMode(EmfMapMode value)
    {
        mapMode = value;
        // Clearing the flag means that a window extent set before a mapping-mode change no longer
        // counts. MM_ISOTROPIC then uses its fixed scale until SetWindowExtent runs again.
        ClearCaches();
        windowExtentSet = false;
    }

    public Size GetWindowExtent()
    {
        return windowExtent;
    }

    public void SetWindowExtent(Size value)
    {
        windowExtent = value;
        ClearCaches();
        windowExtentSet = true;
    }

    public Size GetViewportExtent()
    {
        return viewportExtent;
    }

    public void SetViewportExtent(Size value)
    {
        viewportExtent = value;
        ClearCaches();
    }

    public Point GetWindowOrigin()
    {
        return windowOrigin;
    }

    public void SetWindowOrigin(Point value)
    {
        windowOrigin = value;
        ClearCaches();
    }

    public Point GetViewportOrigin()
    {
        return viewportOrigin;
    }

    public void SetViewportOrigin(Point value)
    {
        viewportOrigin = value;
        ClearCaches();
    }

    public bool UsesScaling()
    {
        return GetMapMode() == EmfMapMode.MM_ISOTROPIC || GetMapMode() == EmfMapMode.MM_ANISOTROPIC;
    }

    /// <summary>
    /// This offsets the window origin. OffsetViewportOrigin offsets the viewport origin.
    /// </summary>
    public void OffsetWindowOrigin(Point value)
    {
        // Point is a struct, so Offset changes only this local copy. Passing it back through
        // SetWindowOrigin stores it and also clears caches.
        Point changesPoint = GetWindowOrigin();
        changesPoint.Offset(value.X, value.Y);
        SetWindowOrigin(changesPoint);
    }

    public void OffsetViewportOrigin(Point value)
    {
        Point changesPoint = GetViewportOrigin();
        changesPoint.Offset(value.X, value.Y);
        SetViewportOrigin(changesPoint);
    }

    public void ResetPalette()
    {
        SetPalette(null);
    }

    public EmfRenderState Clone()
    {
        // MemberwiseClone copies fields shallowly, so reference-typed fields such as the palette,
        // pending blob, font id array and offset pair are shared with the clone. The base CopyTo
        // is then applied to the clone.
        var ctx = (EmfRenderState)MemberwiseClone();
        CopyTo(ctx);
        return ctx;
    }

    protected override Transform2D CreateTransform()
    {
        var matrix = new Transform2D();
        switch (GetMapMode())
        {
            case EmfMapMode.MM_TEXT:
                // This shifts by the viewport origin minus the window origin. With a window origin
                // of (100,50) and a viewport origin of (10,0), the translation is (-90,-50).
                matrix.Translate(-(windowOrigin.X - viewportOrigin.X), -(windowOrigin.Y - viewportOrigin.Y), MatrixOrder.Prepend);
                break;
            case EmfMapMode.MM_LOMETRIC:
                {
                    var scaleX = this.GetPixelsPerMmX();
                    // Units here are tenths of a millimetre, and the Y scale is negated in the
                    // next step. A density of 3.78 gives a scale of 0.378. A non-positive density
                    // falls back to 10/35.27778 ≈ 0.2835.
                    scaleX = scaleX <= 0 ? 10f / 35.27778f : scaleX*0.1f;
                    var scaleY = this.GetPixelsPerMmY();
                    scaleY = scaleY <= 0 ? 10f / 35.27778f : scaleY*0.1f;
                    matrix.Scale(scaleX, -scaleY, MatrixOrder.Prepend);
                    break;
                }
            case EmfMapMode.MM_HIMETRIC:
                {
                    // A non-positive density falls back to one tenth of the MM_LOMETRIC fallback.
                    var scaleX = this.GetPixelsPerMmX();
                    scaleX = scaleX <= 0 ? 10f / 35.27778f * 0.1f : scaleX*0.01f;
                    var scaleY = this.GetPixelsPerMmY();
                    scaleY = scaleY <= 0 ? 10f / 35.27778f * 0.1f : scaleY*0.01f;
                    matrix.Scale(scaleX, -scaleY, MatrixOrder.Prepend);
                    break;
                }
            case EmfMapMode.MM_LOENGLISH:
                // Each logical unit becomes 0.72 output units, with Y negated in the same way as
                // the other fixed modes.
                matrix.Scale(72.0f/100f, -72.0f/100f, MatrixOrder.Prepend); // 100 inch scale
                break;
            case EmfMapMode.MM_HIENGLISH:
                matrix.Scale(72.0f/1000f, -72.0f/1000f, MatrixOrder.Prepend); // 1000 inch scale
                break;
            case EmfMapMode.MM_TWIPS:
                matrix.Scale(1.0f/20f, -1.0f/20, MatrixOrder.Prepend); // 1/20th of point
                break;
            case EmfMapMode.MM_ISOTROPIC:
                // Once a window extent has been set, isotropic mode uses exactly the anisotropic
                // extent computation. Until then it uses the 0.2835 fallback scale with Y negated.
                if (windowExtentSet)
                    goto case EmfMapMode.MM_ANISOTROPIC;
                matrix.Scale(10/35.27778f, -(10/35.27778f), MatrixOrder.Prepend);
                break;
            case EmfMapMode.MM_ANISOTROPIC:
                {
                    Size ext1 = windowExtent;
                    Size ext2 = viewportExtent;
                    // On each axis, a viewport extent still at the default 1 is replaced by the
                    // window extent, which makes that axis scale 1. With a viewport of (1,1) and a
                    // window of (500,300), both scales come out as 1.
                    float extX = ext2.Width == defaultExtent.Width ? ext1.Width : ext2.Width;
                    float extY = ext2.Height == defaultExtent.Height ? ext1.Height : ext2.Height;
                    // A zero window extent gives a scale of 0 instead of dividing by zero.
                    var scaleX = ext1.Width == 0 ? 0f : extX/ext1.Width;
                    var scaleY = ext1.Height == 0 ? 0f : extY/ext1.Height;
                    // Both steps are prepended, so points are scaled first and then translated: x
                    // maps to x·scaleX − windowOrigin.X·scaleX + viewportOrigin.X. With a window
                    // extent of 1000, a viewport extent of 500, a window origin of 100 and a
                    // viewport origin of 20, the scale is 0.5 and x=100 maps to 20.
                    matrix.Translate(-windowOrigin.X*scaleX + viewportOrigin.X, -windowOrigin.Y*scaleY + viewportOrigin.Y, MatrixOrder.Prepend);
                    matrix.Scale(scaleX, scaleY, MatrixOrder.Prepend);
                    break;
                }
            default:
                throw new NotSupportedException(StringTable.GetString(1522681461) + GetMapMode());
        }

        return matrix;
    }

    protected override void ResetState()
    {
        // Base defaults are applied first, and the fields below are then reset to their starting
        // values.
        base.ResetState();
        mapMode = EmfMapMode.MM_TEXT;
        // Both extents start at defaultExtent, so an anisotropic transform built before any extent
        // record has a scale of 1.
        windowExtent = defaultExtent;
        viewportExtent = defaultExtent;
        windowOrigin = new Point(0, 0);
        viewportOrigin = new Point(0, 0);
        windowExtentSet = false;
        SetBackgroundMode(EmfBackgroundMode.OPAQUE);
        SetTextColor(this.defaultTextColor);
        SetExtraSpaceY(System.Drawing.Color.Black.ToArgb());
        SetRasterOperation(WmfBinaryRasterOperation.Copypen);
        SetFillMode(FillMode.Alternate);
        SetBrush(ArcDirection3.CounterClockwise);
        SetOrigin(new SelneNo.PointF(0, 0));
    }

    /// <summary>
    /// A mutable pair of int offsets. Both start at zero.
    /// </summary>
    public sealed class OffsetPair
    {
        private int offsetX;
        private int offsetY;

        public int GetOffsetX()
        {
            return offsetX;
        }

        public void SetOffsetX(int value)
        {
            offsetX = value;
        }

        public int GetOffsetY()
        {
            return offsetY;
        }

        public void SetOffsetY(int value)
        {
            offsetY = value;
        }
    }

    /// <summary>
    /// A mutable holder for a ready flag, a name string and a byte payload. It is reachable through
    /// GetPendingBlob and SetPendingBlob, and it starts as null in the state.
    /// </summary>
    public sealed class PendingBlob
    {
        private bool isReady;
        private string dataName;
        private byte[] payload;

        public bool GetIsReady()
        {
            return isReady;
        }

        public void SetIsReady(bool value)
        {
            isReady = value;
        }

        public string GetDataName()
        {
            return dataName;
        }

        public void SetDataName(string value)
        {
            dataName = value;
        }

        public byte[] GetPayload()
        {
            return payload;
        }

        public void SetPayload(byte[] value)
        {
            payload = value;
        }

        /// <summary>
        /// Puts the blob back to its empty state: not ready, with a null name and a null payload.
        /// </summary>
        public void Reset()
        {
            SetIsReady(false);
            SetDataName(null);
            SetPayload(null);
        }
    }
}
