/*
 * Derives a 16-byte key from a password of 1 to 15 characters and uses it to scramble byte ranges
 * reversibly. It also offers two static 16-bit password hashes for checking a password against
 * stored values. BuildKey builds the key from the password and its ComputeCrc15 value. Scramble
 * XORs with the key and rotates each byte right by 3, and Unscramble undoes this when given the
 * same position and length. Verify requires both hashes to match.
 */
using System;

internal sealed class ExternalSettings
{
    private byte[] key;

    public ExternalSettings(string password)
    {
        if (password == null || password.Length == 0)
        {
            throw new ArgumentException(StringPool.Lookup(-187817687));
        }
        if (password.Length > 15)
        {
            throw new ArgumentException(StringPool.Lookup(-187817698));
        }
        // The 15-character limit leaves BuildKey at least one pad byte, and the empty check keeps
        // it from needing a sixteenth.
        key = BuildKey(password, ComputeCrc15(password));
    }

    public byte[] Scramble(byte[] data, int position, short length)
    {
        // The key cycle starts at (position + length) mod 16; for example, position 10 and length
        // 9 start at key index 3 and wrap after 15.
        byte index = (byte)((position + length) & 15);
        byte[] result = new byte[length];
        for (int i = 0; i < length; i++)
        {
            byte value = (byte)(data[i] ^ key[index]);
            // After the XOR with the key, the byte rotates right by 3, and carry moves the low
            // three bits to the top.
            byte carry = (byte)(value << 5);
            value >>= 3;
            value |= carry;
            result[i] = value;
            index = (byte)((index + 1) & 15);
        }
        return result;
    }

    public byte[] Unscramble(byte[] data, int position, short length)
    {
        byte index = (byte)((position + length) & 15);
        byte[] result = new byte[length];
        for (int i = 0; i < length; i++)
        {
            byte value = data[i];
            // Undoes Scramble by rotating left by 3 first and then XORing with the same key byte,
            // so the key index sequence must match the one used when scrambling.
            byte carry = (byte)(value >> 5);
            value <<= 3;
            value |= carry;
            result[i] = (byte)(value ^ key[index]);
            index = (byte)((index + 1) & 15);
        }
        return result;
    }

    public static bool Verify(string password, ushort checksum, ushort crc)
    {
        // The checksum is compared first; the CRC is computed only when it matches.
        if (ComputeChecksum16(password) != checksum)
        {
            return false;
        }
        return ComputeCrc15(password) == crc;
    }

    /// <summary>
    /// Each character keeps its top bit while its low 15 bits rotate left by its 1-based position
    /// modulo 15, so the first character rotates by 1 and the fifteenth by 0. The results are XORed
    /// together and then with the length and a fixed constant.
    /// </summary>
    public static ushort ComputeChecksum16(string password)
    {
        ushort hash = 0;
        int i = 0;
        while (i < password.Length)
        {
            ushort ch = password[i];
            i++;
            ushort highBit = (ushort)(ch & 32768);
            int rotation = i % 15;
            ch &= 32767;
            ushort wrapped = (ushort)(ch >> (15 - rotation));
            ch = (ushort)((ushort)(ch << rotation) | wrapped);
            ch &= 32767;
            ch |= highBit;
            hash ^= ch;
        }
        return (ushort)(hash ^ password.Length ^ 52811);
    }

    /// <summary>
    /// Reads characters from last to first and uses only their low 7 bits. Two 16-bit registers
    /// rotate left once per bit step and XOR 4128 when a set bit wraps around, and result takes
    /// first for each set bit of ch. The eighth step of each character only advances the registers
    /// because bit 7 is cleared. second never reads the input, so its final value depends only on
    /// the length.
    /// </summary>
    public static ushort ComputeCrc15(string password)
    {
        ushort result = 0;
        ushort first = 32768;
        ushort second = 65535;
        int length = password.Length;
        for (ushort i = 0; i < length; i++)
        {
            ushort ch = password[length - 1 - i];
            ch &= 127;
            for (int bit = 0; bit < 8; bit++)
            {
                ushort carry = (ushort)(first >> 15);
                first <<= 1;
                first |= carry;
                if (carry != 0)
                {
                    first ^= 4128;
                }
                carry = (ushort)(second >> 15);
                second <<= 1;
                second |= carry;
                if (carry != 0)
                {
                    second ^= 4128;
                }
                if ((ch & (1 << bit)) != 0)
                {
                    result ^= first;
                }
            }
        }
        return (ushort)(result ^ second);
    }

    private static byte[] BuildKey(string password, ushort hash)
    {
        int length = password.Length;
        byte[] result = new byte[16];
        for (int i = 0; i < length; i++)
        {
            // Only the low byte of each character is kept.
            result[i] = (byte)password[i];
        }
        // Fixed bytes that fill the key after the password bytes; a one-character password uses
        // all 15 entries.
        byte[] pad = new byte[] { 187, 255, 255, 186, 255, 255, 185, 128, 0, 190, 15, 0, 191, 15, 0 };
        for (int i = length; i < 16; i++)
        {
            result[i] = pad[i - length];
        }
        byte low = (byte)hash;
        byte high = (byte)(hash >> 8);
        // The low byte of hash goes to even positions and its high byte to odd ones.
        for (int i = 0; i < 16; i += 2)
        {
            result[i] ^= low;
            result[i + 1] ^= high;
        }
        // Each key byte is then rotated left by 2.
        for (int i = 0; i < result.Length; i++)
        {
            byte carry = (byte)(result[i] >> 6);
            result[i] <<= 2;
            result[i] |= carry;
        }
        return result;
    }
}
