using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Objects;

/// <summary>
/// Definition of an ListObjects Object
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class CdrListObjects : CdrObjectContainer
{
    private double pageWidth;
    private double pageHeight;
    /// <summary>
    /// These ids are stored only. Nothing here resolves them against any dictionary.
    /// </summary>
    private int fillId;
    private int opacityFillId;
    private int outLineId;
    private int styleId;
    /// <summary>
    /// Opacity is stored as given, with no clamping to any range.
    /// </summary>
    private double opacity;

    /// <summary>
    /// Initializes a new instance of the <see cref="CdrListObjects"/> class.
    /// </summary>
    [JsonConstructor]
    public CdrListObjects()
    {
        // JsonConstructor makes deserialization run this constructor as well, so deserialized
        // lists also get ReadWhenScan set to true.
        this.ReadWhenScan = true;
    }

    /// <summary>
    /// Gets or sets the width of the page.
    /// </summary>
    /// <value>
    /// The width of the page.
    /// </value>
    [JsonProperty]
    public double PageWidth
    {
        get { return this.pageWidth; }
        set { this.pageWidth = value; }
    }

    /// <summary>
    /// Gets or sets the height of the page.
    /// </summary>
    /// <value>
    /// The height of the page.
    /// </value>
    [JsonProperty]
    public double PageHeight
    {
        get { return this.pageHeight; }
        set { this.pageHeight = value; }
    }

    /// <summary>
    /// Gets or sets the fill id.
    /// </summary>
    /// <value>
    /// The fill id.
    /// </value>
    [JsonProperty]
    public int FillId
    {
        get { return this.fillId; }
        set { this.fillId = value; }
    }

    /// <summary>
    /// Gets or sets the opacity fill id.
    /// </summary>
    /// <value>
    /// The opacity fill id.
    /// </value>
    [JsonProperty]
    public int OpacityFillId
    {
        get { return this.opacityFillId; }
        set { this.opacityFillId = value; }
    }

    /// <summary>
    /// Gets or sets the out line id.
    /// </summary>
    /// <value>
    /// The out line id.
    /// </value>
    [JsonProperty]
    public int OutLineId
    {
        get { return this.outLineId; }
        set { this.outLineId = value; }
    }

    /// <summary>
    /// Gets or sets the style id.
    /// </summary>
    /// <value>
    /// The style id.
    /// </value>
    [JsonProperty]
    public int StyleId
    {
        get { return this.styleId; }
        set { this.styleId = value; }
    }

    /// <summary>
    /// Gets or sets the opacity.
    /// </summary>
    /// <value>
    /// The opacity.
    /// </value>
    [JsonProperty]
    public double Opacity
    {
        get { return this.opacity; }
        set { this.opacity = value; }
    }

    /// <summary>
    /// Applies the page size to the owner page.
    /// </summary>
    internal override void OnReset()
    {
        // Both sizes must be positive. If either is zero, negative or NaN, the owner page keeps
        // its size, so a half-valid size is never applied. For example, PageWidth 0 with
        // PageHeight 500 changes nothing.
        if (this.PageWidth > 0 && this.PageHeight > 0)
        {
            // FindOwnerPage may return null. Then the list leaves every page unchanged and returns
            // without error.
            var page = CdrObject.FindOwnerPage(this);
            if (page == null)
            {
                return;
            }

            // Each time OnReset runs with a valid size, the page's existing width and height are
            // overwritten.
            page.Width = CdrConversion.ToPixelUnits(this.PageWidth);
            page.Height = CdrConversion.ToPixelUnits(this.PageHeight);
        }
    }
}
