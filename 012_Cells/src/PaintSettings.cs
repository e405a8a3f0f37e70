/*
 * Holds mutable paint values (two colors, a gradient style and an integer width), set together by
 * the constructor and then read or replaced one at a time through paired get and set methods.
 */
using System.Drawing;

internal sealed class PaintSettings
{
    private Color foreColor;
    private Color backColor;
    private GradientStyle pattern;
    private int width;

    /// <summary>
    /// Stores each argument exactly as given, without checks, so a zero or negative width is kept.
    /// </summary>
    public PaintSettings(Color foreColor, Color backColor, GradientStyle pattern, int width)
    {
        this.foreColor = foreColor;
        this.backColor = backColor;
        this.pattern = pattern;
        this.width = width;
    }
    public Color GetForeColor() { return this.foreColor; }
    public void SetForeColor(Color value) { foreColor = value; }
    public Color GetBackColor() { return this.backColor; }
    public void SetBackColor(Color value) { backColor = value; }
    public GradientStyle GetPattern() { return this.pattern; }
    public void SetPattern(GradientStyle value) { pattern = value; }
    public int GetWidth() { return this.width; }
    public void SetWidth(int value) { width = value; }
}
