/*
 * Declares the contracts for shape geometry and formatting: coordinates and sizes, section bounds,
 * text measurement, stroke, shading and fill settings, float tensor math and chart shape
 * formatting. Most settings come as Get/Set method pairs, while theme colors and image bytes are
 * exposed as properties. IShapeStroke extends IStrokeOptions, so every shape stroke also carries
 * the plain stroke settings. Precision is mixed across the geometry: coordinates and sizes are
 * double, while System.Drawing points, sizes and rectangles are float.
 */
using System.Collections.Generic;
using System.Drawing;

internal interface IShapeCoordinates
{
    /// <summary>
    /// Location is set from a PointKind plus x and y but read back as a single Drawable. Width has
    /// both a getter and a setter, height can only be read, and X is the only coordinate with its
    /// own setter.
    /// </summary>
    void SetLocation(PointKind kind, double x, double y);
    Drawable GetLocation();
    double GetWidth();
    void SetX(double x);
    double GetHeight();
    void SetWidth(double width);
    IMarginsSource GetBounds();
    bool IsClosed();
    void SetClosed(bool closed);
}

internal interface ISizeProvider
{
    void SetScale(double scale);
    void SetOffset(ILayoutSpacing spacing);
    Drawable GetSize();
    IShapeNode GetMargin();
}

internal interface ISectionBounds
{
    Paragraph2 GetContent();
    Paragraph2 GetHeader();
    /// <summary>
    /// Both bounds are System.Drawing.RectangleF, so they carry float precision. SetPadding takes
    /// two IAirSink values, while GetPadding returns one.
    /// </summary>
    RectangleF GetBounds();
    RectangleF GetClipBounds();
    IAirSink GetPadding();
    bool IsVisible();
    void SetVisible(bool visible);
    void SetPadding(IAirSink first, IAirSink second);
    void SetContent(Paragraph2 content);
}

internal interface ITextMeasure
{
    /// <summary>
    /// Positions travel as float PointF, while SetSize, MeasureDistance and the width and height
    /// getters use double. A value passed between them narrows to float and can lose precision.
    /// </summary>
    PointF ToPoint(Matrix2 matrix);
    double MeasureDistance(EdgeLength length, bool horizontal);
    void SetSize(double width, double height);
    PointF GetPosition();
    void SetPosition(PointF position);
    ITextMeasurer2 GetFormat();
    NodeWriter2 GetBorder();
    FillSource2 Intersect(IParagraphLayout layout, DrawingShape shape);
    double GetWidth();
    double GetHeight();
    bool IsEmpty();
    void SetEmpty(bool empty);
}

/// <summary>
/// Every numeric setting here is float, unlike the double values of IShapeStrokeFormat below.
/// ResetStyle and ClearStyle are two separate operations.
/// </summary>
internal interface IStrokeOptions
{
    OpCode3 GetFill();
    float GetOpacity();
    void SetFillAlpha(float alpha);
    float GetWeight();
    void SetOpacity(float opacity);
    float GetMiterLimit();
    float GetDashOffset();
    bool IsEnabled();
    void SetVisible(bool visible);
    bool IsDashed();
    void SetDashed(bool dashed);
    void ResetStyle();
    void ClearStyle();
}

internal interface IShapeStroke : IStrokeOptions
{
    FormatKey2 GetGeometry();
    bool IsLocked();
    void SetLocked(bool locked);
    /// <summary>
    /// GetPoints is typed as a concrete List&lt;CommandBase&gt;, so the caller receives a mutable
    /// list type.
    /// </summary>
    List<CommandBase> GetPoints();
    NodeRecord GetPath();
}

internal interface IFontLocator
{
    DrawingDefaults LocateFont(string fontName);
}

internal interface IShadingOptions
{
    float GetOpacity();
    void SetOpacity(float opacity);
    float GetBlur();
    void SetBlur(float blur);
    bool IsShadowVisible();
    void SetVisible(bool visible);
    object ResolveColor(ITextBoxFormat format);
    /// <summary>
    /// Render takes a target, a SizeF, a float scale, a Shading value and a clip flag, and returns
    /// a ShapeGroup. Color is read either through ResolveColor and HasColor against an
    /// ITextBoxFormat, or directly as a RenderingState.
    /// </summary>
    ShapeGroup Render(object target, SizeF size, float scale, ZenbeMex.Shading shading, bool clip);
    bool HasColor(ITextBoxFormat format);
    RenderingState GetColor();
    void SetColor(RenderingState color);
    bool IsEmpty();
}

