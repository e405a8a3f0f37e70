/*
 * Contract for color adjustment settings (opacity, tolerance, hue, saturation, brightness and
 * threshold), plus palette lookup and per-color tests.
 */
using System.Drawing;

internal interface IColorSettings
{
    float GetOpacity();
    void SetOpacity(float opacity);
    int GetTolerance();
    void SetTolerance(int tolerance);
    float GetHue();
    void SetHue(float hue);
    float GetSaturation();
    void SetSaturation(float saturation);
    float GetBrightness();
    void SetBrightness(float brightness);
    int GetThreshold();
    void SetThreshold(int threshold);
    int GetPaletteIndex();
    int FindColorIndex(Color color);
    bool IsTransparent(Color color);
    bool IsOpaque(Color color);
    bool IsGrayscale(Color color);
    bool IsMatch(Color color);
    /// <summary>
    /// Builds a Color test from a byte buffer slice described by offset, length and stride.
    /// </summary>
    System.Func<Color, bool> CreateColorPredicate(byte[] data, int offset, int length, int stride);
}
