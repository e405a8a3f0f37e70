/*
 * Holds the drawing settings used while rasterizing records: the map mode, window and viewport
 * extents and origins, colour, pen, fill, text and clip settings, and more. The constructor
 * derives fixed scale factors from either an ImageLayerState or a BitmapHeader6 source, then
 * InitializeFields sets the defaults. CreateDefault turns the map mode, extents and origins into
 * the Transform2 that the Appearance base asks for. Every setter for the map mode, an extent or an
 * origin calls ClearCaches. Because SetMapMode clears the window-extent flag and SetWindowExtent
 * sets it, the isotropic mapping only uses a window extent set after the mode was chosen.
 */
using System;

using ZenviNor.CadExceptions;

internal sealed class CadRasterizeOptions : Appearance
{
    /// <summary>
    /// On the layer path these hold the view-bounds size divided by the clip-bounds size, e.g. a
    /// view 200 wide over a clip 100 wide gives 2. On the header path they hold millimetres per
    /// pixel.
    /// </summary>
    private readonly float     boundsScaleX;
    private readonly float     boundsScaleY;
    /// <summary>
    /// Tile size divided by grid size, set only on the layer path; CreateDefault reads them for
    /// MM_HIMETRIC.
    /// </summary>
    private readonly float     unitScaleX;
    private readonly float     unitScaleY;
    /// <summary>
    /// On the layer path these hold the grid size in inches divided by the tile size; on the header
    /// path they hold the raw dpi.
    /// </summary>
    private readonly float     metricScaleX;
    private readonly float     metricScaleY;
    private MapMode2           mapMode;
    private PixelPoint         windowExtent;
    private PixelPoint         viewportExtent;
    private IntPoint           windowOrigin;
    private IntPoint           viewportOrigin;
    /// <summary>
    /// True only after SetWindowExtent; SetMapMode and InitializeFields set it back to false, and
    /// MM_ISOTROPIC falls back to a fixed scale while it is false.
    /// </summary>
    private bool               windowExtentSet;
    private ImageResource      embeddedImage;
    private HeaderRecord3      fillStyle;
    private DrawingState6      state;
    private int                colorValue;
    private ComponentFlags     colorMode;
    private Offset2D           lineStyle;
    private RecordHeader       textAlignment;
    private ValueSource        rotation;
    private ResourceRecord3    penSettings;
    private ReaderHolder.ZvqItem clipRegion;
    private DimensionPair4[]   layers;
    private int                pixelWidth;
    private int                pixelHeight;
    private ColorValue2        hatchStyle;
    private CancellationToken2 fontSettings;
    private int                dpiX;
    private int                dpiY;
    private ViewSize           viewSize;

    /// <summary>
    /// A source that is neither an ImageLayerState nor a BitmapHeader6 throws ImageLoadException.
    /// InitializeFields runs last, after the scale fields have been set.
    /// </summary>
    public CadRasterizeOptions(ShallowCopyable source, Appearance.ChangeCallback callback) : base(callback)
    {
        ImageLayerState layerState = source as ImageLayerState;
        if (layerState != null)
        {
            float viewWidth = layerState.ViewBounds2().Width;
            boundsScaleX = viewWidth / layerState.ClipBounds().Width;
            float viewHeight = layerState.ViewBounds2().Height;
            boundsScaleY = viewHeight / layerState.ClipBounds().Height;
            float tileWidth = layerState.TileSize2().Width;
            unitScaleX = tileWidth / layerState.GridSize2().Width;
            float tileHeight = layerState.TileSize2().Height;
            unitScaleY = tileHeight / layerState.GridSize2().Height;
            // Dividing by 25.4 turns millimetres into inches, e.g. a grid 254 wide becomes 10, and
            // with a tile 5 wide metricScaleX is 2.
            float gridWidth = layerState.GridSize2().Width / 25.4f;
            metricScaleX = gridWidth / layerState.TileSize2().Width;
            float gridHeight = layerState.GridSize2().Height / 25.4f;
            metricScaleY = gridHeight / layerState.TileSize2().Height;
        }
        else
        {
            BitmapHeader6 header = source as BitmapHeader6;
            if (header == null)
                throw new ImageLoadException(ResourceStrings2.GetString(-923684877));
            // Dividing the dpi by 25.4 gives pixels per millimetre, e.g. 254 dpi gives 10, so both
            // bounds scales become 0.1.
            float pixelsPerMillimeter = header.GetViewport().GetDpi() / 25.4f;
            boundsScaleX = 1f / pixelsPerMillimeter;
            boundsScaleY = 1f / pixelsPerMillimeter;
            metricScaleX = header.GetViewport().GetDpi();
            // The unit scales are left at zero on this path, so the high-metric mapping uses its
            // fallback scale.
            metricScaleY = header.GetViewport().GetDpi();
        }
        InitializeFields();
    }

