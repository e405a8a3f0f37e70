/// <summary>
/// Abstract base that stores a filter's input, font name and family, a bounds rectangle, and an
/// x/y/width/height box with a unit type for each of those four values. Every member is a plain
/// accessor over its backing field, with no validation or conversion. Bounds is a property, while
/// the rest are Get/Set method pairs. The constructor sets nothing, so the input and strings start
/// null, the numbers zero, the rectangle empty and the units at the enum default.
/// </summary>
internal abstract class SizedFilter : ITextStyle, FilterElementBase
{
    private FilterInput filterInput;

    private string fontName;

    private string fontFamily;

    /// <summary>
    /// Stored separately from the offset and size fields. Setting Bounds does not update them, and
    /// setting them does not update Bounds.
    /// </summary>
    private System.Drawing.RectangleF bounds;

    /// <summary>
    /// Each of the four numbers has its own unit field (xUnit, yUnit, widthUnit, heightUnit), and
    /// nothing here converts between units.
    /// </summary>
    private float offsetX;

    private float offsetY;

    private float width;

    private float height;

    private Aspose.Rendering.Garmenix.Filters.GarmenixUnitType xUnit;

    private Aspose.Rendering.Garmenix.Filters.GarmenixUnitType yUnit;

    private Aspose.Rendering.Garmenix.Filters.GarmenixUnitType widthUnit;

    private Aspose.Rendering.Garmenix.Filters.GarmenixUnitType heightUnit;

    /// <summary>
    /// Protected, so only subclasses create instances, and they inherit the default field values.
    /// </summary>
    protected SizedFilter()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public FilterInput GetFilterInput()
    {
        return this.filterInput;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetFilterInput(FilterInput value)
    {
        this.filterInput = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetFontName()
    {
        return this.fontName;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetFontName(string value)
    {
        this.fontName = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetFontFamily()
    {
        return this.fontFamily;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetFontFamily(string value)
    {
        this.fontFamily = value;
    }

    [FormatHint]
    public System.Drawing.RectangleF Bounds
    {
        get
        {
            return this.bounds;
        }
        set
        {
            this.bounds = value;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public float GetOffsetX()
    {
        return this.offsetX;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetOffsetX(float value)
    {
        this.offsetX = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public float GetOffsetY()
    {
        return this.offsetY;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetOffsetY(float value)
    {
        this.offsetY = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public float GetWidth()
    {
        return this.width;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetWidth(float value)
    {
        this.width = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public float GetHeight()
    {
        return this.height;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetHeight(float value)
    {
        this.height = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Aspose.Rendering.Garmenix.Filters.GarmenixUnitType GetXUnit()
    {
        return this.xUnit;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetXUnit(Aspose.Rendering.Garmenix.Filters.GarmenixUnitType value)
    {
        this.xUnit = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Aspose.Rendering.Garmenix.Filters.GarmenixUnitType GetYUnit()
    {
        return this.yUnit;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetYUnit(Aspose.Rendering.Garmenix.Filters.GarmenixUnitType value)
    {
        this.yUnit = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Aspose.Rendering.Garmenix.Filters.GarmenixUnitType GetWidthUnit()
    {
        return this.widthUnit;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetWidthUnit(Aspose.Rendering.Garmenix.Filters.GarmenixUnitType value)
    {
        this.widthUnit = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Aspose.Rendering.Garmenix.Filters.GarmenixUnitType GetHeightUnit()
    {
        return this.heightUnit;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetHeightUnit(Aspose.Rendering.Garmenix.Filters.GarmenixUnitType value)
    {
        this.heightUnit = value;
    }
}
