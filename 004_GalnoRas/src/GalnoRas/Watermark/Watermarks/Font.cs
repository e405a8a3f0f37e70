using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Watermarks
{
    /// <summary>
    /// Defines the font used to draw text.
    /// </summary>
    [ComVisible(false)]
    public sealed class Font
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Font" /> class.
        /// </summary>
        /// <param name="fontFamilyName">Font name.</param>
        /// <param name="size">The size of the font in Graphics unit.</param>
        /// <exception cref="System.ArgumentException">If <paramref name="fontFamilyName" /> is null or empty.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="size" /> is equal or less than 0.</exception>
        public Font(string fontFamilyName, float size)
        {
            // The name is checked before the size, so a call with both a bad name and a bad size
            // reports the name. An exception here stops construction, so no partly filled instance
            // escapes.
            ArgumentGuard2.RequireNotNullOrEmpty("fontFamilyName", fontFamilyName);
            FamilyName = fontFamilyName;
            // The size must be strictly greater than zero, so 0 is rejected along with negative
            // values.
            ArgumentGuard2.RequireGreaterThan("size", size, 0.0);
            Size = size;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Font" /> class.
        /// </summary>
        /// <param name="fontFamilyName">Font name.</param>
        /// <param name="size">The size of the font in Graphics unit.</param>
        /// <param name="style">Style information of the font.</param>
        /// <exception cref="System.ArgumentException">If <paramref name="fontFamilyName" /> is null or empty.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="size" /> is equal or less than 0.</exception>
        public Font(string fontFamilyName, float size, FontStyle style)
            : this(fontFamilyName, size)
        {
            // The chained constructor has already validated and stored the name and size.
            // Instances built without a style keep the zero value of FontStyle. Bold, Italic,
            // Strikeout and Underline test single bits, so a combined style such as Bold | Italic
            // reports true for both.
            Style = style;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Font" /> class.
        /// </summary>
        /// <param name="fontFamilyName">Font name.</param>
        /// <param name="folderPath">The font file folder path.</param>
        /// <param name="size">The size of the font in Graphics unit.</param>
        /// <exception cref="System.ArgumentException">If <paramref name="fontFamilyName" /> is null or empty.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="size" /> is equal or less than 0.</exception>
        public Font(string fontFamilyName, string folderPath, float size)
            : this(fontFamilyName, size)
        {
            // The folder path is checked only after the chained constructor has validated the name
            // and size. An empty path is rejected here. Constructors that take no folder path
            // leave FolderPath null.
            ArgumentGuard2.RequireNotNullOrEmpty("folderPath", folderPath);
            FolderPath = folderPath;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Font" /> class.
        /// </summary>
        /// <param name="fontFamilyName">Font name.</param>
        /// <param name="folderPath">The font file folder path.</param>
        /// <param name="size">The size of the font in Graphics unit.</param>
        /// <param name="style">Style information of the font.</param>
        /// <exception cref="System.ArgumentException">If <paramref name="fontFamilyName" /> is null or empty.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="size" /> is equal or less than 0.</exception>
        public Font(string fontFamilyName, string folderPath, float size, FontStyle style)
            : this(fontFamilyName, size, style)
        {
            // The check matches the three-argument constructor, but this one chains through the
            // style constructor so that Style is also set.
            ArgumentGuard2.RequireNotNullOrEmpty("folderPath", folderPath);
            FolderPath = folderPath;
        }

        /// <summary>
        /// Gets the name of the font family.
        /// </summary>
        /// <value>
        /// The name of the font family.
        /// </value>
        public string FamilyName { get; private set; }

        /// <summary>
        /// Gets the folder path of the font file.
        /// </summary>
        /// <value>
        /// The name of the font file.
        /// </value>
        public string FolderPath { get; private set; }

        /// <summary>
        /// Gets the unit of measure for this <see cref="T:GalnoRas.Watermark.Watermarks.Font" />.
        /// </summary>
        /// <value>
        /// The unit of measure for this <see cref="T:GalnoRas.Watermark.Watermarks.Font" />.
        /// </value>
        public float Size { get; private set; }

        /// <summary>
        /// Gets the style information for this <see cref="T:GalnoRas.Watermark.Watermarks.Font" />.
        /// </summary>
        /// <value>
        /// The style information for this <see cref="T:GalnoRas.Watermark.Watermarks.Font" />.
        /// </value>
        public FontStyle Style { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="T:GalnoRas.Watermark.Watermarks.Font" /> is bold.
        /// </summary>
        /// <value>
        ///   <c>true</c> if is bold; otherwise, <c>false</c>.
        /// </value>
        public bool Bold => (Style & FontStyle.Bold) != 0;

        /// <summary>
        /// Gets a value indicating whether this <see cref="T:GalnoRas.Watermark.Watermarks.Font" /> is italic.
        /// </summary>
        /// <value>
        ///   <c>true</c> if is italic; otherwise, <c>false</c>.
        /// </value>
        public bool Italic => (Style & FontStyle.Italic) != 0;

        /// <summary>
        /// Gets a value indicating whether this <see cref="T:GalnoRas.Watermark.Watermarks.Font" /> is strikeout.
        /// </summary>
        /// <value>
        ///   <c>true</c> if is strikeout; otherwise, <c>false</c>.
        /// </value>
        public bool Strikeout => (Style & FontStyle.Strikeout) != 0;

        /// <summary>
        /// Gets a value indicating whether this <see cref="T:GalnoRas.Watermark.Watermarks.Font" /> is underline.
        /// </summary>
        /// <value>
        ///   <c>true</c> if is underline; otherwise, <c>false</c>.
        /// </value>
        public bool Underline => (Style & FontStyle.Underline) != 0;
    }
}
