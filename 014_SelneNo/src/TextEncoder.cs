/// <summary>
/// Static text and stream helpers. They cover normalizing entry and directory names, converting
/// text with two encodings looked up by name, reading little-endian Int32 values, and scanning a
/// stream for a 4-byte signature. They also convert between packed DOS date-time values and
/// DateTime, build random temporary file names, and retry reads that fail with one specific I/O
/// error. The class cannot be instantiated; its only state is the two encodings and one shared
/// Random.
/// </summary>
internal sealed class TextEncoder {
    private TextEncoder() {
    }

    /// <summary>
    /// EncodeString uses this encoding when no encoding is passed in.
    /// </summary>
    private static System.Text.Encoding encodeEncoding = EncodingHelper.GetEncodingByName(StringTable.GetString(1522678189));

    /// <summary>
    /// DecodeString uses this encoding when no encoding is passed in; it is looked up under its own
    /// table name.
    /// </summary>
    private static System.Text.Encoding decodeEncoding = EncodingHelper.GetEncodingByName(StringTable.GetString(1523546201));
    /// <summary>
    /// One Random instance shared by CreateRandomString and CreateRandomChar.
    /// </summary>
    private static System.Random random = new System.Random();

    /// <summary>
    /// If the name starts with a table prefix, its first two characters are dropped. Then one
    /// substring is replaced and a regular-expression replacement is applied; every pattern comes
    /// from the string table.
    /// </summary>
    internal static string NormalizeEntryName(string a) {
        if (a.StartsWith(StringTable.GetString(1522557914))) {
            a = a.Substring( 2);
        }
        a = a.Replace(StringTable.GetString(1523546189), StringTable.GetString(1522944738));

        var regex = new System.Text.RegularExpressions.Regex(StringTable.GetString(1523546167));
        a = regex.Replace(a, StringTable.GetString(1523546141));
        return a;
    }

    /// <summary>
    /// Same three steps as NormalizeEntryName but with different table strings; only the regex
    /// replacement text is shared.
    /// </summary>
    internal static string NormalizeDirectoryName(string a) {
        if (a.StartsWith(StringTable.GetString(1522557901))) {
            a = a.Substring( 2);
        }
        a = a.Replace(StringTable.GetString(1523546118), StringTable.GetString(1522870010));

        var regex = new System.Text.RegularExpressions.Regex(StringTable.GetString(1523546120));
        a = regex.Replace(a, StringTable.GetString(1523546141));
        return a;
    }

    /// <summary>
    /// Null and empty input are returned as-is. A leading drive prefix like "C:\" is removed and
    /// backslashes become forward slashes, so "C:\a\b" gives "a/b".
    /// </summary>
    public static string NormalizeSeparators(string a) {
        if (a == null || a.Length == 0)
            return a;
        if (a.Length < 3)
            return a.Replace('\\', '/');
        return (a[1] == ':' && a[2] == '\\' ? a.Substring(3) : a).Replace('\\', '/');
    }

    internal static byte[] EncodeString(string a, System.Text.Encoding b) {
        return b.GetBytes(a);
    }

    internal static byte[] EncodeString(string a) {
        return EncodeString(a, encodeEncoding);
    }

    internal static string DecodeString(byte[] a) {
        return DecodeString(a, decodeEncoding);
    }

    internal static string DecodeString(byte[] a, System.Text.Encoding b) {
        return b.GetString(a, 0, a.Length);
    }

    /// <summary>
    /// Returns 0 instead of throwing when fewer than four bytes are available; any bytes that were
    /// read have still moved the stream.
    /// </summary>
    internal static int ReadInt32OrZero(System.IO.Stream a) {
        var num = 0;
        try {
            num = ReadLittleEndianInt32(a, StringTable.GetString(1523546326));
        } catch (ParserException) {
        }
        return num;
    }

    internal static int ReadInt32(System.IO.Stream a) {
        return ReadLittleEndianInt32(a, StringTable.GetString(1523546328));
    }

    /// <summary>
    /// Reads four bytes as little-endian, so 01 02 00 00 gives 513. A short read throws
    /// ParserException, with message b formatted with the current position.
    /// </summary>
    private static int ReadLittleEndianInt32(System.IO.Stream a, string b) {
        var array = new byte[4];
        if (a.Read(array, 0, array.Length) != array.Length) {
            throw new ParserException(string.Format(b, a.Position));
        }
        return ((array[3] * 256 + array[2]) * 256 + array[1]) * 256 + array[0];
    }

