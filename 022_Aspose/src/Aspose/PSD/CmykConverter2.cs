/*
 * Unpacks packed 32-bit colour values into four bytes each. For every entry it emits the bytes
 * taken from bit 16, bit 8, bit 0 and then bit 24, in that order.
 */
using System;

namespace Aspose.PSD
{
    internal class CmykConverter2 : IRasterEncoder
    {
        #region Constructor

        public CmykConverter2()
        {
        }

        #endregion
        /// <summary>
        /// The same four shifts; the array's length fixes the four-byte output stride.
        /// </summary>
        internal static int[] ChannelShifts = new int[] { 16, 8, 0, 24 };

        #region Implementation of IRasterEncoder

        public byte[] EncodeRows(int[] palette, int paletteIndex, int length)
        {
            if (palette == null)
                throw new ArgumentNullException(StringTable.DecodeString(2109617252));

            // Rejects a null array or a range that runs past the array's end. The output has four
            // bytes per requested entry.
            if (paletteIndex + length > palette.Length)
                throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109606803));

            int outputIndex;
            int paletteOffset;
            int packedColor;
            
            var result = new byte[length * ChannelShifts.Length];
            for (paletteOffset = 0; paletteOffset < length; paletteOffset++)
            {
                outputIndex = paletteOffset * 4;
                packedColor = palette[paletteIndex + paletteOffset];
                // For 0x11223344 this writes 0x22, 0x33 and 0x44, then the top byte 0x11 last.
                byte colorC = (byte)(packedColor >> 16);
                byte colorM = (byte)(packedColor >> 8);
                byte colorY = (byte)packedColor;
                byte colorK = (byte)(packedColor >> 24);
                result[outputIndex++] = colorC;
                result[outputIndex++] = colorM;
                result[outputIndex++] = colorY;
                result[outputIndex++] = colorK;
            }

            return result;
        }

        #endregion
    }
}
