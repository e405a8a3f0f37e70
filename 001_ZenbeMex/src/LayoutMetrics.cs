/*
 * Holds page layout measurements as plain fields: four margins, a gutter width, a bounding
 * rectangle and three content parts. Each field is exposed through a getter and setter with no
 * validation. The floats start at zero and the parts at null. GetFirstAvailable chooses a content
 * part by a fixed priority.
 */
using System.Drawing;

internal sealed class LayoutMetrics
{
    private float leftMargin;
    private float rightMargin;
    private float topMargin;
    private float bottomMargin;
    private float gutterWidth;
    private RectangleF bounds;
    private ContentPart primary;
    private ContentPart secondary;
    private ContentPart tertiary;

    public LayoutMetrics()
    {
        // RectangleF.Empty equals the default rectangle, so this call only makes the starting
        // bounds explicit.
        SetBounds(RectangleF.Empty);
    }

    internal float GetLeftMargin()
    {
        return leftMargin;
    }

    internal void SetLeftMargin(float d)
    {
        leftMargin = d;
    }

    internal float GetRightMargin()
    {
        return rightMargin;
    }

    internal void SetRightMargin(float d)
    {
        rightMargin = d;
    }

    internal float GetTopMargin()
    {
        return topMargin;
    }

    internal void SetTopMargin(float d)
    {
        topMargin = d;
    }

    internal float GetBottomMargin()
    {
        return bottomMargin;
    }

    internal void SetBottomMargin(float d)
    {
        bottomMargin = d;
    }

    internal float GetGutterWidth()
    {
        return gutterWidth;
    }

    internal void SetGutterWidth(float d)
    {
        gutterWidth = d;
    }

    internal RectangleF GetBounds()
    {
        return bounds;
    }

    internal void SetBounds(RectangleF d)
    {
        bounds = d;
    }

    internal ContentPart GetPrimary()
    {
        return primary;
    }

    internal void SetPrimary(ContentPart d)
    {
        primary = d;
    }

    internal ContentPart GetSecondary()
    {
        return secondary;
    }

    internal void SetSecondary(ContentPart d)
    {
        secondary = d;
    }

    internal ContentPart GetTertiary()
    {
        return tertiary;
    }

    internal void SetTertiary(ContentPart d)
    {
        tertiary = d;
    }

    /// <summary>
    /// Priority is secondary, then primary, then tertiary; for example, with only primary and
    /// tertiary set it returns primary, and with none set it returns null.
    /// </summary>
    internal ContentPart GetFirstAvailable()
    {
        return GetSecondary() ?? GetPrimary() ?? GetTertiary();
    }
}
