/*
 * Fill contract: clearing, preset textures, patterns, gradients by style and variant with optional
 * degree, images from bytes or a FillImage, per-source color values, fore and back colors with
 * theme colors, tint-and-shade and opacity, visibility, rotation with the object, tone kind,
 * texture alignment, and gradient angle, focus, scale, stops and color context.
 */
using System.Drawing;
using ZenbeMex.Drawing;
using ZenbeMex.Themes;

internal interface StrokeSource
{
    void ClearFill();

    void SetPresetTexture(PresetTexture texture);

    void SetPattern(PatternType pattern);

    PresetTexture GetPresetTexture();

    PatternType GetPattern();

    void SetGradient(GradientStyle style, GradientVariant variant);

    void SetGradient(GradientStyle style, GradientVariant variant, double degree);

    void SetImage(byte[] imageBytes);

    void SetImageSource(FillImage image);

    double GetColorValue(ColorSource source);

    void SetColorValue(ColorSource source, double value);

    /// <summary>
    /// Uses System.Drawing.Color, unlike the ColorValue type that IStrokeFormat works with.
    /// </summary>
    Color GetColor();

    void SetColor(Color color);

    bool IsVisible();

    void SetVisible(bool visible);

    double GetOpacity();

    void SetOpacity(double opacity);

    byte[] ImageBytes { get; }

    Color GetForeColor();

    void SetForeColor(Color color);

    /// <summary>
    /// Read-only here, like GetBaseColor in IStrokeFormat; there is no base fore color setter.
    /// </summary>
    Color GetBaseForeColor();

    Color GetBackColor();

    void SetBackColor(Color color);

    ThemeColor ForeThemeColor { get; set; }

    ThemeColor BackThemeColor { get; set; }

    double GetForeTintAndShade();

    void SetForeTintAndShade(double value);

    double GetBackTintAndShade();

    void SetBackTintAndShade(double value);

    bool GetRotateWithObject();

    void SetRotateWithObject(bool rotate);

    double GetBackOpacity();

    void SetBackOpacity(double opacity);

    bool IsBackVisible();

    void SetBackVisible(bool visible);

    ToneKind GetToneKind();

    TextureAlignment GetTextureAlignment();

    void SetTextureAlignment(TextureAlignment alignment);

    bool HasGradient();

    double GetGradientAngle();

    void SetGradientAngle(double angle);

    double GetGradientFocus();

    void SetGradientFocus(double focus);

    double GetGradientScale();

    void SetGradientScale(double scale);

    GradientVariant GetGradientVariant();

    GradientStyle GetGradientStyle();

    GradientStopCollection GetGradientStops();

    ColorContext GetColorContext();
}
