/*
 * Holds a start and an end line cap, both Round until set; the getters and setters read and write
 * the two fields without checks.
 */
using System.Drawing.Drawing2D;

[Tag]
internal sealed class LineCapSettings
{
    private LineCap startCap;
    private LineCap endCap;

    public LineCapSettings()
    {
        startCap = LineCap.Round;
        endCap = LineCap.Round;
    }

    public LineCap GetStartCap()
    {
        return startCap;
    }

    public void SetStartCap(LineCap value)
    {
        startCap = value;
    }

    public LineCap GetEndCap()
    {
        return endCap;
    }

    public void SetEndCap(LineCap value)
    {
        endCap = value;
    }
}