    public float GetUnitScaleX()
    {
        CadRasterizeOptions self = this;
        float result = self.unitScaleX;
        return result;
    }

    public float GetUnitScaleY()
    {
        CadRasterizeOptions self = this;
        float result = self.unitScaleY;
        return result;
    }

    public ImageResource GetEmbeddedImage()
    {
        CadRasterizeOptions self = this;
        ImageResource result = self.embeddedImage;
        return result;
    }

    public void SetEmbeddedImage(ImageResource value)
    {
        embeddedImage = value;
    }

    public HeaderRecord3 GetFillStyle()
    {
        CadRasterizeOptions self = this;
        HeaderRecord3 result = self.fillStyle;
        return result;
    }

    public void SetFillStyle(HeaderRecord3 value)
    {
        fillStyle = value;
    }

    public DrawingState6 GetState()
    {
        CadRasterizeOptions self = this;
        DrawingState6 result = self.state;
        return result;
    }

    public void SetState(DrawingState6 value)
    {
        state = value;
    }

    private int GetColorValue()
    {
        CadRasterizeOptions self = this;
        int result = self.colorValue;
        return result;
    }

    public void SetColorValue(int value)
    {
        colorValue = value;
    }

    /// <summary>
    /// In Rgb mode only the low 24 bits are kept, e.g. 0xFF123456 gives 0x123456. Other modes
    /// return the stored value unchanged.
    /// </summary>
    public int GetColorRgb()
    {
        int result;
        if (GetColorMode() == ComponentFlags.Rgb)
        {
            result = GetColorValue() & 16777215;
        }
        else
        {
            result = GetColorValue();
        }
        return result;
    }

    public ComponentFlags GetColorMode()
    {
        CadRasterizeOptions self = this;
        ComponentFlags result = self.colorMode;
        return result;
    }

    public void SetColorMode(ComponentFlags value)
    {
        colorMode = value;
    }

    public Offset2D GetLineStyle()
    {
        CadRasterizeOptions self = this;
        Offset2D result = self.lineStyle;
        return result;
    }

    public void SetLineStyle(Offset2D value)
    {
        lineStyle = value;
    }

    public RecordHeader GetTextAlignment()
    {
        CadRasterizeOptions self = this;
        RecordHeader result = self.textAlignment;
        return result;
    }

    public void SetTextAlignment(RecordHeader value)
    {
        textAlignment = value;
    }

    public ValueSource GetRotation()
    {
        CadRasterizeOptions self = this;
        ValueSource result = self.rotation;
        return result;
    }

    public void SetRotation(ValueSource value)
    {
        rotation = value;
    }

    public ResourceRecord3 GetPenSettings()
    {
        CadRasterizeOptions self = this;
        ResourceRecord3 result = self.penSettings;
        return result;
    }

    public void SetPenSettings(ResourceRecord3 value)
    {
        penSettings = value;
    }

    public ReaderHolder.ZvqItem GetClipRegion()
    {
        CadRasterizeOptions self = this;
        ReaderHolder.ZvqItem result = self.clipRegion;
        return result;
    }

    public void SetClipRegion(ReaderHolder.ZvqItem value)
    {
        clipRegion = value;
    }

    public DimensionPair4[] GetLayers()
    {
        CadRasterizeOptions self = this;
        DimensionPair4[] result = self.layers;
        return result;
    }

    public void SetLayers(DimensionPair4[] value)
    {
        layers = value;
    }

    public int GetPixelWidth()
    {
        CadRasterizeOptions self = this;
        int result = self.pixelWidth;
        return result;
    }

    public void SetPixelWidth(int value)
    {
        pixelWidth = value;
    }

