/*
 * Treats the struct's byte as a three-bit flag set. Plus joins flags, minus removes them, and
 * slash keeps only the shared flags. The explicit casts move between the type and its raw byte.
 */
namespace GalnoRas.Editor.HtmlCss.Css.Properties
{
    using System;

    partial struct TextDecorationLineType
    {
        public static TextDecorationLineType operator +(
            TextDecorationLineType first,
            TextDecorationLineType second) => new TextDecorationLineType((byte)(first._value | second._value));

        /// <summary>
        /// For example, 5 (underline and line-through) minus 1 gives 4 (underline only). Removing a
        /// flag that is absent leaves the value unchanged.
        /// </summary>
        public static TextDecorationLineType operator -(
            TextDecorationLineType first,
            TextDecorationLineType second) => new TextDecorationLineType((byte)(first._value & ~second._value));

        public static TextDecorationLineType operator /(
            TextDecorationLineType first,
            TextDecorationLineType second) => new TextDecorationLineType((byte)(first._value & second._value));

        public static explicit operator TextDecorationLineType(byte octet)
        {
            // The mask 0xF8 covers bits 3 to 7, so only bytes 0 through 7 pass. For example, 9
            // sets bit 3 and throws.
            if ((octet & 0xF8) != 0)
            {
                throw new ArgumentOutOfRangeException(
                    "octet",
                    octet,
                    string.Format(
                        "Cannot cast an octet '{0}' ('{1}' in decimal format, '0x{2}' in hex format) to the proper {3} " +
                        "- its first 5 leading bits are not zeros",
                        Convert.ToString(octet, 2).PadLeft(8, '0'),
                        Convert.ToString(octet, 10),
                        Convert.ToString(octet, 16),
                        "TextDecorationLineType"));
            }

            return new TextDecorationLineType(octet);
        }

        /// <summary>
        /// Returns the stored bits unchanged.
        /// </summary>
        public static explicit operator byte(TextDecorationLineType input) => input._value;
    }
}
