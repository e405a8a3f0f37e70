/*
 * Holds border stroke settings (width, colour and dash pattern) and reports whether that stroke
 * would be drawn.
 */
using System.Drawing;

internal sealed class LineStyle
{
    private int _borderWeight;
    private Color _borderForeground;
    private float[] _borderDashes;

    /// <summary>
    /// Defaults are width 0, a transparent colour and a one-element dash pattern, so a new instance
    /// has no visible stroke.
    /// </summary>
    public LineStyle()
    {
        this.SetWidth(0);
        this.SetColor(Color.Transparent);
        this.SetDashPattern(new float[]
        {
            1
        });
    }

    public int GetWidth()
    {
        return _borderWeight;
    }

    public void SetWidth(int value)
    {
        _borderWeight = value;
    }

    public Color GetColor()
    {
        return _borderForeground;
    }

    public void SetColor(Color value)
    {
        _borderForeground = value;
    }

    public float[] GetDashPattern()
    {
        return _borderDashes;
    }

    /// <summary>
    /// Stores the array reference itself, so later changes to that array show through
    /// GetDashPattern.
    /// </summary>
    public void SetDashPattern(float[] value)
    {
        _borderDashes = value;
    }

    public bool HasVisibleStroke()
    {
        return this.GetWidth() > 0 && this.GetColor() != Color.Transparent;
    }
}