    public int GetPixelHeight()
    {
        CadRasterizeOptions self = this;
        int result = self.pixelHeight;
        return result;
    }

    public void SetPixelHeight(int value)
    {
        pixelHeight = value;
    }

    public ColorValue2 GetHatchStyle()
    {
        CadRasterizeOptions self = this;
        ColorValue2 result = self.hatchStyle;
        return result;
    }

    public void SetHatchStyle(ColorValue2 value)
    {
        hatchStyle = value;
    }

    public CancellationToken2 GetFontSettings()
    {
        CadRasterizeOptions self = this;
        CancellationToken2 result = self.fontSettings;
        return result;
    }

    public void SetFontSettings(CancellationToken2 value)
    {
        fontSettings = value;
    }

    public int GetDpiX()
    {
        CadRasterizeOptions self = this;
        int result = self.dpiX;
        return result;
    }

    public void SetDpiX(int value)
    {
        dpiX = value;
    }

    public int GetDpiY()
    {
        CadRasterizeOptions self = this;
        int result = self.dpiY;
        return result;
    }

    public void SetDpiY(int value)
    {
        dpiY = value;
    }

    public ViewSize GetViewSize()
    {
        CadRasterizeOptions self = this;
        ViewSize result = self.viewSize;
        return result;
    }

    public void SetViewSize(ViewSize value)
    {
        viewSize = value;
    }

    public float GetMetricScaleX()
    {
        CadRasterizeOptions self = this;
        float result = self.metricScaleX;
        return result;
    }

    public float GetMetricScaleY()
    {
        CadRasterizeOptions self = this;
        float result = self.metricScaleY;
        return result;
    }

    public MapMode2 GetMapMode()
    {
        CadRasterizeOptions self = this;
        MapMode2 result = self.mapMode;
        return result;
    }

    /// <summary>
    /// Clearing windowExtentSet means an extent stored under an earlier mode is ignored by
    /// MM_ISOTROPIC until SetWindowExtent is called again.
    /// </summary>
    public void SetMapMode(MapMode2 value)
    {
        mapMode = value;
        ClearCaches();
        windowExtentSet = false;
    }

    public PixelPoint GetWindowExtent()
    {
        CadRasterizeOptions self = this;
        PixelPoint result = self.windowExtent;
        return result;
    }

    public void SetWindowExtent(PixelPoint value)
    {
        windowExtent = value;
        ClearCaches();
        windowExtentSet = true;
    }

    public PixelPoint GetViewportExtent()
    {
        CadRasterizeOptions self = this;
        PixelPoint result = self.viewportExtent;
        return result;
    }

    public void SetViewportExtent(PixelPoint value)
    {
        viewportExtent = value;
        ClearCaches();
    }

    public IntPoint GetWindowOrigin()
    {
        CadRasterizeOptions self = this;
        IntPoint result = self.windowOrigin;
        return result;
    }

    public void SetWindowOrigin(IntPoint value)
    {
        windowOrigin = value;
        ClearCaches();
    }

    public IntPoint GetViewportOrigin()
    {
        CadRasterizeOptions self = this;
        IntPoint result = self.viewportOrigin;
        return result;
    }

    public void SetViewportOrigin(IntPoint value)
    {
        viewportOrigin = value;
        ClearCaches();
    }

