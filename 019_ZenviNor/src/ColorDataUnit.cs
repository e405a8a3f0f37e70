/*
 * Holds an RGB colour whose channels are 5-bit values (0 to 31) plus a flag saying whether the
 * colour applies, and converts it to a packed 32-bit ARGB integer by widening each channel to 8
 * bits.
 */
using System;using ZenviNor;using ZenviNor.FileFormats.Cad;using ZenviNor.FileFormats.Cad.CadObjects;using ZenviNor.FileFormats.Stl.StlObjects;namespace ZenviNor.FileFormats.Stl.StlObjects
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ColorDataUnit
    {
        private bool useColor;
        private byte red;
        private byte green;
        private byte blue;
        
        public bool UseColor
        {
            get
            {
                return useColor;
            }
            set
            {
                useColor = value;
            }
        }
        
        public byte Red
        {
            get
            {
                return red;
            }
            set
            {
                red = value;
            }
        }
        
        public byte Green
        {
            get
            {
                return green;
            }
            set
            {
                green = value;
            }
        }
        
        public byte Blue
        {
            get
            {
                return blue;
            }
            set
            {
                blue = value;
            }
        }
        /// <summary>
        /// Each channel is scaled from 0–31 to 0–255 with integer division, so 31 gives 255 and 16
        /// gives 16*255/31 = 131. Any channel above 31 yields more than 255, which Color.FromArgb
        /// rejects with an exception. Alpha is always 255, and UseColor is not read here.
        /// </summary>
        public int ToArgb()
        {
            return System.Drawing.Color.FromArgb(Red * 255 / 0x1F, Green * 255 / 0x1F, Blue * 255 / 0x1F).ToArgb();
        }
    }
}
