/*
 * Holds the placement, sizing, opacity, margin and tiling settings shared by all watermarks, plus
 * a list of results gathered for one watermark. Subclasses supply the content checks, cloning and
 * building of a result for given page margins. The Width, Height and ScaleFactor setters check
 * their ranges and may change SizingType, so the order of assignment matters. CopySettings and
 * IsSameAs cover the same group of settings, so they keep copies and comparisons consistent.
 */
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Watermarks;
using GalnoRas.Watermark.Watermarks.Results;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark
{
  [ComVisible(false)]
  public abstract class Watermark
  {
    /// <summary>
    /// GetResults returns this exact list and SetResults swaps in the caller's list, so the list is
    /// shared, not copied.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<BaseWatermarkResult> warnings = new List<BaseWatermarkResult>();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double height;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Margins margins;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PagesSetup pageSetup;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double opacity;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double y;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double x;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private VerticalAlignment verticalAlignment;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private HorizontalAlignment horizontalAlignment;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double rotateAngle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isBackground;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double width;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SizingType sizingType;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double scaleFactor;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool considerParentMargins;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool saveResultInMetadata;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TileOptions tileOptions;

    internal abstract bool IsSearchable();

    internal abstract bool HasContent();

    internal abstract DoublePoint CreateOptions();

    internal abstract Watermark Clone();

    internal abstract WatermarkBase2 BuildResult(PageMarginsBase pageMargins);

    /// <summary>
    /// Sets the defaults: no alignment, foreground, no rotation, position at the origin, scale 1
    /// and full opacity. Scale factor and opacity are written to the fields directly, so the
    /// ScaleFactor setter does not change SizingType here.
    /// </summary>
    internal Watermark()
    {
      this.VerticalAlignment = VerticalAlignment.None;
      this.HorizontalAlignment = HorizontalAlignment.None;
      this.IsBackground = false;
      this.RotateAngle = 0.0;
      this.y = 0.0;
      this.x = 0.0;
      this.scaleFactor = 1.0;
      this.opacity = 1.0;
      this.margins = new Margins();
      this.pageSetup = new PagesSetup();
    }

    internal List<BaseWatermarkResult> GetResults()
    {
      return this.warnings;
    }

    internal void SetResults(List<BaseWatermarkResult> warnings)
    {
      this.warnings = warnings;
    }

    /// <summary>
    /// ArgumentGuard2 checks the value against the range 0 to 1 before it is stored.
    /// </summary>
    public double Opacity
    {
      get => this.opacity;
      set
      {
        ArgumentGuard2.RequireInRange(nameof (value), value, 0.0, 1.0);
        this.opacity = value;
      }
    }

    public double Y
    {
      get => this.y;
      set => this.y = value;
    }

    public double X
    {
      get => this.x;
      set => this.x = value;
    }

    public VerticalAlignment VerticalAlignment
    {
      get => this.verticalAlignment;
      set => this.verticalAlignment = value;
    }

    public HorizontalAlignment HorizontalAlignment
    {
      get => this.horizontalAlignment;
      set => this.horizontalAlignment = value;
    }

    public double RotateAngle
    {
      get => this.rotateAngle;
      set => this.rotateAngle = value;
    }

    public bool IsBackground
    {
      get => this.isBackground;
      set => this.isBackground = value;
    }

    /// <summary>
    /// There is no setter: the Margins reference is replaced only in the constructor and in
    /// CopySettings.
    /// </summary>
    public Margins Margins => this.margins;

    public PagesSetup PagesSetup => this.pageSetup;

    /// <summary>
    /// A negative value is rejected. A positive value switches SizingType to Absolute, while 0 is
    /// stored without changing SizingType.
    /// </summary>
    public double Height
    {
      get => this.height;
      set
      {
        ArgumentGuard2.RequireGreaterThanOrEqual(nameof (value), value, 0.0);
        if (value > 0.0)
          this.SizingType = SizingType.Absolute;
        this.height = value;
      }
    }

    /// <summary>
    /// Follows the same rule as Height: for example, Width = 120 sets Absolute, and Width = 0
    /// leaves SizingType as it was.
    /// </summary>
    public double Width
    {
      get => this.width;
      set
      {
        ArgumentGuard2.RequireGreaterThanOrEqual(nameof (value), value, 0.0);
        if (value > 0.0)
          this.SizingType = SizingType.Absolute;
        this.width = value;
      }
    }

    /// <summary>
    /// The value is range-checked against 0 to 1. A positive value switches SizingType to
    /// ScaleToParentDimensions unless it is already one of the two scale-to-parent types. For
    /// example, setting Width = 100 and then ScaleFactor = 0.5 ends with ScaleToParentDimensions,
    /// while the reverse order ends with Absolute.
    /// </summary>
    public double ScaleFactor
    {
      get => this.scaleFactor;
      set
      {
        ArgumentGuard2.RequireInRange(nameof (value), value, 0.0, 1.0);
        if (value > 0.0 && this.SizingType != SizingType.ScaleToParentArea && this.SizingType != SizingType.ScaleToParentDimensions)
          this.SizingType = SizingType.ScaleToParentDimensions;
        this.scaleFactor = value;
      }
    }

    public SizingType SizingType
    {
      get => this.sizingType;
      set => this.sizingType = value;
    }

    public bool ConsiderParentMargins
    {
      get => this.considerParentMargins;
      set => this.considerParentMargins = value;
    }

    public bool SaveResultInMetadata
    {
      get => this.saveResultInMetadata;
      set => this.saveResultInMetadata = value;
    }

    /// <summary>
    /// Gives the complement of opacity; for example, an opacity of 0.25 gives 0.75.
    /// </summary>
    internal double InverseOpacity()
    {
      return 1.0 - this.opacity;
    }

    public TileOptions TileOptions
    {
      get => this.tileOptions;
      set => this.tileOptions = value;
    }

    /// <summary>
    /// Height, width and scale factor are written to the fields, so the setters' SizingType
    /// switching does not run. SizingType is then copied explicitly. Margins are rebuilt as a new
    /// object, so the target never shares the source's instance. PagesSetup, TileOptions,
    /// SaveResultInMetadata and the results list are not copied.
    /// </summary>
    internal static void CopySettings(Watermark fromWatermark, Watermark toWatermark)
    {
      toWatermark.X = fromWatermark.X;
      toWatermark.Y = fromWatermark.Y;
      toWatermark.IsBackground = fromWatermark.IsBackground;
      toWatermark.VerticalAlignment = fromWatermark.VerticalAlignment;
      toWatermark.HorizontalAlignment = fromWatermark.HorizontalAlignment;
      toWatermark.RotateAngle = fromWatermark.RotateAngle;
      toWatermark.height = fromWatermark.height;
      toWatermark.width = fromWatermark.width;
      toWatermark.scaleFactor = fromWatermark.scaleFactor;
      toWatermark.SizingType = fromWatermark.SizingType;
      toWatermark.margins = new Margins(fromWatermark.margins.MarginType, fromWatermark.margins.Left, fromWatermark.margins.Right, fromWatermark.margins.Top, fromWatermark.margins.Bottom);
      toWatermark.opacity = fromWatermark.opacity;
      toWatermark.ConsiderParentMargins = fromWatermark.ConsiderParentMargins;
    }

    /// <summary>
    /// Compares the same settings that CopySettings copies, using exact Equals on doubles, so 0.1 +
    /// 0.2 does not match 0.3, while NaN does match NaN. It is virtual, so subclasses can add their
    /// own checks.
    /// </summary>
    internal virtual bool IsSameAs(Watermark watermark)
    {
      return this.X.Equals(watermark.X) && this.Y.Equals(watermark.Y) && this.IsBackground.Equals(watermark.IsBackground) && this.VerticalAlignment.Equals((object) watermark.VerticalAlignment) && this.HorizontalAlignment.Equals((object) watermark.HorizontalAlignment) && this.RotateAngle.Equals(watermark.RotateAngle) && this.height.Equals(watermark.height) && this.width.Equals(watermark.width) && this.scaleFactor.Equals(watermark.scaleFactor) && this.SizingType.Equals((object) watermark.SizingType) && this.opacity.Equals(watermark.opacity) && this.margins.Left.Equals(watermark.margins.Left) && this.margins.Right.Equals(watermark.margins.Right) && this.margins.Top.Equals(watermark.margins.Top) && this.margins.Bottom.Equals(watermark.margins.Bottom) && this.margins.MarginType.Equals((object) watermark.margins.MarginType) && this.ConsiderParentMargins.Equals(watermark.ConsiderParentMargins);
    }
  }
}
