internal sealed class BitOperations
    {
        //
        // Summary:
        //     Changes endianness of the specified integer.
        //
        // Parameters:
        //   number:
        //     Number to reverse.
        //
        // Returns:
        //     Number with reversed endianness.
        public static int ReverseBytes(int number)
        {
            // Going through uint moves the sign byte as plain bits, with no sign extension.
            return (int)ReverseBytes((uint)number);
        }

        //
        // Summary:
        //     Changes endianness of the specified unsigned integer.
        //
        // Parameters:
        //   number:
        //     Number to reverse.
        //
        // Returns:
        //     Number with reversed endianness.
        public static uint ReverseBytes(uint number)
        {
            // Example: 0x12345678 becomes 0x78563412.
            return ((number & 0xFF) << 24) | ((number & 0xFF00) << 8) | ((number & 0xFF0000) >> 8) | ((number & 0xFF000000) >> 24);
        }

        //
        // Summary:
        //     Changes endianness of the specified short integer.
        //
        // Parameters:
        //   number:
        //     Number to reverse.
        //
        // Returns:
        //     Number with reversed endianness.
        public static short ReverseBytes(short number)
        {
            return (short)ReverseBytes((ushort)number);
        }

        //
        // Summary:
        //     Changes endianness of the specified unsigned short integer.
        //
        // Parameters:
        //   number:
        //     Number to reverse.
        //
        // Returns:
        //     Number with reversed endianness.
        public static ushort ReverseBytes(ushort number)
        {
            // Example: 0x1234 becomes 0x3412.
            return (ushort)(((number & 0xFF) << 8) | ((number & 0xFF00) >> 8));
        }

        //
        // Summary:
        //     Sets the given bits of the integer if the flag is true, otherwise clears them.
        //
        // Parameters:
        //   value:
        //     Value to work with.
        //
        //   bits:
        //     Bits to set or clear.
        //
        //   set:
        //     true to set the bits, false to clear them.
        //
        // Returns:
        //     Value with the bits set or cleared.
        public static int SelectBits(int value, int bits, bool set)
        {
            // bits may hold several flags; all of them are set or cleared together.
            return set ? (value | bits) : (value & ~bits);
        }

        //
        // Summary:
        //     Returns boolean flag value stored in given bits..
        //
        // Parameters:
        //   value:
        //     Value to get the flag from.
        //
        //   bits:
        //     Bits which hold the result.
        //
        // Returns:
        //     true if any of the bits are set, false otherwise.
        public static bool HasCommonBits(int value, int bits)
        {
            return (value & bits) != 0;
        }

        //
        // Summary:
        //     Calculates population count of the given integer.
        //
        // Parameters:
        //   value:
        //     Source data.
        //
        // Returns:
        //     Number of bits set in the source data.
        public static int CountSetBits(int value)
        {
            // Each step adds neighbouring counts into fields twice as wide, from 2-bit fields up
            // to 16-bit. No mask keeps bit 31, so sign-extended bits from >> are dropped. Example:
            // -1 gives 32 and 0xFF gives 8.
            value = (value & 0x55555555) + ((value >> 1) & 0x55555555);
            value = (value & 0x33333333) + ((value >> 2) & 0x33333333);
            value = (value & 0xF0F0F0F) + ((value >> 4) & 0xF0F0F0F);
            value = (value & 0xFF00FF) + ((value >> 8) & 0xFF00FF);
            return (value & 0xFFFF) + ((value >> 16) & 0xFFFF);
        }

        //
        // Summary:
        //     Calculates population count of the given long integer.
        //
        // Parameters:
        //   value:
        //     Source data.
        //
        // Returns:
        //     Number of bits set in the source data.
        public static int CountSetBitsLong(long value)
        {
            // The same folding widened to six steps. Example: -1L gives 64.
            value = (value & 0x5555555555555555L) + ((value >> 1) & 0x5555555555555555L);
            value = (value & 0x3333333333333333L) + ((value >> 2) & 0x3333333333333333L);
            value = (value & 0xF0F0F0F0F0F0F0FL) + ((value >> 4) & 0xF0F0F0F0F0F0F0FL);
            value = (value & 0xFF00FF00FF00FFL) + (((value >> 8) & 0xFF00FF00FF00FFL));
            value = (value & 0xFFFF0000FFFFL) + (((value >> 16) & 0xFFFF0000FFFFL));
            return (int)((value & 0xFFFFFFFFL) + ((value >> 32) & 0xFFFFFFFFL));
        }
    }
