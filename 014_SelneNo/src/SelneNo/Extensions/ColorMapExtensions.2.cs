namespace SelneNo.Extensions
{
    /// <summary>
    /// Extensions for <see cref="Imaging.ColorMap"/>.
    /// </summary>
    public static class ColorMapExtensions
    {
        /// <summary>
        /// Converts an <see cref="SelneNo.ColorMap"/> to a <see cref="System.Drawing.Imaging.ColorMap"/>.
        /// </summary>
        /// <param name="colorMap"><see cref="SelneNo.ColorMap"/> value.</param>
        /// <returns>GDI+ ColorMap value.</returns>
        public static System.Drawing.Imaging.ColorMap ToGdiColorMap(SelneNo.ColorMap colorMap)
        {
            System.Drawing.Imaging.ColorMap result = null;
            if (colorMap != null)
            {
                // Colours are rebuilt from raw ARGB, so known or named identity is not carried
                // over.
                result = new System.Drawing.Imaging.ColorMap
                {
                    OldColor = System.Drawing.Color.FromArgb(colorMap.OldColor.ToArgb()),
                    NewColor = System.Drawing.Color.FromArgb(colorMap.NewColor.ToArgb())
                };
            }

            return result;
        }

        /// <summary>
        /// Converts an array of <see cref="SelneNo.ColorMap"/> to an array of
        /// <see cref="System.Drawing.Imaging.ColorMap"/>.
        /// </summary>
        /// <param name="colorMaps">Array of Aspose's <see cref="SelneNo.ColorMap"/>.</param>
        /// <returns>Array of <see cref="System.Drawing.Imaging.ColorMap"/> values.</returns>
        public static System.Drawing.Imaging.ColorMap[] ToGdiColorMaps(SelneNo.ColorMap[] colorMaps)
        {
            // Null input gives null; an empty array gives an empty array.
            System.Drawing.Imaging.ColorMap[] result = null;
            if (colorMaps != null)
            {
                result = new System.Drawing.Imaging.ColorMap[colorMaps.Length];

                for (int index = 0; index < result.Length; ++index)
                {
                    // A null element throws here, unlike ToGdiColorMap, which returns null for a
                    // null map.
                    var matrix = colorMaps[index];
                    // Each entry is built inline from ARGB values, matching ToGdiColorMap.
                    result[index] = new System.Drawing.Imaging.ColorMap
                        {
                            OldColor = System.Drawing.Color.FromArgb(matrix.OldColor.ToArgb()),
                            NewColor = System.Drawing.Color.FromArgb(matrix.NewColor.ToArgb())
                        };
                }
            }

            return result;
        }
    }
}
