/*
 * Checks a password against a 32-bit verifier and, when it matches, derives a 16-byte key and XORs
 * three streams of a CompoundDocument in place. The password is first cut to at most 15 single
 * bytes. ComputeKey and ComputeHash make the two 16-bit halves of the verifier. CreateXorKey fills
 * the 16 key positions with the password bytes and PadBytes, each XORed with a key byte and
 * rotated right.
 */
using System;
using System.IO;
using System.Text;
using ZenbeMex;

internal static class PasswordProtection
{
    /// <summary>
    /// Indexed by the password byte count minus one, so ComputeKey needs 1 to 15 bytes.
    /// </summary>
    private static readonly ushort[] InitialCodes = new ushort[]
    {
        0xE1F0, 0x1D0F, 0xCC9C, 0x84C0, 0x110C, 0x0E10, 0xF1CE, 0x313E, 0x1872, 0xE139, 0xD40F, 0x84F9,
        0x280C, 0xA96A, 0x4EC3
    };

    /// <summary>
    /// 105 entries, seven for each possible password byte; ComputeKey walks it downward from index
    /// 104.
    /// </summary>
    private static readonly ushort[] XorMatrix = new ushort[]
    {
        44796, 19929, 39858, 10053, 20106, 40212, 10761, 31585, 63170, 64933, 60267, 50935, 40399, 11199, 17763,
        35526, 1453, 2906, 5812, 11624, 23248, 885, 1770, 3540, 7080, 14160, 28320, 56640, 55369, 41139,
        20807, 41614, 21821, 43642, 17621, 28485, 56970, 44341, 19019, 38038, 14605, 29210, 60195, 50791, 40175,
        10751, 21502, 43004, 24537, 18387, 36774, 3949, 7898, 15796, 31592, 63184, 47201, 24803, 49606, 37805,
        14203, 28406, 56812, 17824, 35648, 1697, 3394, 6788, 13576, 27152, 43601, 17539, 35078, 557, 1114,
        2228, 4456, 30388, 60776, 51953, 34243, 7079, 14158, 28316, 14128, 28256, 56512, 43425, 17251, 34502,
        7597, 13105, 26210, 52420, 35241, 883, 1766, 3532, 4129, 8258, 16516, 33032, 4657, 9314, 18628
    };

    /// <summary>
    /// Fills the key positions after the password.
    /// </summary>
    private static readonly byte[] PadBytes = { 0xBB, 0xFF, 0xFF, 0xBA, 0xFF, 0xFF, 0xB9, 0x80, 0x00, 0xBE, 0x0F, 0x00, 0xBF, 0x0F, 0x00 };


    /// <summary>
    /// A mismatch throws IncorrectPasswordException before any stream is touched. The first stream
    /// keeps its first 0x44 bytes, and the other two are transformed from the start. A lookup that
    /// yields null is skipped by XorStream.
    /// </summary>
    internal static void ApplyWriteProtection(CompoundDocument document, int verifier, string streamName, string password)
    {
        byte[] passwordBytes = GetPasswordBytes(password);
        if (ComputeVerifier(passwordBytes) != ((uint)verifier & 0xFFFFFFFFL))
            throw new IncorrectPasswordException("The document is encrypted with a different type of encryption.");

        byte[] xorKey = CreateXorKey(passwordBytes);
        XorStream(xorKey, document.dljk().cueb("VelvetSweatshop"), 0x44);
        XorStream(xorKey, document.dljk().cueb(streamName), 0x00);
        XorStream(xorKey, document.dljk().cueb("TheQuickBrownFoxJumpsOverTheLazyDog"), 0x00);
    }

    /// <summary>
    /// The header bytes are saved and written back at the end, so they stay unchanged. The key
    /// index advances on every byte and cycles through all 16. Zero bytes and bytes equal to their
    /// key byte are left as they are. Applying it twice restores the stream, because a changed byte
    /// is neither zero nor equal to its key byte on the second pass.
    /// </summary>
    private static void XorStream(byte[] key, MemoryStream stream, int headerLength)
    {
        if (stream == null)
            return;

        byte[] header = new byte[headerLength];
        stream.Position = 0L;
        stream.Read(header, 0, headerLength);
        stream.Position = 0L;
        int i = 0;
        while (stream.Position < stream.Length)
        {
            byte value = (byte)stream.ReadByte();
            byte xored = (byte)(value ^ key[i]);
            if (value != 0 && xored != 0)
            {
                // Steps back one byte so the write replaces the byte just read.
                stream.Position--;
                stream.WriteByte((byte)(value ^ key[i]));
            }

            i++;
            i %= 16;
        }

        stream.Position = 0L;
        stream.Write(header, 0, headerLength);
    }

