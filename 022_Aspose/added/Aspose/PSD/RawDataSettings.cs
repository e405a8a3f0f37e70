namespace Aspose.PSD
{
    /// <summary>
    /// How raw pixel data is handed out: its format, row length, palette and the conversion of indexed colors.
    /// </summary>
    public class RawDataSettings
    {
        /// <summary>
        /// Gets or sets the format of the data.
        /// </summary>
        public PixelDataFormat PixelDataFormat { get; set; }

        /// <summary>
        /// Gets or sets the palette of indexed data.
        /// </summary>
        public IColorPalette ColorPalette { get; set; }

        /// <summary>
        /// Gets or sets the length of one row of data in bytes.
        /// </summary>
        public int LineSize { get; set; }

        /// <summary>
        /// Gets or sets how colors are brought to the palette.
        /// </summary>
        public DitheringMethods DitheringMethod { get; set; }

        /// <summary>
        /// Gets or sets the converter of indexed colors.
        /// </summary>
        public IIndexedColorConverter IndexedColorConverter { get; set; }

        /// <summary>
        /// Gets or sets the custom color converter.
        /// </summary>
        public IColorConverter CustomColorConverter { get; set; }

        /// <summary>
        /// Gets or sets the palette index used where a color has no entry.
        /// </summary>
        public int FallbackIndex { get; set; }
    }
}
