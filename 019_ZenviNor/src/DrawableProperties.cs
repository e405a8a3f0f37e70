using ZenviNor.FileFormats.Iges.CommonDefinitions;
using ZenviNor.FileFormats.Iges.Drawables;

/// <summary>
/// Immutable set of line properties for an IGES drawable, fixed at construction.
/// </summary>
internal sealed class DrawableProperties : ZenviNor.FileFormats.Iges.Drawables.IDrawableProperties
{
    private readonly ColorRGB? color;
    private readonly double lineThickness;
    private readonly bool visible;
    private readonly double unitToMmRate;
    private readonly LinePatternPredef linePattern;

    /// <summary>
    /// Values are stored as given with no validation. The color may be null, and the thickness and
    /// rate are not range-checked.
    /// </summary>
    public DrawableProperties(ColorRGB? color, double lineThickness, bool visible, double unitToMmRate, ZenviNor.FileFormats.Iges.Drawables.LinePatternPredef linePattern)
    {
        this.color = color;
        this.lineThickness = lineThickness;
        this.visible = visible;
        this.unitToMmRate = unitToMmRate;
        this.linePattern = linePattern;
    }
	/// <summary>
	/// Gets the color of drawing object.
	/// </summary>
    public ColorRGB? Color
    {
        get
        {
            return color;
        }
    }
	/// <summary>
	/// The LineThickness is the width that is to be used in drawing the
	/// line.
	/// </summary>
    public double LineThickness
    {
        get
        {
            return lineThickness;
        }
    }
	/// <summary>
	/// Indicates whether the object is visible or invisible
	/// </summary>
    public bool Visible
    {
        get
        {
            return visible;
        }
    }
    /// <summary>
    /// Factor that converts drawing units to millimetres, as passed in by the caller. Nothing here
    /// applies it to LineThickness.
    /// </summary>
    public double UnitToMmRate
    {
        get
        {
            return unitToMmRate;
        }
    }
	/// <summary>
	/// Gets the LinePattern for drawing object.
	/// </summary>
    public LinePatternPredef LinePattern
    {
        get
        {
            return linePattern;
        }
    }
}
