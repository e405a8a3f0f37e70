/// <summary>
/// Holds the style settings of an annotation
/// </summary>
internal sealed class AnnotationStyle5
{
    /// <summary>
    /// The accessor pairs below store and return each value unchanged with no checks, so a negative
    /// stroke width or an opacity outside any range passes through as given.
    /// </summary>
    private GalnoRas.Annotation.Models.Rectangle _bounds;
    private double? _opacity;
    /// <summary>
    /// System.Nullable&lt;int&gt; is the same type as int?, which is why StrokeWidth's accessors
    /// use int?.
    /// </summary>
    private System.Nullable<int> _strokeWidth;
    private ArrowMode _fill;
    private int? _priority;
    private int? _colorIndex;
    private GalnoRas.Annotation.Models.PenStyle? _lineStyle;
    /// <summary>
    /// As a byte?, transparency is limited by its type to 0 through 255 or null, while opacity as a
    /// double? has no such bound.
    /// </summary>
    private byte? _transparency;
    private ShapeKind5 _text;

    /// <summary>
    /// Each setting uses one overloaded name: calling it with no argument reads the field and
    /// calling it with a value writes it.
    /// </summary>
    internal GalnoRas.Annotation.Models.Rectangle Bounds() { return this._bounds; }
    internal void Bounds(GalnoRas.Annotation.Models.Rectangle value) { this._bounds = value; }
    internal ArrowMode Fill() { return this._fill; }
    internal void Fill(ArrowMode value) { this._fill = value; }
    internal double? Opacity() { return this._opacity; }
    internal void Opacity(double? value) { this._opacity = value; }
    internal int? StrokeWidth() { return this._strokeWidth; }
    internal void StrokeWidth(int? value) { this._strokeWidth = value; }
    internal int? Priority() { return this._priority; }
    internal void Priority(int? value) { this._priority = value; }
    internal GalnoRas.Annotation.Models.PenStyle? LineStyle() { return this._lineStyle; }
    internal void LineStyle(GalnoRas.Annotation.Models.PenStyle? value) { this._lineStyle = value; }
    internal byte? Transparency() { return this._transparency; }
    internal void Transparency(byte? value) { this._transparency = value; }
    internal ShapeKind5 Text() { return this._text; }
    internal void Text(ShapeKind5 value) { this._text = value; }
    internal int? ColorIndex() { return this._colorIndex; }
    internal void ColorIndex(int? value) { this._colorIndex = value; }
}