    /// <summary>
    /// Scans forward from the current position for b stored little-endian, reading 65536-byte
    /// blocks. On a match, the stream is left just past the signature and the return value is the
    /// offset of its first byte from where the scan began. With no match, the position is restored
    /// and -1 is returned.
    /// </summary>
    protected internal static long FindSignature(System.IO.Stream a, int b) {
        var position = a.Position;
        var num = 65536;
        var array = new byte[4];
        array[0] = (byte)(b >> 24);
        array[1] = (byte)((b & 16711680) >> 16);
        array[2] = (byte)((b & 65280) >> 8);
        array[3] = (byte)b;
        var array2 = new byte[num];
        var flag = false;
        do {
            var num2 = a.Read(array2, 0, array2.Length);
            if (num2 == 0) {
                break;
            }
            for (var i = 0; i < num2; i++) {
                // Only a byte equal to b's low byte, the first one in little-endian order,
                // triggers a full 4-byte comparison.
                if (array2[i] == array[3]) {
                    var position2 = a.Position;
                    // Seeking by i - num2 moves back from the block end to byte i. After a failed
                    // comparison, the saved block-end position is restored so the next Read
                    // continues correctly.
                    a.Seek(i - num2, System.IO.SeekOrigin.Current);
                    flag = (ReadInt32OrZero(a) == b);
                    if (flag) {
                        break;
                    }
                    a.Seek(position2, System.IO.SeekOrigin.Begin);
                }
            }
        } while (!flag);
        if (!flag) {
            a.Seek(position, System.IO.SeekOrigin.Begin);
            return -1L;
        }
        return a.Position - position - 4L;
    }

    internal static System.DateTime NormalizeDateTime(System.DateTime a) {
        return a;
    }

    internal static System.DateTime ToDosCompatible(System.DateTime a) {
        return a;
    }

    /// <summary>
    /// Unpacks a DOS date-time. The high word holds year-1980 in 7 bits, month in 4 and day in 5;
    /// the low word holds hour in 5 bits, minute in 6 and seconds/2 in 5. Input 0 or 65535 gives a
    /// fixed fallback value. For example, for date word 0x5021, (0x5021 &amp; 0xFE00) &gt;&gt; 9 =
    /// 40, the month is 1 and the day is 1.
    /// </summary>
    internal static System.DateTime FromDosDateTime(int a) {
        if (a == 65535 || a == 0) {
            return new System.DateTime(1995, 1, 1, 0, 0, 0, 0);
        }
        var timePart = (short)a;
        var num = (short)((a & 4294901760u) >> 16);
        var num2 =  1980 + ((num & 65024) >> 9);
        var num3 = (num & 480) >> 5;
        var num4 = (int)(num & 31);
        var num5 = (timePart & 63488) >> 11;
        var num6 = (timePart & 2016) >> 5;
        var num7 = (timePart & 31) * 2;
        // Seconds, minutes and hours that overflow carry into the next unit. For example, a
        // seconds field of 30 gives 60, which becomes minute+1 and second 0.
        if (num7 >= 60) {
            num6++;
            num7 = 0;
        }
        if (num6 >= 60) {
            num5++;
            num6 = 0;
        }
        if (num5 >= 24) {
            num4++;
            num5 = 0;
        }
        var now = System.DateTime.Now;
        var flag = false;
        try {
            now = new System.DateTime(num2, num3, num4, num5, num6, num7, 0);
            flag = true;
        } catch (System.ArgumentOutOfRangeException) {
            // An all-zero date keeps the decoded time on the first day of year 1980. If that time
            // is still invalid, it falls back to midnight of that day.
            if (num2 == 1980 && num3 == 0 && num4 == 0) {
                try {
                    now = new System.DateTime(1980, 1, 1, num5, num6, num7, 0);
                    flag = true;
                } catch (System.ArgumentOutOfRangeException) {
                    try {
                        now = new System.DateTime(1980, 1, 1, 0, 0, 0, 0);
                        flag = true;
                    } catch (System.ArgumentOutOfRangeException) {
                    }
                }
            } else {
                // Any other invalid value is retried after clamping: year to 1980–2030, month to
                // 1–12, day to 1–28, and minute and second to 0–59. Hours are not clamped.
                try {
                    while (num2 < 1980) {
                        num2++;
                    }
                    while (num2 > 2030) {
                        num2--;
                    }
                    while (num3 < 1) {
                        num3++;
                    }
                    while (num3 > 12) {
                        num3--;
                    }
                    while (num4 < 1) {
                        num4++;
                    }
                    while (num4 > 28) {
                        num4--;
                    }
                    while (num6 < 0) {
                        num6++;
                    }
                    while (num6 > 59) {
                        num6--;
                    }
                    while (num7 < 0) {
                        num7++;
                    }
                    while (num7 > 59) {
                        num7--;
                    }
                    now = new System.DateTime(num2, num3, num4, num5, num6, num7, 0);
                    flag = true;
                } catch (System.ArgumentOutOfRangeException) {
                }
            }
        }
        // If every attempt fails, an ImageProcessingException reports the decoded fields.
        if (!flag) {
            var text = string.Format(StringTable.GetString(1523546269), num2, num3, num4, num5, num6, num7);
            throw new ImageProcessingException(string.Format(StringTable.GetString(1523546989), text));
        }
        return now;
    }

