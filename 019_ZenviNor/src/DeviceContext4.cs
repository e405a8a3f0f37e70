/*
 * Keeps the drawing state of a metafile playback context and builds the transform from logical to
 * device units. The constructor derives fixed scale, resolution and metric ratios from one of two
 * source types, then InitializeFields puts mapping, colour and fill state at their defaults.
 * Mapping mode, window and viewport extents and origins are the inputs CreateDefault reads to
 * build its matrix. Each of their setters calls ClearCaches after storing the value, and
 * SetMappingMode and SetWindowExtent also move the flag that decides how isotropic mode is scaled.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class DeviceContext4 : Appearance
{
    //----------------------fields--------------------------

    private readonly float scaleX; // scale factor
    private readonly float scaleY;

    /// <summary>
    /// These ratios are assigned only in the constructor. A BitmapHeader6 source sets the metric
    /// ratios to its DPI and leaves both resolution ratios at 0.
    /// </summary>
    private readonly float resolutionRatioX;
    private readonly float resolutionRatioY;
    private readonly float metricRatioX;
    private readonly float metricRatioY;

    /// <summary>
    /// These are the inputs to CreateDefault. Change them through their setters so that ClearCaches
    /// runs.
    /// </summary>
    private MapMode2 mappingMode;
    private PixelPoint windowExtent;
    private PixelPoint viewportExtent;
    private IntPoint windowOrigin;
    private IntPoint viewportOrigin;
    /// <summary>
    /// This is true only after SetWindowExtent and until the next SetMappingMode or
    /// InitializeFields. MM_ISOTROPIC uses extent-based scaling only while it is set.
    /// </summary>
    private bool windowExtentSet;

    private EmbeddedData embedding;
    private HeaderRecord3 brush;
    private DrawingState6 pen;
    private int colorValue;
    private ComponentFlags foregroundMix;
    private Offset2D font;
    private RecordHeader clipRegion;
    private ValueSource worldTransform;
    private ResourceRecord3 palette;
    private ReaderHolder.ZvqItem layout;

    private DimensionPair4[] objects;
    private int saveDepth;
    private int maxObjectCount;
    private ColorValue2 textEncoding;
    private CancellationToken2 paintMode;
    private int backgroundColor;
    private int defaultPalette;
    private PointOffset origin;

    //----------------------constructors--------------------

    public DeviceContext4(ShallowCopyable source, Appearance.ChangeCallback callback) : base(callback)
    {
        // Accepts an ImageLayerState or a BitmapHeader6. Any other source type, and null, ends in
        // ImageLoadException.
        var ra = source as ImageLayerState;
        if (ra == null)
        {
            var rc = source as BitmapHeader6;
            if (rc != null)
            {
                // Pixels per millimetre from the viewport DPI, inverted into millimetres per
                // pixel. At 96 DPI the factor is 96 / 25.4 ≈ 3.78, and each scale is ≈ 0.265.
                var scaleFactor = rc.GetViewport().GetDpi() / 25.4f;
                this.scaleX =  (1.0f / scaleFactor);
                this.scaleY =  (1.0f / scaleFactor);
                this.metricRatioX =  rc.GetViewport().GetDpi();
                this.metricRatioY =  rc.GetViewport().GetDpi();
            }
            else
                throw new ZenviNor.CadExceptions.ImageLoadException("Invalid metafile record source type.");
        }
        else
        {
            var rb = ra.ViewBounds2();

            // Each scale is view bounds over clip bounds on its own axis. A zero clip width or
            // height gives an infinite or NaN float rather than an exception, since this is float
            // division.
            this.scaleX = (float)rb.Width / ra.ClipBounds().Width;
            this.scaleY = (float)rb.Height / ra.ClipBounds().Height;
            this.resolutionRatioX = (float)ra.GridSize2().Width / ra.TileSize2().Width;
            this.resolutionRatioY = (float)ra.GridSize2().Height / ra.TileSize2().Height;
            // This is the same grid-to-tile ratio as above, divided by 25.4. For a 2000-wide grid
            // over a 1000-wide tile, the resolution ratio is 2 and the metric ratio is ≈ 0.0787.
            this.metricRatioX = ra.GridSize2().Width / 25.4f / ra.TileSize2().Width;
            this.metricRatioY = ra.GridSize2().Height / 25.4f / ra.TileSize2().Height;
        }

        // Runs after the ratios are set and resets mapping mode, extents, origins, colour and fill
        // state to their defaults.
        this.InitializeFields();
    }

    //----------------------properties----------------------

    public float GetResolutionRatioX()
    {
        return this.resolutionRatioX;
    }

    public float GetResolutionRatioY()
    {
        return this.resolutionRatioY;
    }

    public EmbeddedData GetEmbedding()
    {
        return this.embedding;
    }

    public void SetEmbedding(EmbeddedData value)
    {
        this.embedding = value;
    }

    public HeaderRecord3 GetBrush2()
    {
        return this.brush;
    }

    public void SetBrush(HeaderRecord3 value)
    {
        this.brush = value;
    }

    public DrawingState6 GetPen3()
    {
        return this.pen;
    }

    public void SetPen(DrawingState6 value)
    {
        this.pen = value;
    }

    private int GetColorValue()
    {
        return this.colorValue;
    }

    public void SetColorValue(int value)
    {
        this.colorValue = value;
    }

    public int GetColorRgb()
    {
        // Under ByLayer only the low 24 bits are kept, so a stored 0x7F123456 reads as 0x123456.
        // Any other mix returns the stored value unchanged.
        switch (this.GetForegroundMix())
        {
            case ComponentFlags.ByLayer:
                return this.GetColorValue() & 16777215;
            default:
                return this.GetColorValue();
        }
    }

    public ComponentFlags GetForegroundMix()
    {
        return this.foregroundMix;
    }

    public void SetForegroundMix(ComponentFlags value)
    {
        this.foregroundMix = value;
    }

    public Offset2D GetFont()
    {
        return this.font;
    }

    public void SetFont(Offset2D value)
    {
        this.font = value;
    }

    public RecordHeader GetClipRegion()
    {
        return this.clipRegion;
    }

    public void SetClipRegion(RecordHeader value)
    {
        this.clipRegion = value;
    }

    public ValueSource GetWorldTransform()
    {
        return this.worldTransform;
    }

    public void SetWorldTransform(ValueSource value)
    {
        this.worldTransform = value;
    }

    public ResourceRecord3 GetPalette()
    {
        return this.palette;
    }

    public void SetPalette(ResourceRecord3 value)
    {
        this.palette = value;
    }

    public ReaderHolder.ZvqItem GetLayout()
    {
        return this.layout;
    }

    public void SetLayout(ReaderHolder.ZvqItem value)
    {
        this.layout = value;
    }

    public DimensionPair4[] GetObjects()
    {
        return this.objects;
    }

    public void SetObjects(DimensionPair4[] value)
    {
        this.objects = value;
    }

    public int GetSaveDepth()
    {
        return this.saveDepth;
    }

    public void SetSaveDepth(int value)
    {
        this.saveDepth = value;
    }

    public int GetMaxObjectCount()
    {
        return this.maxObjectCount;
    }

    public void SetMaxObjectCount(int value)
    {
        this.maxObjectCount = value;
    }

    public ColorValue2 GetTextEncoding()
    {
        return this.textEncoding;
    }

    public void SetTextEncoding(ColorValue2 value)
    {
        this.textEncoding = value;
    }

    public CancellationToken2 GetPaintMode()
    {
        return this.paintMode;
    }

    public void SetPaintMode(CancellationToken2 value)
    {
        this.paintMode = value;
    }

    public int GetBackgroundColor()
    {
        return this.backgroundColor;
    }

    public void SetBackgroundColor(int value)
    {
        this.backgroundColor = value;
    }

    public int GetDefaultPalette()
    {
        return this.defaultPalette;
    }

    public void SetDefaultPalette(int value)
    {
        this.defaultPalette = value;
    }

    public PointOffset GetOrigin()
    {
        return this.origin;
    }

    public void SetOrigin(PointOffset value)
    {
        this.origin = value;
    }

    public float GetMetricRatioX()
    {
        return this.metricRatioX;
    }

    public float GetMetricRatioY()
    {
        return this.metricRatioY;
    }

    public MapMode2 GetMappingMode()
    {
        return this.mappingMode;
    }

    public void SetMappingMode(MapMode2 value)
    {
        this.mappingMode = value;
        // Changing the mode drops the window-extent flag. SetWindowExtent must therefore come
        // after SetMappingMode, not before it, for MM_ISOTROPIC to use the extents.
        this.ClearCaches();
        this.windowExtentSet = false;
    }

    public PixelPoint GetWindowExtent()
    {
        return this.windowExtent;
    }

    public void SetWindowExtent(PixelPoint value)
    {
        this.windowExtent = value;
        this.ClearCaches();
        this.windowExtentSet = true;
    }

    public PixelPoint GetViewportExtent()
    {
        return this.viewportExtent;
    }

    public void SetViewportExtent(PixelPoint value)
    {
        this.viewportExtent = value;
        this.ClearCaches();
    }

    public IntPoint GetWindowOrigin()
    {
        return this.windowOrigin;
    }

    public void SetWindowOrigin(IntPoint value)
    {
        this.windowOrigin = value;
        this.ClearCaches();
    }

    public IntPoint GetViewportOrigin()
    {
        return this.viewportOrigin;
    }

    public void SetViewportOrigin(IntPoint value)
    {
        this.viewportOrigin = value;
        this.ClearCaches();
    }

    public bool HasIsotropicMapping()
    {
        // True for both MM_ISOTROPIC and MM_ANISOTROPIC, the two modes whose scale CreateDefault
        // takes from the window and viewport extents.
        if (this.GetMappingMode() == MapMode2.MM_ISOTROPIC || this.GetMappingMode() == MapMode2.MM_ANISOTROPIC)
            return true;

        return false;
    }

    public void OffsetWindowOrigin(IntPoint offset)
    {
        // Writes back through SetWindowOrigin rather than the field, so ClearCaches also runs for
        // the shifted origin.
        IntPoint tmpWndo = this.GetWindowOrigin();
        tmpWndo.Offset(offset.GetX(), offset.GetY());
        this.SetWindowOrigin(tmpWndo);
    }

    public void OffsetViewportOrigin(IntPoint offset)
    {
        // Goes through SetViewportOrigin for the same reason, so the cache clearing is not
        // skipped.
        IntPoint tmpView = this.GetViewportOrigin();
        tmpView.Offset(offset.GetX(), offset.GetY());
        this.SetViewportOrigin(tmpView);
    }

    public void ClearPen()
    {
        this.SetPen(null);
    }

    public DeviceContext4 Clone()
    {
        // MemberwiseClone copies every field, so the clone shares reference-type members such as
        // the objects array and the brush with this instance. CopyTo from the base class then runs
        // on the clone.
        var clone = (DeviceContext4)this.MemberwiseClone();
        this.CopyTo(clone);
        return clone;
    }

    protected override Transform2 CreateDefault()
    {
        var tmpMtrx = new Transform2();

        float width, height, xScale, yScale;
        var mapmode = this.GetMappingMode();
        // Fixed-scale modes convert one logical unit into units of 1/72 inch and negate Y to flip
        // its direction. The 0.1 mm unit of MM_LOMETRIC gives 0.01 * 72 / 2.54 ≈ 0.283.
        switch (mapmode)
        {
            case MapMode2.MM_LOMETRIC:
                tmpMtrx.Scale((float)(0.01 * 72.0 / 2.54), -(float)(0.01 * 72.0 / 2.54), MatrixOrder.Prepend);
                break;
            case MapMode2.MM_HIMETRIC:
                tmpMtrx.Scale((float)(0.001 * 72.0 / 2.54), -(float)(0.001 * 72.0 / 2.54), MatrixOrder.Prepend);
                break;
            case MapMode2.MM_LOENGLISH:
                // A unit of 0.01 inch gives 0.72. The 0.001 inch unit of MM_HIENGLISH gives 0.072.
                tmpMtrx.Scale((float)(0.01 * 72.0), -(float)(0.01 * 72.0), MatrixOrder.Prepend);
                break;
            case MapMode2.MM_HIENGLISH:
                tmpMtrx.Scale((float)(0.001 * 72.0), -(float)(0.001 * 72.0), MatrixOrder.Prepend);
                break;
            case MapMode2.MM_TWIPS:
                // One twentieth of a 1/72-inch unit, that is 0.05 per logical unit.
                tmpMtrx.Scale((float)(1.0 / 20.0), -(float)(1.0 / 20.0), MatrixOrder.Prepend);
                break;
            case MapMode2.MM_ISOTROPIC:
                if (this.windowExtentSet)
                {
                    // The window extent is reduced to its smaller magnitude with the signs kept,
                    // so window (200, -100) becomes (100, -100). With viewport (400, 300) that
                    // gives xScale 4 and yScale -3.
                    var tmpSize = DeviceContext4.GetIsotropicSize(this.windowExtent);
                    // A viewport component equal to 1, its default, is treated as unset, and the
                    // window component stands in for it.
                    width = (this.viewportExtent.GetX() == 1) ? this.windowExtent.GetX() : this.viewportExtent.GetX();
                    height = (this.viewportExtent.GetY() == 1) ? this.windowExtent.GetY() : this.viewportExtent.GetY();
                    // A zero component in the reduced extent gives scale 0 instead of a division
                    // by zero.
                    xScale = (tmpSize.GetX() == 0) ? 0 : (width / tmpSize.GetX());
                    yScale = (tmpSize.GetY() == 0) ? 0 : (height / tmpSize.GetY());
                    // The translation is -windowOrigin * scale + viewportOrigin. With the scale
                    // prepended after it, a logical point p lands at (p - windowOrigin) * scale +
                    // viewportOrigin, so the window origin maps onto the viewport origin.
                    tmpMtrx.Translate((-this.windowOrigin.GetX() * xScale + this.viewportOrigin.GetX()),
                        (-this.windowOrigin.GetY() * yScale + this.viewportOrigin.GetY()), MatrixOrder.Prepend);
                    tmpMtrx.Scale(xScale, yScale, MatrixOrder.Prepend);
                }
                else
                {
                    // Without a window extent, isotropic mode falls back to the MM_LOMETRIC scale.
                    tmpMtrx.Scale((float)(0.01 * 72.0 / 2.54), -(float)(0.01 * 72.0 / 2.54), MatrixOrder.Prepend);
                }

                break;
            case MapMode2.MM_ANISOTROPIC:
                // Each axis is scaled on its own, so window (1000, 1000) with viewport (500, -250)
                // gives xScale 0.5 and yScale -0.25. A viewport axis still at 1 takes the window
                // extent, which gives scale 1 on that axis unless the window component is 0.
                width = (this.viewportExtent.GetX() == 1) ? this.windowExtent.GetX() : this.viewportExtent.GetX();
                height = (this.viewportExtent.GetY() == 1) ? this.windowExtent.GetY() : this.viewportExtent.GetY();
                xScale = (this.windowExtent.GetX() == 0) ? 0 : (width / this.windowExtent.GetX());
                yScale = (this.windowExtent.GetY() == 0) ? 0 : (height / this.windowExtent.GetY());
                tmpMtrx.Translate((-this.windowOrigin.GetX() * xScale + this.viewportOrigin.GetX()),
                    (-this.windowOrigin.GetY() * yScale + this.viewportOrigin.GetY()), MatrixOrder.Prepend);
                tmpMtrx.Scale(xScale, yScale, MatrixOrder.Prepend);
                break;
            case MapMode2.MM_TEXT:
                // do nothing
                break;
            default:
                // Any other value cast to MapMode2 throws NotSupportedException.
                throw new System.NotSupportedException();
        }

        return tmpMtrx;
    }

    protected override void InitializeFields()
    {
        base.InitializeFields();
        // The defaults are MM_TEXT with 1 x 1 extents, which CreateDefault reads as an unset
        // viewport, zero origins and a cleared window-extent flag.
        this.mappingMode = MapMode2.MM_TEXT;
        this.windowExtent = new PixelPoint(1, 1);
        this.viewportExtent = new PixelPoint(1, 1);
        this.windowOrigin = new IntPoint(0, 0);
        this.viewportOrigin = new IntPoint(0, 0);
        this.windowExtentSet = false;

        this.SetForegroundMix(ComponentFlags.Current);
        // Colour starts as 0xFFFFFF with foreground mix Current, so GetColorRgb returns it without
        // masking.
        this.SetColorValue(0xFFFFFF);
        this.SetDefaultPalette(Color2.GetDefault().GetValue());
        this.SetTextEncoding(ColorValue2.Default);
        this.SetFilter(PolygonFillMode.Alternate);
        this.SetTransform(Transform3.Default);
        this.SetOffset(new Vector3D2(0d, 0d));
    }

    //----------------------methods-------------------------

    private static FloatPoint GetIsotropicSize(PixelPoint extent)
    {
        // Keeps the sign of each component but gives both the smaller absolute value, so (-300,
        // 50) becomes (-50, 50). A zero component makes both zero, and CreateDefault then uses
        // scale 0.
        var p_dx = System.Math.Abs(extent.GetX());
        var p_dy = System.Math.Abs(extent.GetY());
        var absMin = (p_dx < p_dy) ? p_dx : p_dy;
        p_dx = System.Math.Sign(extent.GetX()) * absMin;
        p_dy = System.Math.Sign(extent.GetY()) * absMin;
        return new FloatPoint(p_dx, p_dy);
    }

    public sealed class PointOffset
    {
        private int x;
        private int y;

        public int GetX()
        {
            return this.x;
        }

        public void SetX(int value)
        {
            this.x = value;
        }

        public int GetY()
        {
            return this.y;
        }

        public void SetY(int value)
        {
            this.y = value;
        }
    }

    public sealed class EmbeddedData
    {
        private bool hasData;
        private string name;
        private byte[] data;

        public bool GetHasData()
        {
            return this.hasData;
        }

        public void SetHasData(bool value)
        {
            this.hasData = value;
        }

        public string GetName()
        {
            return this.name;
        }

        public void SetName(string value)
        {
            this.name = value;
        }

        public byte[] GetData()
        {
            return this.data;
        }

        public void SetData(byte[] value)
        {
            this.data = value;
        }

        /// <summary>
        /// Returns the embedding to its empty state: the data flag is false, and the name and bytes
        /// are null.
        /// </summary>
        public void Reset()
        {
            SetHasData(false);
            SetName(null);
            SetData(null);
        }
    }
}
