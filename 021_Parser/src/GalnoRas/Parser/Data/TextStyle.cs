namespace GalnoRas.Parser.Data
{
    /// <summary>
    /// Represents text style.
    /// </summary>
    public sealed class TextStyle
    {
        /// <summary>
        /// Initializes new instance of <see cref="T:GalnoRas.Parser.Data.TextStyle" />.
        /// </summary>
        /// <param name="name">Name.</param>
        /// <param name="fontName">Font name.</param>
        /// <param name="fontSize">Font size.</param>
        /// <param name="isBold"><c>true</c> if text is bold; otherwise <c>false</c>.</param>
        /// <param name="isItalic"><c>true</c> if text is italic; otherwise <c>false</c>.</param>
        public TextStyle(string name, string fontName, double fontSize, bool isBold, bool isItalic)
        {
            // A null name or font name is stored as an empty string, so both properties are never
            // null.
            this.Name = name == null ? string.Empty : name;
            this.FontName = fontName == null ? string.Empty : fontName;
            // The font size is stored without any range check, so zero or negative values are kept
            // as given.
            this.FontSize = fontSize;
            this.IsBold = isBold;
            this.IsItalic = isItalic;
        }

        /// <summary>
        /// Gets the name of the style.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the name of the font.
        /// </summary>
        public string FontName { get; private set; }

        /// <summary>
        /// Gets the size of the font.
        /// </summary>
        public double FontSize { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this font style is bold.
        /// </summary>
        public bool IsBold { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this font style is italic.
        /// </summary>
        public bool IsItalic { get; private set; }
    }
}
