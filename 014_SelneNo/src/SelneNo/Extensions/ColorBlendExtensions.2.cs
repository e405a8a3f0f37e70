using System;
using System.Drawing.Drawing2D;
namespace SelneNo.Extensions
{
    /// <summary>
    /// Extension methods for <see cref="ColorBlend"/>.
    /// </summary>
    public static class ColorBlendExtensions
    {
        /// <summary>
        /// Converts an <see cref="ColorBlend"/> to a <see cref="System.Drawing.Drawing2D.ColorBlend"/>.
        /// </summary>
        /// <param name="colorBlend">The colors and relative positions in a multicolor gradient.</param>
        /// <returns>The GDI+ color blend.</returns>
        public static System.Drawing.Drawing2D.ColorBlend ToGdiColorBlend(ColorBlend colorBlend)
        {
            // Throws if colorBlend is null; a null Colors array gives null Colors here.
            var colors = new System.Drawing.Drawing2D.ColorBlend()
            {
                Colors = ColorExtensions.ToGdiColors(colorBlend.Colors),
            };
            // Positions are copied so later edits to the source blend do not reach the GDI+ blend.
            float[] positions = new float[colorBlend.Positions.Length];
            Array.Copy(colorBlend.Positions, positions, colorBlend.Positions.Length);
            colors.Positions = positions;

            return colors;
        }
    }
}