    /// <summary>
    /// Keeps at most the first 15 characters, one byte each: the low byte of the UTF-16LE encoding,
    /// or the high byte when the low one is zero. 'A' (0x0041) gives 0x41, and U+0100 gives 0x01.
    /// </summary>
    private static byte[] GetPasswordBytes(string password)
    {
        int i;
        byte[] charBytes;
        int length = Math.Min(password.Length, 15);
        byte[] result = new byte[length];
        char[] chars = password.ToCharArray();
        for (i = 0; i < length; i++)
        {
            charBytes = Encoding.Unicode.GetBytes(chars, i, 1);
            result[i] = charBytes[0] != 0 ? charBytes[0] : charBytes[charBytes.Length - 1];
        }

        return result;
    }

    /// <summary>
    /// The key forms the high 16 bits and the hash the low 16.
    /// </summary>
    private static uint ComputeVerifier(byte[] password)
    {
        ushort key = ComputeKey(password);
        ushort hash = ComputeHash(password);
        return ((uint)key << 0x10) + hash;
    }

    /// <summary>
    /// Prepends the byte count and folds the bytes from last to first. Each step rotates a 15-bit
    /// value left by one, moving bit 14 to bit 0, then XORs in the byte; the result is finally
    /// XORed with a fixed constant.
    /// </summary>
    private static ushort ComputeHash(byte[] password)
    {
        byte[] bytes = new byte[password.Length + 1];
        bytes[0] = (byte)password.Length;
        Array.Copy(password, 0, bytes, 1, password.Length);
        ushort lo = 0;
        for (int i = bytes.Length - 1; i >= 0; i--)
        {
            ushort head = (ushort)((lo & 0x4000) != 0 ? 1 : 0);
            ushort tail = (ushort)(lo << 1);
            tail &= 0x7fff;
            lo = (ushort)((ushort)(head | tail) ^ bytes[i]);
        }

        return (ushort)(lo ^ 0xce4b);
    }

    /// <summary>
    /// Password byte i goes to position i, and each position p from the password length up to 15
    /// gets PadBytes[p − length]. Even positions use the low byte of the key and odd positions the
    /// high byte. For a 3-byte password, positions 0 to 2 come from the password and 3 to 15 from
    /// PadBytes[0] to PadBytes[12].
    /// </summary>
    private static byte[] CreateXorKey(byte[] password)
    {
        ushort key = ComputeKey(password);
        byte[] result = new byte[16];
        int n = password.Length;
        if (n % 2 == 1)
        {
            byte b = (byte)(key >> 8);
            result[n] = XorRotate(PadBytes[0], b);
            n--;
            b = (byte)key;
            byte last = password[password.Length - 1];
            result[n] = XorRotate(last, b);
        }

        while (n > 0)
        {
            n--;
            byte b = (byte)(key >> 8);
            result[n] = XorRotate(password[n], b);
            n--;
            b = (byte)key;
            result[n] = XorRotate(password[n], b);
        }

        n = 15;
        for (int i = 15 - password.Length; i > 0; i--)
        {
            byte b = (byte)(key >> 8);
            result[n] = XorRotate(PadBytes[i], b);
            n--;
            i--;
            b = (byte)key;
            result[n] = XorRotate(PadBytes[i], b);
            n--;
        }

        return result;
    }

    /// <summary>
    /// Starts from the InitialCodes entry for the length and takes bytes from last to first. It
    /// tests bits 6 down to 0 of each byte and XORs in the current XorMatrix entry when a bit is
    /// set. The index drops once per bit, so 15 bytes use all 105 entries, and bit 7 is never
    /// tested.
    /// </summary>
    private static ushort ComputeKey(byte[] password)
    {
        ushort lo = InitialCodes[password.Length - 1];
        int matrixIndex = 0x68;
        for (int i = password.Length - 1; i >= 0; i--)
        {
            byte b = password[i];
            for (int index = 0; index < 7; index++)
            {
                if ((b & 0x40) != 0)
                    lo ^= XorMatrix[matrixIndex];

                b <<= 1;
                matrixIndex--;
            }
        }

        return lo;
    }

    private static byte XorRotate(byte value, byte key)
    {
        return RotateRight((byte)(value ^ key));
    }

    /// <summary>
    /// Rotates right by one bit: bit 0 moves to bit 7, so 0x01 gives 0x80 and 0x03 gives 0x81.
    /// </summary>
    private static byte RotateRight(byte value)
    {
        int low = value >> 1;
        int high = value << 7;
        return (byte)((low | high) % 256);
    }
}
