/*
 * Pairs a GraphicsPath with flags for closed and filled.
 */
using System.Drawing.Drawing2D;

internal sealed class FigureInfo
{
    internal FigureInfo()
    {
    }

    internal GraphicsPath Path;
    internal bool IsClosed;
    internal bool IsFilled;
}
