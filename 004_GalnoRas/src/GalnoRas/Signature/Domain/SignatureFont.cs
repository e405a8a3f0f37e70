/*
 * Holds the text appearance settings for a signature: a family name, a size and four style flags,
 * all plain read-write properties with no validation. New instances start as Times New Roman at
 * 14, whether they come from the constructor or from CreateDefault. An implicit conversion builds
 * one from a System.Drawing.Font, and ToFontStyles turns it into DraneZo font styles but carries
 * only the bold and italic flags.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using SystemColor = System.Drawing.Color;
using DraneZoColor = DraneZo.Color;
using DraneZoFontStyles = DraneZo.Text.FontStyles;

namespace GalnoRas.Signature.Domain
{
    #pragma warning disable 1591

    /// <summary>
    /// Represent settings for text appearance in document
    /// </summary>
    [ComVisible(false)]
    public class SignatureFont
    {
        #region Constants

        internal static readonly string DefaultFamilyName = "Times New Roman";
        internal static readonly float DefaultSize = 14.0f;
        /// <summary>
        /// The four default flags have no initializer, so each one is false.
        /// </summary>
        internal static readonly bool DefaultBold;
        internal static readonly bool DefaultItalic;
        internal static readonly bool DefaultUnderline;
        internal static readonly bool DefaultStrikeout;

        #endregion

        private string _familyName;
        private float _size;
        private bool _bold=false;
        private bool _italic=false;
        private bool _underline=false;
        private bool _strikeout=false;

        /// <summary>
        /// Sets only the family and size; the four flags keep their false field initializers.
        /// </summary>
        public SignatureFont()
        {
            this.FamilyName = DefaultFamilyName;
            this.Size = DefaultSize;
        }

        #region Properties

        /// <summary>
        /// Gets font family
        /// </summary>
        public String FamilyName
        {
            get => this._familyName;
            set => this._familyName = value;
        }

        /// <summary>
        /// Gets font size
        /// </summary>
        public Single Size
        {
            // Any float is accepted, including zero or a negative value.
            get => this._size;
            set => this._size = value;
        }

        /// <summary>
        /// Gets or sets bold text appearance flag
        /// </summary>
        public Boolean Bold
        {
            get => this._bold;
            set => this._bold = value;
        }

        /// <summary>
        /// Gets or sets italic text appearance flag
        /// </summary>
        public Boolean Italic
        {
            get => this._italic;
            set => this._italic = value;
        }

        /// <summary>
        /// Gets or sets underline text appearance flag
        /// </summary>
        public Boolean Underline
        {
            get => this._underline;
            set => this._underline = value;
        }

        /// <summary>
        /// Gets or sets strike out text appearance flag
        /// </summary>
        public Boolean Strikeout
        {
            get => this._strikeout;
            set => this._strikeout = value;
        }
        #endregion


        /// <summary>
        /// Lets a System.Drawing.Font be assigned where a SignatureFont is expected; a null font
        /// throws when FontFamily is read. Size is copied as a bare number, so the font's unit is
        /// not kept.
        /// </summary>
        public static implicit operator SignatureFont(System.Drawing.Font font)
        {
            var result = new SignatureFont();
            result.FamilyName = font.FontFamily.Name;
            result.Size = font.Size;
            result.Bold = font.Bold;
            result.Italic = font.Italic;
            result.Underline = font.Underline;
            result.Strikeout = font.Strikeout;
            return result;
        }

        #region methods

        /// <summary>
        /// Gives the same values as the parameterless constructor, spelled out from the Default
        /// constants.
        /// </summary>
        internal static SignatureFont CreateDefault()
        {
            return new SignatureFont
            {
                FamilyName = DefaultFamilyName,
                Size = DefaultSize,
                Bold = DefaultBold,
                Italic = DefaultItalic,
                Underline = DefaultUnderline,
                Strikeout = DefaultStrikeout
            };
        }
        /// <summary>
        /// Underline and strikeout are not mapped, so a bold, underlined font yields only Regular |
        /// Bold.
        /// </summary>
        internal DraneZoFontStyles ToFontStyles()
        {
            // Starting from Regular, each set flag is OR-ed in, so bold and italic together give
            // Regular | Bold | Italic.
            var result = DraneZoFontStyles.Regular;

            if (this.Bold)
            {
                result |= DraneZoFontStyles.Bold;
            }

            if (this.Italic)
            {
                result |= DraneZoFontStyles.Italic;
            }

            return result;
        }

        #endregion
    }

    #pragma warning restore 1591
}