internal interface ICellBorderSource
{
    PinnedBuffer GetBorder(int index);
    void ClearBorders();
}

internal interface IVectorMath
{
    /// <summary>
    /// Every method takes and returns Tensor&lt;float&gt;. Sum and Average also return a tensor
    /// rather than a scalar, and Rotate and Shift take an int step or offset.
    /// </summary>
    Tensor<float> Scale(Tensor<float> tensor, float factor);
    Tensor<float> Normalize(Tensor<float> tensor);
    Tensor<float> Rotate(Tensor<float> tensor, int steps);
    Tensor<float> Negate(Tensor<float> tensor);
    Tensor<float> Abs(Tensor<float> tensor);
    Tensor<float> Sqrt(Tensor<float> tensor);
    Tensor<float> Square(Tensor<float> tensor);
    Tensor<float> Shift(Tensor<float> tensor, int offset);
    Tensor<float> Invert(Tensor<float> tensor);
    Tensor<float> Sum(Tensor<float> tensor);
    Tensor<float> Average(Tensor<float> tensor);
}

/// <summary>
/// The struct constraint limits T to non-nullable value types, which rules out reference types and
/// Nullable&lt;T&gt;.
/// </summary>
internal interface IVectorCalculator<T> : IDifferentiable<T> where T : struct
{
    Tensor<T> Calculate(IDimensionSource dimensions);
}

internal interface IParagraphLayout
{
    ColorValue2 Transform(ColorValue2 color);
    IParagraphLayout Clone();
    [ZenbeMex.XAttr.DisplayName]
    BlendMode GetLayout();
    void ApplyStyle(string styleName, IDocumentContext2 context);
}

internal interface IChartShapeFormat
{
    void ClearFill();
    bool IsFilled();
    FillStyle3 GetFillType();
    void SetFillType(FillStyle3 fillType);
    LineFormat GetFillSource();
    void SetFillSourceValue(LineFormat source);
    ZenbeMex.Drawing.Charts.ChartShapeType GetChartType();
    void SetChartType(ZenbeMex.Drawing.Charts.ChartShapeType chartType);
    IThemeResolver GetLinkedFormat();
    bool IsShaped();
}

internal interface IShapeFill
{
    void ResetFill();
    void SetPresetTexture(ZenbeMex.Drawing.PresetTexture texture);
    void SetPattern(ZenbeMex.Drawing.PatternType pattern);
    ZenbeMex.Drawing.PresetTexture GetPresetTexture();
    ZenbeMex.Drawing.PatternType GetPattern();
    /// <summary>
    /// SetGradientWithAngle takes the same style and variant as SetGradient, plus a double angle.
    /// </summary>
    void SetGradient(ZenbeMex.Drawing.GradientStyle style, ZenbeMex.Drawing.GradientVariant variant);
    void SetGradientWithAngle(ZenbeMex.Drawing.GradientStyle style, ZenbeMex.Drawing.GradientVariant variant, double angle);
    /// <summary>
    /// Image bytes are written through SetImageBytes and read back through the get-only ImageData
    /// property.
    /// </summary>
    void SetImageBytes(byte[] imageBytes);
    void SetImage(IBrushStyle image);
    double GetValueFor(ColorConverter4 converter);
    void SetValueFor(ColorConverter4 converter, double value);
    /// <summary>
    /// RGB colors use Get/Set methods on System.Drawing.Color, while the theme colors below are
    /// read-write properties. The start color has only a getter, and the end color has both a
    /// getter and a setter.
    /// </summary>
    Color GetForeColor();
    void SetForeColor(Color color);
    bool IsTiled();
    void SetTiled(bool tiled);
    double GetRotation();
    void SetRotation(double rotation);
    byte[] ImageData
    {
        get;
    }
    Color GetBackColor();
    void SetBackColor(Color color);
    Color GetStartColor();
    Color GetEndColor();
    void SetEndColor(Color color);
    ZenbeMex.Themes.ThemeColor ForeThemeColor
    {
        get;
        set;
    }
    ZenbeMex.Themes.ThemeColor BackThemeColor
    {
        get;
        set;
    }
    double GetTransparency();
    void SetTransparency(double transparency);
    double GetBrightness();
    void SetBrightness(double brightness);
    bool IsRotatedWithShape();
    void SetRotatedWithShape(bool rotate);
    double GetScaleX();
    void SetScaleX(double scale);
    bool IsScaled();
    void SetScaled(bool scaled);
    ChoiceSetFourteen GetTransform();
    ZenbeMex.Drawing.TextureAlignment GetTextureAlignment();
    void SetTextureAlignment(ZenbeMex.Drawing.TextureAlignment alignment);
    bool IsWrapped();
    double GetOffsetX();
    void SetOffsetX(double offset);
    double GetOffsetY();
    void SetOffsetY(double offset);
    double GetScaleY();
    void SetScaleY(double scale);
    ZenbeMex.Drawing.GradientVariant GetGradientVariant();
    ZenbeMex.Drawing.GradientStyle GetGradientStyle();
    ZenbeMex.Drawing.GradientStopCollection GetGradientStops();
    IThemeResolver GetGlowFormat();
}

