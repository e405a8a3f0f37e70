using Aspose.Diagram;

using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Contents.Diagram
{
    /// <summary>
    /// Represents a font information of a header or footer.
    /// </summary>
    [ComVisible(false)]
    public class DiagramHeaderFooterFont
    {
        #region Private Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly HeaderFooterFont mAptHeaderFooterFont;

        #endregion

        #region Constructors

        internal DiagramHeaderFooterFont(HeaderFooterFont headerFooterFont)
        {
            this.mAptHeaderFooterFont = headerFooterFont;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Specifies the name of the preferred font family for the font to use when displaying the text of the header/footer.
        /// </summary>
        /// <value>
        /// The name of the font.
        ///</value>
        public string FamilyName
        {
            get { return this.mAptHeaderFooterFont.FaceName; }
            set { this.mAptHeaderFooterFont.FaceName = value; }
        }

        /// <summary>
        /// Gets or sets the size of the font.
        /// </summary>
        /// <value>
        /// The size of the font.
        ///</value>
        public int Size
        {
            get { return this.mAptHeaderFooterFont.Height >= 0 ? this.mAptHeaderFooterFont.Height : -MathHelpers2.RoundToInt(this.mAptHeaderFooterFont.Height * 72 / 96f); }
            set { this.mAptHeaderFooterFont.Height = -MathHelpers2.RoundToInt(value * 96f / 72f); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this font is italic formatted.
        /// </summary>
        /// <value>
        ///   <c>true</c> if italic; otherwise, <c>false</c>.
        ///</value>
        public bool Italic
        {
            get { return this.mAptHeaderFooterFont.Italic == BOOL.True; }
            set { this.mAptHeaderFooterFont.Italic = value ? BOOL.True : BOOL.False; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this font is underlined.
        /// </summary>
        /// <value>
        ///   <c>true</c> if underlined; otherwise, <c>false</c>.
        ///</value>
        public bool Underline
        {
            get { return this.mAptHeaderFooterFont.Underline == BOOL.True; }
            set { this.mAptHeaderFooterFont.Underline = value ? BOOL.True : BOOL.False; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this font is striked out.
        /// </summary>
        /// <value>
        ///   <c>true</c> if striked out; otherwise, <c>false</c>.
        ///</value>
        public bool Strikeout
        {
            get { return this.mAptHeaderFooterFont.StrikeOut == BOOL.True; }
            set { this.mAptHeaderFooterFont.StrikeOut = value ? BOOL.True : BOOL.False; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this font is bold formatted.
        /// </summary>
        /// <value>
        ///   <c>true</c> if bold; otherwise, <c>false</c>.
        ///</value>
        public bool Bold
        {
            get { return this.mAptHeaderFooterFont.Weight > 400; }
            set { this.mAptHeaderFooterFont.Weight = value ? 700 : 400; }
        }
        #endregion  
    }
}