    /// <summary>
    /// Packs the local time into the same layout: day | month&lt;&lt;5 | (year-1980)&lt;&lt;9 in
    /// the high word and seconds/2 | minute&lt;&lt;5 | hour&lt;&lt;11 in the low word. Odd seconds
    /// round down, so a value read back can be one second earlier.
    /// </summary>
    internal static int ToDosDateTime(System.DateTime a) {
        a = a.ToLocalTime();
        a = ToDosCompatible(a);
        var num = (ushort)((uint)a.Day & 31u | (uint)a.Month << 5 & 480u | (uint)a.Year - 1980u << 9 & 65024u);

        var num2 = (ushort)((uint)((ulong)a.Second / 2uL & 31uL) | (uint)a.Minute << 5 & 2016u | (uint)a.Hour << 11 & 63488u);
        return (int)(num << 16 | (int)num2);
    }

    /// <summary>
    /// Loops until the name is not taken by an existing file. The name is a table prefix, then
    /// eight random letters with base 97 ('a'), then a table suffix.
    /// </summary>
    public static string GenerateTempFilePath() {
        string text;
        do {
            text = StringTable.GetString(1523546943) + CreateRandomString(8, 97) + StringTable.GetString(1522889089);
        }
        while (System.IO.File.Exists(text));
        return text;
    }

    /// <summary>
    /// A base b of 0 picks lowercase or uppercase at random for each character. Otherwise every
    /// character is b plus a value from 0 to 25.
    /// </summary>
    private static string CreateRandomString(int a, int b) {
        char[] array;
        var flag = (b == 0);
        array = new char[a];
        for (var i = 0; i < a; i++) {
            if (flag) {
                b = ((random.Next(2) != 0) ? 97 : 65);
            }
            array[i] = CreateRandomChar(b);
        }
        return new string(array);
    }

    private static char CreateRandomChar(int a) {
        return (char)(random.Next(26) + a);
    }

    /// <summary>
    /// Reads once and retries only on an IOException with one specific HRESULT, and only when
    /// unmanaged-code permission is granted. Without that permission the original exception is
    /// rethrown; other HRESULTs are wrapped with l in the message. Up to 10 retries wait 250+550*n
    /// ms (800, 1350, ...), and the 11th failure throws.
    /// </summary>
    internal static int ReadWithRetry(System.IO.Stream a, byte[] b, int c, int g, string l) {
        var result = 0;
        var flag = false;
        var num = 0;
        do {
            try {
                result = a.Read(b, c, g);
                flag = true;
            } catch (System.IO.IOException ex) {
                var securityPermission = new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode);
                var permitted = true;
                try {
                    securityPermission.Demand();
                } catch (System.Security.SecurityException) {
                    permitted = false;
                }
                if (!permitted) {
                    throw;
                }
                if (GetHResult(ex) != 2147942433u) {
                    throw new System.IO.IOException(string.Format(StringTable.GetString(1523546926), l), ex);
                }
                num++;
                if (num > 10) {
                    throw new System.IO.IOException(string.Format(StringTable.GetString(1523546883), l, c), ex);
                }
                System.Threading.Thread.Sleep(250 + num * 550);
            }
        }
        while (!flag);
        return result;
    }

    private static uint GetHResult(System.Exception a) {
        return (uint)System.Runtime.InteropServices.Marshal.GetHRForException(a);
    }
}
