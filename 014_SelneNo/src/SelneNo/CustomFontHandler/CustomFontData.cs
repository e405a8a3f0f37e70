/*
 * Holds a font's name and raw byte data, both set once by the constructor through private setters
 * and then exposed only through read-only properties.
 */
using System;

namespace SelneNo.CustomFontHandler
{
    public class CustomFontData
    {
        private String family;
        private byte[] data;

        public CustomFontData(String fontName, byte[] fontData)
        {
            setFontName(fontName);
            setFontData(fontData);
        }

        /// <summary>
        /// Returns the name of the font.
        /// </summary>
        public String FontName
        {
            get
            {
                return family;
            }
        }

        private void setFontName(String name)
        {
            family = name;
        }

        /// <summary>
        /// Returns the font data
        /// </summary>
        public byte[] FontData
        {
            get
            {
                // Returns the same array reference the constructor received, so any change made to
                // that array elsewhere is visible here.
                return data;
            }
        }

        private void setFontData(byte[] fontData)
        {
            data = fontData;
        }
    }
}
