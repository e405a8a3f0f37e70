/*
 * Keeps the drawing state used while playing EMF or WMF records. The constructor takes resolution
 * ratios from the metafile header and then calls ResetState for the defaults. Records write
 * colors, modes, palette and text settings through plain properties. CreatePageToDeviceTransform
 * turns map mode, window and viewport into a matrix. The map-mode, extent and origin setters call
 * ClearDeviceTransforms each time one of those inputs changes. Clone pairs MemberwiseClone with
 * the base CopyTo, so a saved state can be taken and restored later.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Consts;

internal sealed class GraphicsState6 : GraphicsState
{
    #region Nested type: ColorMappingInfo

    public sealed class ColorMappingInfo
    {
        public bool IsEnabled { get; set; }

        public string Name { get; set; }

        public byte[] RawData { get; set; }

        /// <summary>
        /// Returns the mapping to its disabled state and drops the references to the name and raw
        /// bytes.
        /// </summary>
        public void Reset()
        {
            IsEnabled = false;
            Name = null;
            RawData = null;
        }
    }

    #endregion

    #region Nested type: TextJustificationInfo

    public sealed class TextJustificationInfo
    {
        public int NBreakExtra { get; set; }
        public int NBreakCount { get; set; }
    }

    #endregion
	#region Fields

    /// <summary>
    /// Ratio of header Frame size to Bounds size for EMF. For WMF both values are 25.4 divided by
    /// the header's Inch value.
    /// </summary>
    private readonly float _widthMillimetersPerDeviceUnit;
    private readonly float _heightMillimetersPerDeviceUnit;
    private EmfMapMode _mapModeEnum;
    private Size _extWindow;
    private Size _extViewport;
    private Point _orgWindow;
    private Point _orgViewport;
    private bool _isExtWindowSet;
    private readonly int _defaultBackColorArgb32;
    /// <summary>
    /// Device-units-per-Millimeters ratio, set only from an EMF header. A WMF header leaves both at
    /// zero, so the MM_LOMETRIC and MM_HIMETRIC branches then use their fallback constants.
    /// </summary>
    private readonly float _inchMillimetersPerDeviceX;
    private readonly float _inchMillimetersPerDeviceY;

    private ColorMappingInfo _colorMapping;

    private EmfPixelFormatDescriptor _pixelFormat;

    private EmfLogPalette _palete;
    private int _backgroundArgb32Color;
    private EmfBackgroundMode _backgroundMode;
    private PointF _brushOrgEx;

    private EmfColorAdjustment _colorAdjustment;
    EmfIcmMode _icmMode;
    private RawDataEntry _icmProfile;

    private EmfSetLayout.LayoutModeEnum _layoutMode;
    private EmfUniversalFontId[] _linkedUfis;
    private int _mapperFlags;
    private int _miterLimit;
    private WmfBinaryRasterOperation _rop2Mode;

    EmfStretchMode _stretchBltMode;

	private int _textAlignMode;
    private int _textArgb32Color;

    private TextJustificationInfo _textJustification;

    /// <summary>
    /// For EMF this is the Millimeters size over 25.4, divided by the Device size. For WMF it is
    /// the header's Inch value unchanged. PixelsInInchX and PixelsInInchY return it as is.
    /// </summary>
    private readonly float _inchPerDeviceX;
    private readonly float _inchPerDeviceY;
    /// <summary>
    /// Serves as the reset value for both extents and as the marker that
    /// CreatePageToDeviceTransform checks to spot a viewport extent that was never set.
    /// </summary>
    private readonly Size _defaultExtent = new Size(1, 1);
    #endregion

    #region Constructors

    /// <summary>
    /// Only EMF and WMF headers are accepted. Every readonly ratio is fixed here, so it can't
    /// change for the life of the state.
    /// </summary>
    public GraphicsState6(MetaObject metaObject, GraphicsState.WorldTransformChangedHandler worldTransformChanged, int backgroundArgb32Color) : base(worldTransformChanged)
    {
        if (metaObject is EmfHeaderObject header)
        {
            _widthMillimetersPerDeviceUnit = (float)header.Frame.Width / header.Bounds.Width;
            _heightMillimetersPerDeviceUnit = (float)header.Frame.Height / header.Bounds.Height;
            _inchMillimetersPerDeviceX = (float)header.Device.Width / header.Millimeters.Width;
            _inchMillimetersPerDeviceY = (float)header.Device.Height / header.Millimeters.Height;
            float inchPerMillimetre = header.Millimeters.Width / 25.4f;
            _inchPerDeviceX = inchPerMillimetre / header.Device.Width;
            _inchPerDeviceY = header.Millimeters.Height / 25.4f / header.Device.Height;
        }
		else if (metaObject is WmfHeader wmfHeader)
		{
            float inch = wmfHeader.SpecialHeader.Inch / 25.4f;
            _widthMillimetersPerDeviceUnit = 1 / inch;
            _heightMillimetersPerDeviceUnit = 1 / inch;
            _inchPerDeviceX = wmfHeader.SpecialHeader.Inch;
            _inchPerDeviceY = wmfHeader.SpecialHeader.Inch;
		}
        else
        {
            // Any other header type stops loading, because none of the resolution fields could be
            // filled.
            throw new ImageLoadException("Metaheader object is unknown");
        }

        // This must come before ResetState, which copies it into BackgroundArgb32Color as the
        // starting background.
        _defaultBackColorArgb32 = backgroundArgb32Color;
        ResetState();
    }

    #endregion

    #region Properties

    public float DevicePixelsInMillimetresX => _inchMillimetersPerDeviceX;

    public float DevicePixelsInMillimetresY => _inchMillimetersPerDeviceY;

    public ColorMappingInfo ColorMapping
    {
        get => _colorMapping;
        set => _colorMapping = value;
    }

    #region Member: PixelFormat

    public EmfPixelFormatDescriptor PixelFormat
    {
        get => _pixelFormat;
        set => _pixelFormat = value;
    }

    #endregion

    #region Member: Palette

    public EmfLogPalette Palette
    {
        get => _palete;
        set => _palete = value;
    }

    #endregion

    #region Member: BackgroundArgb32Color

    public int BackgroundArgb32Color
    {
        // The raw color is readable only inside the class. Outside callers get it through
        // RatedBackgroundArgb32Color, which applies the background mode.
        private get => _backgroundArgb32Color;
        set => _backgroundArgb32Color = value;
    }

    /// <summary>
    /// In TRANSPARENT mode the alpha byte is cleared. For example, 0xFF112233 becomes 0x00112233.
    /// In any other mode the stored value passes through unchanged.
    /// </summary>
    public int RatedBackgroundArgb32Color => this.BackgroundMode == EmfBackgroundMode.TRANSPARENT ?
        this.BackgroundArgb32Color & 0x00FFFFFF
        : this.BackgroundArgb32Color;

    #endregion

    #region Member: BackgroundMode

    public EmfBackgroundMode BackgroundMode
    {
        get => _backgroundMode;
        set => _backgroundMode = value;
    }

    #endregion

    #region Member: BrushOrgEx

    public PointF BrushOrgEx
    {
        get => _brushOrgEx;
        set => _brushOrgEx = value;
    }

    #endregion

    #region Member: ColorAdjustment

    public EmfColorAdjustment ColorAdjustment
    {
        get => this._colorAdjustment;
        set => this._colorAdjustment = value;
    }

    #endregion

    #region Member: ICMMode

    public EmfIcmMode IcmMode
    {
        get => _icmMode;
        set => _icmMode = value;
    }

    #endregion

    #region Member: ICMProfile

    public RawDataEntry IcmProfile
    {
        get => _icmProfile;
        set => _icmProfile = value;
    }

    #endregion

    #region Member: LayoutMode

    public EmfSetLayout.LayoutModeEnum LayoutMode
    {
        get => _layoutMode;
        set => _layoutMode = value;
    }

    #endregion

    #region Member: LinkedUfis

    public EmfUniversalFontId[] LinkedUfis
    {
        get => _linkedUfis;
        set => _linkedUfis = value;
    }

    #endregion

    #region Member: MapperFlags

    /// <summary>
    /// Font-mapper flags. This is an 32-bit field.
    /// </summary>
    public int MapperFlags
    {
        get => _mapperFlags;
        set => _mapperFlags = value;
    }

    #endregion

    #region Member: MiterLimit

    public int MiterLimit
    {
        get => _miterLimit;
        set => _miterLimit = value;
    }

    #endregion

    #region Member: Rop2Mode

    public WmfBinaryRasterOperation Rop2Mode
    {
        get => _rop2Mode;
        set => _rop2Mode = value;
    }

    #endregion

    #region Member: StretchBltMode

    public EmfStretchMode StretchBltMode
    {
        get => _stretchBltMode;
        set => _stretchBltMode = value;
    }

    #endregion

    #region Member: TextAlignMode

    public int TextAlignMode
    {
        get => _textAlignMode;
        set => _textAlignMode = value;
    }

    #endregion

    #region Member: TextArgb32Color

    /// <summary>
    /// Specifies the ARGB value of the text color.
    /// </summary>
    public int TextArgb32Color
    {
        get => _textArgb32Color;
        set => _textArgb32Color = value;
    }

    #endregion

    #region Member: TextJustification

    public TextJustificationInfo TextJustification
    {
        get => _textJustification;
        set => _textJustification = value;
    }

    #endregion

    #region Member: PixelsInInchX

    public float PixelsInInchX => _inchPerDeviceX;

    #endregion

    #region Member: PixelsInInchY

    public float PixelsInInchY => _inchPerDeviceY;

    #endregion

    #region Member: MapMode

    /// <summary>
    ///  Specifies the mapping mode, which defines the unit of measure.
    ///  Note: By default the mapping mode is MM_TEXT.
    /// </summary>
    public EmfMapMode MapMode
    {
        get => _mapModeEnum;
        // Changing the map mode clears _isExtWindowSet. A window extent set before the mode change
        // therefore no longer counts for the unset-extent MM_ISOTROPIC case.
        set
        {
            _mapModeEnum = value;
            ClearDeviceTransforms();
            _isExtWindowSet = false;
        }
    }

    #endregion

    #region Member: ExtWindow

    /// <summary>
    /// Specifies the extents of the window (in logical units).
    /// </summary>
    public Size ExtWindow
    {
        get => _extWindow;
        set
        {
            _extWindow = value;
            ClearDeviceTransforms();
            // Marks the window extent as explicitly set, which moves MM_ISOTROPIC from the
            // fixed-scale branch to the extent-based branch.
            _isExtWindowSet = true;
        }
    }

    #endregion

    #region Member: ExtViewport

    /// <summary>
    ///  Specifies the extents of the viewport (in device units).
    /// </summary>
    public Size ExtViewport
    {
        get => _extViewport;
        set
        {
            _extViewport = value;
            ClearDeviceTransforms();
        }
    }

    #endregion

    #region Member: OrgWindow

    /// <summary>
    /// Specifies the logical x- and y-coordinates of the point that is to be mapped to the viewport origin.
    /// </summary>
    public Point OrgWindow
    {
        get => _orgWindow;
        set
        {
            _orgWindow = value;
            ClearDeviceTransforms();
        }
    }

    #endregion

    #region Member: OrgViewport

    /// <summary>
    /// Specifies the x- and y-coordinates of the viewport origin (in device units).
    /// </summary>
    public Point OrgViewport
    {
        get => _orgViewport;
        set
        {
            _orgViewport = value;
            ClearDeviceTransforms();
        }
    }

    #endregion

    #region Member: IsNotFixedScale

    /// <summary>
    /// True only for the two modes whose scale comes from the window and viewport extents.
    /// </summary>
    public bool IsNotFixedScale => MapMode == EmfMapMode.MM_ISOTROPIC || MapMode == EmfMapMode.MM_ANISOTROPIC;

    #endregion

    #endregion

    #region Methods

    /// <summary>
    /// Offsets the viewport origin by the specified amounts.
    /// </summary>
    /// <param name="pointP">A pointP structure that specifies the modifications.</param>
    public void OffsetOrgViewport(Point pointP)
    {
        // Point is a struct, so Offset changes only this local copy. Assigning it back through the
        // setter stores it and also triggers ClearDeviceTransforms.
        var offsetedLocation = this.OrgViewport;
        offsetedLocation.Offset(pointP.X, pointP.Y);
        this.OrgViewport = offsetedLocation;
    }

    /// <summary>
    /// Offsets the window origin by the specified amounts.
    /// </summary>
    /// <param name="pointP">
    /// Specifies the horizontal and vertical extents to be added to the current window origins.
    /// </param>
    public void OffsetOrgWindow(Point pointP)
    {
        var offsetedLocation = this.OrgWindow;
        offsetedLocation.Offset(pointP.X, pointP.Y);
        this.OrgWindow = offsetedLocation;
    }

    public void ClearPalette()
    {
        this.Palette = null;
    }

    /// <summary>
    /// Returns a copy of context.
    /// </summary>
    public GraphicsState6 Clone()
    {
        // MemberwiseClone is shallow, so reference fields such as ColorMapping, Palette,
        // TextJustification and LinkedUfis point at the same objects in both states after this
        // line.
        var clonedHandler = (GraphicsState6)MemberwiseClone();
        CopyTo(clonedHandler);

        return clonedHandler;
    }

    #endregion

    /// <summary>
    /// Determines transformation matrix.
    /// </summary>
    protected override TransformMatrix CreatePageToDeviceTransform()
    {
        // The matrix starts as a new TransformMatrix, and each branch prepends its own translate
        // or scale to it.
        var matrix = new TransformMatrix();
        switch (this.MapMode)
        {
            case EmfMapMode.MM_TEXT:
                // MM_TEXT ignores both extents and only shifts by the origins. For example, window
                // origin (5,5) and viewport origin (10,0) give a shift of (5,-5).
                matrix.Translate(-_orgWindow.X + _orgViewport.X, -_orgWindow.Y + _orgViewport.Y, MatrixOrder.Prepend);
                break;
            case EmfMapMode.MM_LOMETRIC:
                {
                    var xScale = DevicePixelsInMillimetresX;
                    // A positive ratio is scaled by 0.1. A zero or negative ratio, as with a WMF
                    // header, falls back to a fixed constant.
                    xScale = xScale <= 0 ? 0.28346458f : xScale * 0.1f;
                    var yScale = DevicePixelsInMillimetresY;
                    yScale = yScale <= 0 ? 0.28346458f : yScale * 0.1f;
                    // The negative y factor flips the vertical axis.
                    matrix.Scale(xScale, -yScale, MatrixOrder.Prepend);
                }

                break;
            case EmfMapMode.MM_HIMETRIC:
                {
                    // Falls back to a tenth of the MM_LOMETRIC constant when not positive.
                    var xScale = DevicePixelsInMillimetresX;
                    xScale = xScale <= 0 ? 0.028346458f : xScale * 0.01f;
                    var yScale = DevicePixelsInMillimetresY;
                    yScale = yScale <= 0 ? 0.028346458f : yScale * 0.01f;
                    matrix.Scale(xScale, -yScale, MatrixOrder.Prepend);
                }

                break;
            case EmfMapMode.MM_LOENGLISH:
                // The English and twips modes use fixed factors and ignore the header ratios.
                matrix.Scale(0.71999997f, -0.71999997f, MatrixOrder.Prepend);
                break;
            case EmfMapMode.MM_HIENGLISH:
                matrix.Scale(0.072000004f, -0.072000004f, MatrixOrder.Prepend);
                break;
            case EmfMapMode.MM_TWIPS:
                matrix.Scale(0.05f, -0.05f, MatrixOrder.Prepend);
                break;
            // The guard makes this case catch MM_ISOTROPIC only while no window extent has been
            // set. Once one is set, control falls to the shared extent-based case below.
            case EmfMapMode.MM_ISOTROPIC when !_isExtWindowSet:
                matrix.Scale(0.28346458f, -0.28346458f, MatrixOrder.Prepend);
                break;
            // a. The m11 and m22 elements of the matrix specify the x- and y-scale 
            //    based on values of the extents of the viewport and window 
            //    assigned to the ExtViewport and ExtWindow members.
            
            // b. The m31 element of the matrix specifies the translation in the x dimension.
            //    The translation is calculated as follows:
            //    OrgViewport.X – (OrgWindow.X × m11)

            // c. The m32 element of the matrix specifies the translation in the y dimension.
            //    The translation is calculated as follows:
            //    OrgViewport.Y – (OrgWindow.Y × m22)

            // d. The m12 and m21 elements of the matrix are zero.
            case EmfMapMode.MM_ISOTROPIC:
            case EmfMapMode.MM_ANISOTROPIC:
                {
                    float x_extDevice, y_extDevice;

                    var hdc = this._extWindow;
                    var hdm = this._extViewport;
                    // A viewport extent still equal to the (1,1) default is replaced by the window
                    // extent. For example, window 2000×1000 with viewport 500×1 gives an x scale
                    // of 0.25 and a y scale of 1.
                    x_extDevice = hdm.Width == _defaultExtent.Width ? hdc.Width : hdm.Width;
                    y_extDevice = hdm.Height == _defaultExtent.Height ? hdc.Height : hdm.Height;
                    // A zero window extent gives a scale of zero rather than a division by zero.
                    // The x and y scales are computed independently for both modes.
                    var xScale = hdc.Width == 0 ? 0 : x_extDevice / hdc.Width;
                    var yScale = hdc.Height == 0 ? 0 : y_extDevice / hdc.Height;
                    // The translation equals OrgViewport minus OrgWindow times the scale. For
                    // example, window origin x 100, viewport origin x 10 and scale 0.25 give -25 +
                    // 10 = -15.
                    matrix.Translate(-_orgWindow.X * xScale + _orgViewport.X,
                        -_orgWindow.Y * yScale + _orgViewport.Y
                        , MatrixOrder.Prepend);
                    matrix.Scale(xScale, yScale, MatrixOrder.Prepend);
                }
                break;
            default:
                // Any map mode not listed above stops transform creation with an exception.
                throw new NotSupportedException("Not supported mode: " + this.MapMode);
        }

        return matrix;
    }

    protected override void ResetState()
    {
        // The base reset runs first, and then this class's fields are set on top of it.
        base.ResetState();
        // Backing fields are written directly, so the setters' ClearDeviceTransforms calls and the
        // _isExtWindowSet changes don't happen here. The flag is reset explicitly below.
        this._mapModeEnum = EmfMapMode.MM_TEXT;
        this._extWindow = _defaultExtent;
        this._extViewport = _defaultExtent;
        this._orgWindow = new Point(0, 0);
        this._orgViewport = new Point(0, 0);
        this._isExtWindowSet = false;
        this.BackgroundMode = EmfBackgroundMode.OPAQUE;
        // This restores the background given to the constructor, not a fixed color.
        this.BackgroundArgb32Color = _defaultBackColorArgb32;
        this.TextArgb32Color = Color.Black.ToArgb();
        this.Rop2Mode = WmfBinaryRasterOperation.Copypen;
        this.SetFillMode(FillMode.Alternate);
        this.SetLayer(ArcDirectionMode.CounterClockwise);
        this.SetOrigin(new SelneNo.PointF(0, 0));
    }
}
