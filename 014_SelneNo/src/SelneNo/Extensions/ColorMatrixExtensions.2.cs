namespace SelneNo.Extensions
{
    /// <summary>
    /// Extensions for GDI+ <see cref="System.Drawing.Imaging.ColorMatrix"/>.
    /// </summary>
    public static class ColorMatrixExtensions
    {
        /// <summary>
        /// Converts an Aspose's <see cref="SelneNo.ColorMatrix"/> to a <see cref="System.Drawing.Imaging.ColorMatrix" />.
        /// </summary>
        /// <param name="colorMatrix">An instance Aspose's <see cref="SelneNo.ColorMatrix" />.</param>
        /// <returns>An instance of GDI+ <see cref="System.Drawing.Imaging.ColorMatrix" />.</returns>
        public static System.Drawing.Imaging.ColorMatrix ToGdiColorMatrix(SelneNo.ColorMatrix colorMatrix)
        {
            System.Drawing.Imaging.ColorMatrix result = null;
            if (colorMatrix != null)
            {
                // GDI+ expects a 5x5 jagged array; the result is null when the input is null.
                result = new System.Drawing.Imaging.ColorMatrix(colorMatrix.GetMatrix());
            }
            return result;
        }
    }
}
