namespace SelneNo.Extensions
{
    /// <summary>
    /// Extensions for <see cref="Color"/>.
    /// </summary>
    public static class ColorExtensions
    {
        /// <summary>
        /// Converts an Aspose's <see cref="Color"/> to a <see cref="System.Drawing.Color"/>.
        /// </summary>
        /// <param name="color">Color value.</param>
        /// <returns>GDI+ Color value.</returns>
        public static System.Drawing.Color ToGdiColor(Color color)
        {
            // Known colours are checked first so the GDI+ colour keeps its known-colour identity,
            // not just its ARGB value.
            if (color.IsKnownColor)
            {
                return System.Drawing.Color.FromKnownColor((System.Drawing.KnownColor)color.ToKnownColor());
            }
            if (color.IsNamedColor)
            {
                return System.Drawing.Color.FromName(color.Name);
            }
            // Empty is checked after the name checks because an empty colour is neither known nor
            // named, and must stay Empty rather than become transparent black from its ARGB.
            if (color.IsEmpty)
            {
                return System.Drawing.Color.Empty;
            }

            // Any other colour is rebuilt from its 32-bit ARGB value, dropping any name.
            return System.Drawing.Color.FromArgb(color.ToArgb());
        }

        /// <summary>
        /// Converts an array of Aspose's <see cref="Color"/> instances to an array of <see cref="System.Drawing.Color"/> instances.
        /// </summary>
        /// <param name="colors">Array of <see cref="Color"/> to convert.</param>
        /// <returns>Array of <see cref="System.Drawing.Color"/> instances for given colors.</returns>
        public static System.Drawing.Color[] ToGdiColors(Color[] colors)
        {
            // Null input gives null; an empty array gives an empty array.
            System.Drawing.Color[] result = null;
            if (colors != null)
            {
                result = new System.Drawing.Color[colors.Length];
                for (int index = 0; index < colors.Length; index++)
                {
                    result[index] = ToGdiColor(colors[index]);
                }
            }

            return result;
        }
    }
}
