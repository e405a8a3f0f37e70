using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Editor.HtmlCss.Css.Properties
{
    /// <summary>
    /// Represents the font style property value.
    /// The <c>font-style</c> property is used to select between faces that are labeled as <c>normal</c>, <c>italic</c>,
    /// and <c>oblique</c>.
    /// </summary>
    [ComVisible(false)]
    public struct FontStyle : ICssProperty
    {
        /// <summary>
        /// 0 is normal, 1 italic and 2 oblique; a zero-filled default FontStyle is therefore
        /// Normal.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly byte _fontStyle;

        private FontStyle(byte fontStyle)
        {
            _fontStyle = fontStyle;
        }

        /// <summary>
        /// A face that is classified as normal. This is the initial value.
        /// </summary>
        public static readonly FontStyle Normal = new FontStyle(0);

        /// <summary>
        /// A face that is classified as italic, if one is available
        /// </summary>
        public static readonly FontStyle Italic = new FontStyle(1);

        /// <summary>
        /// A face that is classified as oblique, if one is available
        /// </summary>
        public static readonly FontStyle Oblique = new FontStyle(2);

        /// <summary>
        /// Only Normal counts as initial.
        /// </summary>
        public bool IsInitial
        {
            get { return _fontStyle == 0; }
        }

        public string Value
        {
            get
            {
                switch (_fontStyle)
                {
                    case 0:
                        return "normal";
                    case 1:
                        return "italic";
                    case 2:
                        return "oblique";
                    default:
                        // Any other code throws rather than producing CSS text.
                        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred",
                                                                          _fontStyle));
                }
            }
        }

        public bool Equals(FontStyle other)
        {
            return _fontStyle == other._fontStyle;
        }

        public override bool Equals(object obj)
        {
            if (Validator.IsNull(obj)) return false;
            // Only a boxed FontStyle can compare equal.
            if (obj is FontStyle) return Equals((FontStyle)obj);
            return false;
        }

        public override int GetHashCode()
        {
            // The hash is the style code itself, matching Equals, which compares only that code.
            return _fontStyle.GetHashCode();
        }

        public static bool operator ==(FontStyle first, FontStyle second)
        {
            return first.Equals(second);
        }

        public static bool operator !=(FontStyle first, FontStyle second)
        {
            return !first.Equals(second);
        }

        /// <summary>
        /// Attempts to obtain an initialised value from its keyword representation.
        /// 
        /// If represented value is invalid then <paramref name="result"/> is set to <see cref="Normal"/>
        /// and method returns <c>false</c>
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="result"></param>
        public static bool TryParse(string keyword, out FontStyle result)
        {
            // Ordinal, case-insensitive match of the bare keyword with no trimming; null matches
            // nothing and falls through.
            if ("normal".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            {
                result = Normal;
                return true;
            }
            else if ("italic".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            {
                result = Italic;
                return true;
            }
            else if ("oblique".Equals(keyword, StringComparison.OrdinalIgnoreCase))
            {
                result = Oblique;
                return true;
            }
            // On failure the result is still the initial value, Normal.
            result = Normal;
            return false;
        }
    }
}
