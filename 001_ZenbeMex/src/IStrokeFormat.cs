/*
 * Stroke format contract: fore and back colors with theme colors and tint-and-shade values,
 * visibility, opacity, weight, dash and join styles, end cap, line style, arrow type, width and
 * length at both ends, image bytes, comment kind, color context and fill.
 */
using ZenbeMex.Drawing;
using ZenbeMex.Themes;

internal interface IStrokeFormat
{
    ColorValue GetColor();

    void SetColor(ColorValue color);

    /// <summary>
    /// Read-only: unlike fore and back colors, the base color has no setter here.
    /// </summary>
    ColorValue GetBaseColor();

    ColorValue GetBackColor();

    void SetBackColor(ColorValue color);

    ThemeColor ForeThemeColor { get; set; }

    ThemeColor BackThemeColor { get; set; }

    double GetForeTintAndShade();

    void SetForeTintAndShade(double value);

    double GetBackTintAndShade();

    void SetBackTintAndShade(double value);

    bool IsVisible();

    void SetVisible(bool visible);

    double GetOpacity();

    void SetOpacity(double opacity);

    double GetWeight();

    void SetWeight(double weight);

    DashStyle GetDashStyle();

    void SetDashStyle(DashStyle dashStyle);

    JoinStyle GetJoinStyle();

    void SetJoinStyle(JoinStyle joinStyle);

    EndCap GetEndCap();

    void SetEndCap(EndCap endCap);

    ShapeLineStyle GetLineStyle();

    void SetLineStyle(ShapeLineStyle lineStyle);

    ArrowType GetStartArrowType();

    void SetStartArrowType(ArrowType arrowType);

    ArrowType GetEndArrowType();

    void SetEndArrowType(ArrowType arrowType);

    ArrowWidth GetStartArrowWidth();

    void SetStartArrowWidth(ArrowWidth arrowWidth);

    ArrowLength GetStartArrowLength();

    void SetStartArrowLength(ArrowLength arrowLength);

    ArrowWidth GetEndArrowWidth();

    void SetEndArrowWidth(ArrowWidth arrowWidth);

    ArrowLength GetEndArrowLength();

    void SetEndArrowLength(ArrowLength arrowLength);

    /// <summary>
    /// Get-only property, so image bytes cannot be assigned through this contract.
    /// </summary>
    byte[] ImageBytes { get; }

    CommentKind GetCommentKind();

    void SetCommentKind(CommentKind kind);

    ColorContext GetColorContext();

    FillFormat2 GetFill();

    void SetFill(FillFormat2 fill);
}