    /// <summary>
    /// True only for MM_ISOTROPIC and MM_ANISOTROPIC, the two modes whose transform is built from
    /// the extents and origins.
    /// </summary>
    public bool UsesScaledMapping()
    {
        bool result;
        if (GetMapMode() != MapMode2.MM_ISOTROPIC && GetMapMode() != MapMode2.MM_ANISOTROPIC)
        {
            result = false;
        }
        else
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Adds the offset to the current origin and stores the result through SetViewportOrigin rather
    /// than the field, so ClearCaches runs.
    /// </summary>
    public void ApplyViewportOrigin(IntPoint offset)
    {
        IntPoint origin = GetViewportOrigin();
        origin.Offset(offset.GetX(), offset.GetY());
        SetViewportOrigin(origin);
    }

    /// <summary>
    /// Adds the offset to the current window origin and stores it through SetWindowOrigin so
    /// ClearCaches runs.
    /// </summary>
    public void ApplyWindowOrigin(IntPoint offset)
    {
        IntPoint origin = GetWindowOrigin();
        origin.Offset(offset.GetX(), offset.GetY());
        SetWindowOrigin(origin);
    }

    public void ResetState3()
    {
        SetState(null);
    }

    /// <summary>
    /// MemberwiseClone is shallow, so reference fields such as the layers array and the embedded
    /// image are shared with the original until replaced; CopyTo from the base then runs on the
    /// copy.
    /// </summary>
    public CadRasterizeOptions Clone()
    {
        CadRasterizeOptions result = (CadRasterizeOptions)MemberwiseClone();
        CopyTo(result);
        return result;
    }

    /// <summary>
    /// Starts from a new Transform2 and prepends scales and translations chosen by the map mode.
    /// Each fixed mode scales X by a constant and Y by its negative, which flips the Y axis.
    /// MM_TEXT leaves the transform unchanged, and an unknown mode throws NotSupportedException
    /// with the mode name appended.
    /// </summary>
    protected override Transform2 CreateDefault()
    {
        Transform2 result = new Transform2();
        MapMode2 mode = GetMapMode();
        switch (mode)
        {
            case MapMode2.MM_LOMETRIC:
                result.Scale(0.28346458077430725, -0.28346458077430725, MatrixOrder.Prepend);
                break;
            case MapMode2.MM_HIMETRIC:
                // High-metric uses the layer-derived unit scale times 0.01, e.g. a unit scale of 3
                // gives 0.03 for X and -0.03 for Y. A unit scale of zero or less falls back to a
                // tenth of the MM_LOMETRIC scale.
                result.Scale(GetUnitScaleX() <= 0 ? 0.028346458077430725 : (double)(GetUnitScaleX() * 0.01f),
                    unitScaleY <= 0 ? -0.028346458077430725 : (double)(-unitScaleY * 0.01f), MatrixOrder.Prepend);
                break;
            case MapMode2.MM_LOENGLISH:
                result.Scale(0.7199999690055847, -0.7199999690055847, MatrixOrder.Prepend);
                break;
            case MapMode2.MM_HIENGLISH:
                result.Scale(0.07200000435113907, -0.07200000435113907, MatrixOrder.Prepend);
                break;
            case MapMode2.MM_TWIPS:
                result.Scale(0.05000000074505806, -0.05000000074505806, MatrixOrder.Prepend);
                break;
            case MapMode2.MM_ISOTROPIC:
            {
                // Without a window extent set after the map mode, the MM_LOMETRIC scale is used
                // instead.
                if (windowExtentSet)
                {
                    // The window extent is squared to its smaller magnitude so both axes get the
                    // same scale. A viewport extent of 1, the default, is replaced by the window
                    // extent on that axis. E.g. window (200, 100) and viewport (400, -300) give a
                    // square (100, 100), scaleX 4 and scaleY -3.
                    FloatPoint extent = GetIsotropicExtent(windowExtent);
                    float extentX = viewportExtent.GetX() == 1 ? windowExtent.GetX() : viewportExtent.GetX();
                    float extentY = viewportExtent.GetY() == 1 ? windowExtent.GetY() : viewportExtent.GetY();
                    // A zero square extent gives a zero scale instead of dividing by zero.
                    float scaleX = extent.GetX() == 0f ? 0f : extentX / extent.GetX();
                    float scaleY = extent.GetY() == 0f ? 0f : extentY / extent.GetY();
                    // The scale is prepended after this translation, so the offset -windowOrigin *
                    // scale + viewportOrigin maps the window origin onto the viewport origin. E.g.
                    // window origin x 10, viewport origin x 5 and scaleX 4 map x = 10 to 5.
                    result.Translate((double)(-windowOrigin.GetX() * scaleX + viewportOrigin.GetX()), (double)(-windowOrigin.GetY() * scaleY + viewportOrigin.GetY()), MatrixOrder.Prepend);
                    result.Scale((double)scaleX, (double)scaleY, MatrixOrder.Prepend);
                }
                else
                {
                    result.Scale(0.28346458077430725, -0.28346458077430725, MatrixOrder.Prepend);
                }
            }
            break;
            case MapMode2.MM_ANISOTROPIC:
            {
                // Each axis uses its own window extent, so the scales can differ, e.g. window
                // (200, 100) and viewport (400, -300) give scaleX 2 and scaleY -3. A zero window
                // extent gives a zero scale on that axis.
                float extentX = viewportExtent.GetX() == 1 ? windowExtent.GetX() : viewportExtent.GetX();
                float extentY = viewportExtent.GetY() == 1 ? windowExtent.GetY() : viewportExtent.GetY();
                float scaleX = windowExtent.GetX() == 0 ? 0f : extentX / windowExtent.GetX();
                float scaleY = windowExtent.GetY() == 0 ? 0f : extentY / windowExtent.GetY();
                result.Translate((double)(-windowOrigin.GetX() * scaleX + viewportOrigin.GetX()), (double)(-windowOrigin.GetY() * scaleY + viewportOrigin.GetY()), MatrixOrder.Prepend);
                result.Scale((double)scaleX, (double)scaleY, MatrixOrder.Prepend);
            }
            break;
            case MapMode2.MM_TEXT:
                break;
            default:
                throw new NotSupportedException(ResourceStrings2.GetString(-923684952) + GetMapMode().ToString());
        }
        return result;
    }

    /// <summary>
    /// The base fields are set first, then the mapping is reset to MM_TEXT with 1 by 1 extents and
    /// zero origins. The colour mode starts as Indexed with colour value 16777215 (0xFFFFFF).
    /// </summary>
    protected override void InitializeFields()
    {
        base.InitializeFields();
        mapMode = MapMode2.MM_TEXT;
        windowExtent = new PixelPoint(1, 1);
        viewportExtent = new PixelPoint(1, 1);
        windowOrigin = new IntPoint(0, 0);
        viewportOrigin = new IntPoint(0, 0);
        windowExtentSet = false;
        SetColorMode(ComponentFlags.Indexed);
        SetColorValue(16777215);
        SetDpiY(Color2.GetDefault().ToArgb());
        SetHatchStyle(ColorValue2.Default);
        SetFilter(PolygonFillMode.Alternate);
        SetTransform(Transform3.Identity);
        SetOffset(new Vector3D2(0d, 0d));
    }

    /// <summary>
    /// Keeps the smaller of the two magnitudes on both axes and restores each sign, e.g. (200,
    /// -100) gives (100, -100). A zero coordinate gives zero on both axes, because the smaller
    /// magnitude is then zero.
    /// </summary>
    private static FloatPoint GetIsotropicExtent(PixelPoint extent)
    {
        PixelPoint point = extent;
        float absX = Math.Abs(point.GetX());
        float absY = Math.Abs(point.GetY());
        float size = absX < absY ? absX : absY;
        float x = Math.Sign(point.GetX()) * size;
        float y = Math.Sign(point.GetY()) * size;
        FloatPoint result = new FloatPoint(x, y);
        return result;
    }

    /// <summary>
    /// A width and height pair with no checks; both start at zero.
    /// </summary>
    public sealed class ViewSize
    {
        private int width;
        private int height;

        public int GetWidth()
        {
            ViewSize self = this;
            int result = self.width;
            return result;
        }

        public void SetWidth(int value)
        {
            width = value;
        }

        public int GetHeight()
        {
            ViewSize self = this;
            int result = self.height;
            return result;
        }

        public void SetHeight(int value)
        {
            height = value;
        }
    }

    /// <summary>
    /// Describes an image either embedded as bytes or named by a file, as the caller sets it. Reset
    /// clears it to not embedded, with a null file name and null data.
    /// </summary>
    public sealed class ImageResource
    {
        private bool isEmbedded;
        private string fileName;
        private byte[] data;

        public bool GetIsEmbedded()
        {
            ImageResource self = this;
            bool result = self.isEmbedded;
            return result;
        }

        public void SetIsEmbedded(bool value)
        {
            isEmbedded = value;
        }

        public string GetFileName()
        {
            ImageResource self = this;
            string result = self.fileName;
            return result;
        }

        public void SetFileName(string value)
        {
            fileName = value;
        }

        public byte[] GetData()
        {
            ImageResource self = this;
            byte[] result = self.data;
            return result;
        }

        public void SetData(byte[] value)
        {
            data = value;
        }

        public void Reset()
        {
            SetIsEmbedded(false);
            SetFileName(null);
            SetData(null);
        }
    }
}
