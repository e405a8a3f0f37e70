/*
 * Tests and converts Unicode code points held in a uint. It covers range checks, plane lookup,
 * joining and splitting UTF-16 surrogate pairs, and counting the UTF-16 units or UTF-8 bytes a
 * scalar needs. The methods are stateless arithmetic over the private constants at the end of the
 * class. The length and surrogate helpers expect an already valid scalar.
 */
using System.Runtime.CompilerServices;

namespace ns_gma
{
    /// <summary>
    /// Provides helpers to work with UTF32 (see https://en.wikipedia.org/wiki/UTF-32) characters
    /// packed into 32-bits.
    /// </summary>
    internal static class UnicodeUtility
    {
        #region Methods

        public static int GetPlane(uint value)
        {
            return (int) (value >> 16);
        }

        public static uint GetScalarFromUtf16SurrogatePair(uint highSurrogate, uint lowSurrogate)
        {
            // Because the lead and trail surrogates don't overlap, we can use regular
            // addition and subtraction here without masking or other bit-twiddling hacks.

            return (highSurrogate << 10) + lowSurrogate - UTF16SurrogatePairTranslateFactor;
        }

        /// <summary>
        /// Below 0x10000 the subtraction wraps, so the top byte ends as 0x01; from 0x10000 up it
        /// ends as 0x02. For 0x1F600: 0xF600 + 0x2000000 = 0x0200F600, which shifts to 2.
        /// </summary>
        public static int GetUtf16SequenceLength(uint value)
        {
            // Based on UTF32 character encoding standard: https://en.wikipedia.org/wiki/UTF-32

            value -= 0x10000;
            value += 0x2000000;
            value >>= 24;

            return (int) value;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void GetUtf16SurrogatesFromSupplementaryPlaneScalar(uint value, out char highSurrogate, out char lowSurrogate)
        {
            // Needs a scalar from 0x10000 to 0x10FFFF. The factor removes 0x10000 and puts 0xD800
            // above the low 10 bits. For 0x1F600 this line gives 0xD83D and the next gives 0xDE00.
            highSurrogate = (char) ((value + HighSurrogateTranslateFactor) >> 10);
            lowSurrogate = (char) ((value & 0x3FFu) + LowSurrogateStart);
        }

        public static int GetUtf8SequenceLength(uint value)
        {
            // Without the mask, the steps yield 3 up to 0x7F, 4 up to 0x7FF, 3 up to 0xFFFF and 4
            // above. The mask is -1 below 0x800, so subtracting 2 there gives 1 to 4. For 0x41:
            // 0xF841 - 0xF880 wraps, the top byte is 3, and 3 - 2 = 1.
            int smallValueMask = (int) (value - 0x800) >> 31;

            value ^= 0xF800;
            value -= 0xF880;
            value += 0x4000000;
            value >>= 24;
            return (int) value + smallValueMask * 2;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsAsciiCodePoint(uint value)
        {
            return value <= 0x7f;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsBmpCodePoint(uint value)
        {
            return value <= 0xffff;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsHighSurrogateCodePoint(uint value)
        {
            return IsInRangeInclusive(value, HighSurrogateStart, HighSurrogateEnd);
        }

        /// <summary>
        /// A value below lowerBound wraps to a huge unsigned difference, so one compare checks both
        /// ends. For 0xD7FF against 0xD800..0xDBFF the left side is 0xFFFFFFFF. lowerBound must not
        /// exceed upperBound.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsInRangeInclusive(uint value, uint lowerBound, uint upperBound)
        {
            // Based on Hackers' Delight 4-1: Checking value for signed/unsigned range

            return (value - lowerBound) <= (upperBound - lowerBound);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsLowSurrogateCodePoint(uint value)
        {
            return IsInRangeInclusive(value, LowSurrogateStart, LowSurrogateEnd);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsSurrogateCodePoint(uint value)
        {
            return IsInRangeInclusive(value, HighSurrogateStart, LowSurrogateEnd);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsValidCodePoint(uint value)
        {
            return value <= UTF32LastCodepoint;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsValidUnicodeScalar(uint value)
        {
            // Subtracting 0x110000 maps 0 to 0x10FFFF onto 0xFFEF0000 and above, and the XOR drops
            // only 0xD800..0xDFFF below 0xFFEF0800. So 0xD800 gives 0xFFEF0000 and fails, and
            // 0x110000 gives 0xD800 and fails.
            return ((value - (UTF32LastCodepoint + 1)) ^ HighSurrogateStart) >= 0xFFEF0800u;
        }

        #endregion

        #region Constants

        private const uint HighSurrogateStart = 0xD800;

        private const uint HighSurrogateEnd = 0xDBFF;

        private const uint LowSurrogateStart = 0xDC00;

        private const uint LowSurrogateEnd = 0xDFFF;

        private const uint SupplementaryPlaneStart = 0x10000;

        private const uint UTF32LastCodepoint = 0x10FFFF;

        private const uint UTF16SurrogatePairTranslateFactor = unchecked((HighSurrogateStart << 10) + LowSurrogateStart - SupplementaryPlaneStart);

        private const uint HighSurrogateTranslateFactor = (HighSurrogateStart << 10) - SupplementaryPlaneStart;

        #endregion
    }
}
