using System;

namespace ZenbeMex.Layout
{
    /// <summary>
    /// Base128Int Utilities
    /// </summary>
    internal static class Base128IntUtils
    {
        ///<summary>
        /// 
        /// Creates a byte array of the given value with the Base128Int compression method
        /// 
        ///</summary>
        ///<param name="value">The integer value to compress</param>
        ///<returns>The base128int compressed value</returns>
        internal static byte[] ToBase128Int(int value)
        {
            Te bytes = new Te();

            // Emits at least one group, so zero encodes as a single byte.
            do
            {
                // Takes the low seven bits of the value per group, least significant group first.
                bytes.r((byte)(value & (long)Convert.ToUInt32(iEb.i(-612425598), 2)));
                // A negative value stays negative after the shift, so the loop runs once and
                // encodes only its low seven bits.
                value >>= 7;
            } while (value > 0);

            // Flags the least significant group; after the reversal it is the last byte, which
            // marks the end of the number.
            bytes[0] = (byte)(bytes[0] | Convert.ToUInt32(iEb.i(-612425485), 2));
            // Reverses the groups into most-significant-first order, so 300 becomes 0x02 0xAC.
            bytes.f();

            return bytes.O();
        }

        ///<summary>
        /// 
        /// Reads a Base128-encoded integer (most significant bit first)
        /// 
        ///</summary>
        ///<param name="binaryReader"> reader instance of binary reader</param>
        ///<returns>The integer value of the compressed data</returns>
        internal static long ReadBase128Int(eo binaryReader)
        {
            long result = 0;

            // Stops at end of stream, returning the partial value if no flagged byte was read.
            while (binaryReader.a.Position < binaryReader.a.Length)
            {
                byte current = binaryReader.j();
                // Adds seven payload bits; the high bit only marks the final byte.
                result += 127 & current;

                if ((128 & current) != 0)
                    break;

                // Shifts only while more bytes follow, so the final group stays unshifted.
                result <<= 7;
            }

            return result;
        }

        /// <summary>
        /// Decomposes a base128int contained in a byte array to an integer value.
        /// </summary>
        /// <param name="byteData">The byte array containing the base128int.</param>
        /// <param name="startIndex">The index of the array where the base128int starts.</param>
        /// <returns>The value of the base128int contained in the byte array at the given startIndex.</returns>
        internal static long DecodeBase128Int(byte[] byteData, int startIndex)
        {
            long result = 0;
            int groupIndex = 0;

            // Walks backward from startIndex, which must point at the final, flagged byte of the
            // number.
            for (; startIndex >= 0; startIndex--)
            {
                // The shift is done in int arithmetic, so groups past the fourth overflow before
                // widening.
                result += (127 & byteData[startIndex]) << 7 * groupIndex;

                if ((128 & byteData[startIndex]) != 0)
                    break;

                groupIndex++;
            }

            return result;
        }

    }
}
