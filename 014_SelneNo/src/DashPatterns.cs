/*
 * Gives the dash array for a pen: the four named dash styles map to fixed arrays of dash and gap
 * lengths, and any other style falls back to the pen's own dash pattern. A null pen throws
 * ArgumentNullException.
 */
using System;

internal static class DashPatterns
{
    private static readonly float[] dashPattern = new float[] { 3f, 2f };
    private static readonly float[] dotPattern = new float[] { 1f, 2f };
    /// <summary>
    /// Lengths alternate dash and gap, so this reads 5 on, 2 off, 1 on, 2 off. These arrays are
    /// shared static instances returned as they are, so a caller's change to one alters every later
    /// result.
    /// </summary>
    private static readonly float[] dashDotPattern = new float[] { 5f, 2f, 1f, 2f };
    private static readonly float[] dashDotDotPattern = new float[] { 5f, 2f, 1f, 2f, 1f, 2f };

    public static float[] GetDashArray(PenStyle2 pen)
    {
        if (pen == null)
        {
            throw new global::System.ArgumentNullException(StringTable.GetString(1522696314));
        }

        return pen.GetDashStyle() switch
        {
            global::System.Drawing.Drawing2D.DashStyle.Dash => dashPattern,
            global::System.Drawing.Drawing2D.DashStyle.Dot => dotPattern,
            global::System.Drawing.Drawing2D.DashStyle.DashDot => dashDotPattern,
            global::System.Drawing.Drawing2D.DashStyle.DashDotDot => dashDotDotPattern,
            _ => pen.GetDashPattern(),
        };
    }
}
