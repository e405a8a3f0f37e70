/*
 * Static helpers for symbol fonts. They offer a substring test that marks a font name as symbolic
 * and a fixed table of exact name replacements. They also shift characters between the Private Use
 * Area range 0xF020 to 0xF0FF and the codes 0x20 to 0xFF by 0xF000.
 */
using System.Text;
using Aspose.GlobalCS;
using Aspose.GlobalCS.Text;

namespace Aspose.Drawing
{
    internal static class SymbolFontEncoding
    {
        public static bool IsSymbolFont(string fontName)
        {
            // True when the name contains any of four looked-up texts, and the last test, though
            // written negated, means the same as the others. A null name throws.
            return 0 <= fontName.IndexOf(ResourceStrings.GetString(-1405718617)) || 0 <= fontName.IndexOf(ResourceStrings.GetString(-1405718616)) || 0 <= fontName.IndexOf(ResourceStrings.GetString(-1405718597)) || !(0 > fontName.IndexOf(ResourceStrings.GetString(-1405718581)));
        }

        public static string NormalizeFontName(string fontName)
        {
            // Matches are exact and case-sensitive. Two different names map to the same
            // replacement, and unmatched names come back unchanged.
            if (fontName == ResourceStrings.GetString(-1405718566))
            {
                return ResourceStrings.GetString(-1405742568);
            }
            if (fontName == ResourceStrings.GetString(-1405718559))
            {
                return ResourceStrings.GetString(-1405742493);
            }
            if (fontName == ResourceStrings.GetString(-1405718541))
            {
                return ResourceStrings.GetString(-1405742493);
            }
            if (fontName == ResourceStrings.GetString(-1405718782))
            {
                return ResourceStrings.GetString(-1405738014);
            }
            if (fontName == ResourceStrings.GetString(-1405718754))
            {
                return ResourceStrings.GetString(-1405718752);
            }
            return fontName;
        }

        /// <summary>
        /// Only codes that IsPrivateUseSymbol accepts are shifted down. For example, 0xF041 becomes
        /// 0x41, while 0xF010 and a plain 0x41 come back as they are.
        /// </summary>
        public static char DecodeSymbolChar(int code)
        {
            if (!IsPrivateUseSymbol((ushort)code))
            {
                return (char)code;
            }
            return (char)(code - 61440);
        }

        public static string DecodeSymbolString(string text)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                builder.Append(DecodeSymbolChar(text[i]));
            }
            return builder.ToString();
        }

        public static bool IsPrivateUseSymbol(int code)
        {
            // 61472 to 61695 inclusive is 0xF020 to 0xF0FF.
            return code >= 61472 && !(code > 61695);
        }

        /// <summary>
        /// There is no range check here. 0x41 gives 0xF041, which DecodeSymbolChar maps back, but
        /// codes below 0x20 encode to values that DecodeSymbolChar leaves shifted.
        /// </summary>
        public static char EncodeSymbolChar(int code)
        {
            return (char)(code + 61440);
        }
    }
}
