/*
 * Holds the font settings for signature text as plain values. A new instance starts with the
 * SansSerif family at size 14 and every style flag false. A System.Drawing.Font converts
 * implicitly, copying its family name, size and four style flags. GetFontStyles turns the flags
 * into a FontStyles value.
 */
using DraneZo.Text;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Describes properties used for signature font format description.
    /// </summary>
    public class SignatureFont
    {
        #region Private Fields
        private string _fontFamily;
        private float _fontSize;
        private bool _bold;
        private bool _italic;
        private bool _underline;
        private bool _strikeout;

        /// <summary>
        /// The constructor applies only the family and size defaults; the bold, italic and
        /// underline defaults equal the false the bool fields already start with.
        /// </summary>
        internal static readonly string DefaultFontFamily = "SansSerif";
        internal static readonly float DefaultFontSize = 14;
        internal static readonly bool DefaultBold = false;
        internal static readonly bool DefaultItalic = false;
        internal static readonly bool DefaultUnderline = false;
        #endregion

        #region Contructors

        public SignatureFont()
        {
            FontFamily = DefaultFontFamily;
            FontSize = DefaultFontSize;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Get or sets font family
        /// </summary>
        public string FontFamily
        {
            get { return _fontFamily; }
            set { _fontFamily = value; }
        }

        /// <summary>
        /// Get or sets font size
        /// </summary>
        public float FontSize
        {
            get { return _fontSize; }
            set { _fontSize = value; }
        }

        /// <summary>
        /// Bold
        /// </summary>
        public bool Bold
        {
            get { return _bold; }
            set { _bold = value; }
        }

        /// <summary>
        /// Italic
        /// </summary>
        public bool Italic
        {
            get { return _italic; }
            set { _italic = value; }
        }

        /// <summary>
        /// Underline
        /// </summary>
        public bool Underline
        {
            get { return _underline; }
            set { _underline = value; }
        }

        /// <summary>
        /// Strikeout
        /// </summary>
        public bool Strikeout
        {
            get { return _strikeout; }
            set { _strikeout = value; }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Size is taken in the source font's own unit without conversion. A null font throws
        /// NullReferenceException.
        /// </summary>
        public static implicit operator SignatureFont(System.Drawing.Font font)
        {
            return new SignatureFont()
            {
                FontFamily = font.FontFamily.Name,
                FontSize = font.Size,
                Bold = font.Bold,
                Italic = font.Italic,
                Underline = font.Underline,
                Strikeout = font.Strikeout
            };
        }

        /// <summary>
        /// Starts from the zero value and ORs in a flag only for Bold and for Italic; Underline and
        /// Strikeout never affect the result. With Bold and Italic both true the result is Bold |
        /// Italic, and with both false it stays the zero value.
        /// </summary>
        internal FontStyles GetFontStyles()
        {
            FontStyles fStyle = (FontStyles)0;
            if (this.Bold)
                fStyle = fStyle | FontStyles.Bold;
            if (this.Italic)
                fStyle = fStyle | FontStyles.Italic;

            return fStyle;
        }
        #endregion
    }
}