internal interface IShapeStrokeFormat
{
    ColorValue2 GetStroke();
    void SetStroke(ColorValue2 color);
    ColorValue2 GetFill();
    ColorValue2 GetHighlight();
    void SetFill(ColorValue2 color);
    ZenbeMex.Themes.ThemeColor ForeThemeColor
    {
        get;
        set;
    }
    ZenbeMex.Themes.ThemeColor BackThemeColor
    {
        get;
        set;
    }
    double GetOpacity();
    void SetWidth(double width);
    double GetDashLength();
    void SetFillOpacity(double opacity);
    bool IsVisible();
    void SetVisible(bool visible);
    double GetMiterLimit();
    void SetMiterLimit(double limit);
    double GetInset();
    void SetInset(double inset);
    ZenbeMex.Drawing.DashStyle GetDashStyle();
    void SetDashStyle(ZenbeMex.Drawing.DashStyle style);
    ZenbeMex.Drawing.JoinStyle GetJoinStyle();
    void SetJoinStyle(ZenbeMex.Drawing.JoinStyle style);
    ZenbeMex.Drawing.EndCap GetEndCap();
    void SetEndCap(ZenbeMex.Drawing.EndCap cap);
    ZenbeMex.Drawing.ShapeLineStyle GetLineStyle();
    void SetLineStyle(ZenbeMex.Drawing.ShapeLineStyle style);
    /// <summary>
    /// Arrow settings come in start and end pairs, and each pair covers type, width and length.
    /// </summary>
    ZenbeMex.Drawing.ArrowType GetStartArrow();
    void SetStartArrow(ZenbeMex.Drawing.ArrowType arrow);
    ZenbeMex.Drawing.ArrowType GetEndArrow();
    void SetEndArrow(ZenbeMex.Drawing.ArrowType arrow);
    ZenbeMex.Drawing.ArrowWidth GetStartArrowWidth();
    void SetStartArrowWidth(ZenbeMex.Drawing.ArrowWidth width);
    ZenbeMex.Drawing.ArrowLength GetStartArrowLength();
    void SetStartArrowLength(ZenbeMex.Drawing.ArrowLength length);
    ZenbeMex.Drawing.ArrowWidth GetEndArrowWidth();
    void SetEndArrowWidth(ZenbeMex.Drawing.ArrowWidth width);
    ZenbeMex.Drawing.ArrowLength GetEndArrowLength();
    void SetEndArrowLength(ZenbeMex.Drawing.ArrowLength length);
    /// <summary>
    /// The image bytes are get-only here, while the image itself is read and written as an
    /// OpaqueTier.
    /// </summary>
    byte[] ImageBytes
    {
        get;
    }
    OpaqueTier GetImage();
    void SetImage(OpaqueTier image);
    IThemeResolver GetLinkedFormat();
    FillStyle3 GetFillType();
    void SetFillType(FillStyle3 fillType);
}

internal interface IShapeAnchor
{
    ChartFontSettings GetAnchor();
    void SetAnchor(ChartFontSettings anchor);
    bool IsAnchorLocked();
}
