/*
 * Forwards a value change for image shapes to LineWidthTable.cunj, skipping null shapes and value
 * pairs for which MathUtil.adye holds.
 */
using ZenbeMex.Drawing;

internal sealed partial class ShapeImageRenderer
{
    internal static void RenderImageShape(ShapeBase shape, double oldValue, double newValue)
    {
        if ((shape == null) || MathUtil.adye(oldValue, newValue))
        {
            return;
        }
        if (shape.IsImage)
        {
            LineWidthTable.cunj(shape, oldValue, newValue);
        }
    }

    private sealed partial class LineWidthTable
    {
        private static readonly int[] defaultWidths = new int[] { 0x49f2, 0x49f2, 0x6f08, 0x49f2 };
        /// <summary>
        /// Four slots, matching defaultWidths, starting as zeros.
        /// </summary>
        private static readonly int[] scaledWidths = new int[4];
    }
}
