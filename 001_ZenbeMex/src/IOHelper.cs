using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

/// <summary>
/// This class helps in reading binary data and use of strings.
/// </summary>
internal sealed class IOHelper
{
    /// <summary>
    /// Used only for encoding in GetPrimaryBytes; decoding in GetSecondaryString uses UTF-8, so the
    /// two directions do not share a code page.
    /// </summary>
    private static Encoding _ansi = Encoding.GetEncoding(857);
    private static Encoding _utf8 = Encoding.GetEncoding("utf-8");

    /// <summary>
    /// One shared generator serves every NextRandom call, and each call draws four fresh bytes from
    /// it.
    /// </summary>
    private static readonly IByteWriter _randomProvider = CryptoBridge.CreateKeyWrap(AlgorithmKind.SecureRandom);

    private IOHelper() { }

    internal static string NormalizeEntryName(string filename)
    {
        // Eliminate leading double slashes
        string result = filename.StartsWith("//", StringComparison.Ordinal) ? filename.Substring(2) : filename;

        // handle double-slashes in the filename.
        result = result.Replace("//", "/");
        // Collapses any remaining run of slashes to one. The Replace above alone turns "a///b"
        // into "a//b"; this step makes it "a/b".
        Regex rx = new Regex("(/+)");
        result = rx.Replace(result, "/");

        return result;
    }

    internal static string NormalizeLocalName(string filename)
    {
        // Eliminate leading double slashes
        string result = filename.StartsWith("//", StringComparison.Ordinal) ? filename.Substring(2) : filename;

        // handle double-slashes in the filename.
        result = result.Replace("//", "/");
        // Same slash collapsing as in NormalizeEntryName.
        Regex rx = new Regex("(/+)");
        result = rx.Replace(result, "/");

        return result;
    }

    public static string ToForwardSlashes(string path)
    {
        if (path == null || path.Length == 0) return path;

        if (path.Length < 2)
            return path.Replace('\\', '/');

        // A drive prefix such as "C:\" is dropped before slashes are flipped, so "C:\a\b" becomes
        // "a/b". A bare "C:" is too short to match and keeps its colon.
        bool isWin = path.Length > 2 && path[1] == ':' && path[2] == '\\';
        return (isWin ? path.Substring(3) : path).Replace('\\', '/');
    }

    //
    // General Conversions
    //

    internal static byte[] GetBytes(string input, Encoding codePage)
    {
        return codePage.GetBytes(input);
    }

    internal static byte[] GetPrimaryBytes(string input)
    {
        return GetBytes(input, _ansi);
    }

    internal static string GetSecondaryString(byte[] input)
    {
        return DecodeBytes(input, _utf8);
    }

    internal static string DecodeBytes(byte[] input, Encoding codePage)
    {
        return codePage.GetString(input, 0, input.Length);
    }

    //
    // 32 bit conversions
    //

    internal static int ReadSignatureOrZero(Stream input)
    {
        // Returns 0 instead of throwing when fewer than four bytes come back. The stream still
        // advances by whatever was read.
        int result = 0;
        try
        {
            result = ReadInt32LE(input, "Failed to read 4 byte Integer from position '{0}'.");
        }
        catch (EndOfStreamException2) { }
        return result;
    }

    internal static int ReadUInt32(Stream input)
    {
        return ReadInt32LE(input, "Failed to read 4 byte Integer from at offset '{0}'.");
    }

    private static int ReadInt32LE(Stream input, string exMessage)
    {
        byte[] integer = new byte[4];
        if (input.Read(integer, 0, integer.Length) != integer.Length)
            throw new EndOfStreamException2(string.Format(exMessage, input.Position));

        // Little-endian, so the first byte is least significant: bytes 01 02 00 00 give 0x0201 =
        // 513. If the top bit of the fourth byte is set, the result wraps to a negative int in the
        // default unchecked context.
        return ((integer[3] * 256 + integer[2]) * 256 + integer[1]) * 256 + integer[0];
    }

    //
    // Search for 32 bit integer from a given position.
    //
    protected internal static long FindSignature(Stream input, int key)
    {
        //Current position
        long originalPosition = input.Position;


        //BUFFER_SIZE = 65536 (64KB)
        int BUFFER_SIZE = 1 << 16;

        //Byte representation for the key.
        byte[] fragment = new byte[4] {(byte) (key >> 24),(byte) ((key & 0xff0000) >> 16),
		(byte) ((key & 0xff00) >> 8),(byte) key};

        byte[] buffer = new byte[BUFFER_SIZE];

        // Set only when a full four-byte match is confirmed, and it ends both loops.
        bool loop = false;
        int i;

        do
        {
            int stepper = input.Read(buffer, 0, buffer.Length);
            if (stepper == 0) break;
            for (i = 0; i < stepper; i++)
            {
                //Last byte of the fragment is checked in order to reduce number of memory read.
                if (buffer[i] == fragment[3])
                {
                    long now = input.Position;

                    // The position is past the end of the buffer just read, so seeking back by
                    // (stepper - i) lands on the candidate byte.
                    input.Seek(i - stepper, SeekOrigin.Current);

                    //This will do the actual reading of 4 bytes.
                    loop = ReadSignatureOrZero(input) == key;
                    if (loop) break;

                    // No match here, so return to the end of the current buffer and resume the
                    // scan where it left off.
                    input.Seek(now, SeekOrigin.Begin);
                }
            }
        } while (!loop);

        if (!loop)
        {
            // Not found: the starting position is restored and -1 is returned.
            input.Seek(originalPosition, SeekOrigin.Begin);
            return -1;
        }
        // On a match the stream is left just past the signature. The result is the signature's
        // offset from the start of the search: one beginning 10 bytes in gives 14 - 4 = 10.
        return input.Position - originalPosition - 4;
    }

    //
    // DateTime checks
    //

    //This is intentionally made "doing nothing".
    internal static DateTime PassThroughDate(DateTime value)
    {
        return value;
    }

    internal static DateTime PassThroughLocalDate(DateTime value)
    {
        return value;
    }

    /// <summary>
    /// The high 16 bits hold the date (year-1980 in 7 bits, month in 4, day in 5) and the low 16
    /// bits the time (hour in 5, minute in 6, seconds/2 in 5). For example, a date half of 0x2821
    /// gives year 1980 + 20, month 1, day 1.
    /// </summary>
    internal static DateTime FromDosDateTime(int value)
    {

        //0xFFFF and 0 indicates last modified date is not used.
        if (value == unchecked((int)0xFFFF) || value == 0)
            return new DateTime(1995, 1, 1, 0, 0, 0, 0);

        //convert to short. Break in to two segments. lsb(time) - msb(date)
        short shortValue = (short)(value);
        short date = (short)((value & 0xFFFF0000L) >> 16);

        //convert to values
        int year = 1980 + ((date & 0xFE00) >> 9); //All 7 bits has year value
        int mon = (date & 0x1E0) >> 5; //4 bits
        int day = (date & 0x1F); //5 bits
        int hr = (shortValue & 0xF800) >> 11; //5 bits
        int min = (shortValue & 0x7E0) >> 5; //6 bits
        int sec = (shortValue & 0x1F) * 2; //5 bits (2 secs resolution)

        // Seconds can decode as up to 31*2 = 62 and minutes up to 63, so overflow is carried
        // upward. Hours of 24 or more become 0 and advance the day. A carried day may still exceed
        // the month's length; the fallback below handles that.
        if (sec >= 60)
        {
            min++;
            sec = 0;
        }
        if (min >= 60)
        {
            hr++;
            min = 0;
        }
        if (hr >= 24)
        {
            day++;
            hr = 0;
        }

        DateTime cal = DateTime.Now;
        bool success = false;

        try
        {
            cal = new DateTime(year, mon, day, hr, min, sec, 0);
            success = true;
        }
        catch (ArgumentOutOfRangeException)
        {

            //For min date in zip.
            if (year == 1980 && mon == 0 && day == 0)
            {
                // An all-zero date half with a nonzero time decodes to month 0 and day 0. It maps
                // to January 1, keeping the time only if it is valid.
                try
                {
                    cal = new DateTime(1980, 1, 1, hr, min, sec, 0);
                    success = true;
                }
                catch (ArgumentOutOfRangeException)
                {
                    try
                    {
                        cal = new DateTime(1980, 1, 1, 0, 0, 0, 0);
                        success = true;
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                    }
                }
            }
            else
            {
                //Out of range may be for a year not between 1980 and 2030.

                //year
                while (year < 1980) year++;
                while (year > 2030) year--;

                //month
                while (mon < 1) mon++;
                while (mon > 12) mon--;

                //day
                while (day < 1) day++;
                while (day > 28) day--;

                //min
                while (min < 0) min++;
                while (min > 59) min--;

                //sec
                while (sec < 0) sec++;
                while (sec > 59) sec--;

                // Day is clamped to 28 above so it is valid in every month. Hours need no clamp
                // because the carry already keeps them below 24.
                try
                {
                    cal = new DateTime(year, mon, day, hr, min, sec, 0);
                    success = true;
                }
                catch (ArgumentOutOfRangeException) { }
            }
        }

        // Reached only when every attempt above has failed.
        if (!success)
        {
            string original = string.Format("y-m-d hh:mm:ss -> {0}-{1}-{2} {3}:{4}:{5} 0", year, mon, day, hr, min, sec);
            throw new DateRangeException(string.Format("Can not interpret the date '{0}'. Seems Date value is wrong.", original));

        }

        return cal;

    }

    /// <summary>
    /// Encodes in local time. Seconds are halved, so 59 is stored as 29 and decodes as 58. Years
    /// from 2044 set bit 31 and make the result negative. Years outside 1980..2107 are masked and
    /// do not round-trip.
    /// </summary>
    internal static int ToDosDateTime(DateTime value)
    {
        value = value.ToLocalTime();
        value = PassThroughLocalDate(value);

        //encode date
        //*******YYYYYYYMMMMDDDDD
        ushort date = (ushort)((value.Day & 0x1F) | (((value.Month) << 5) & 0x1E0) | (((value.Year - 1980) << 9) & 0xFE00));

        //encode time
        //******hhhhhmmmmmm-sssss
        ushort time = (ushort)((value.Second / 2 & 0x1F) | ((value.Minute << 5) & 0x7E0) | ((value.Hour << 11) & 0xF800));



        //Dates are serialized with the date in the high 2 bytes, and time in the lower 2 bytes.
        return (date << 16) | time;

    }

    //
    // temp file
    //

    public static string CreateTempFileName()
    {

        //file name
        String tempFile;

        //This is not totally thread safe. But the time taken to re-generate a temp file
        //is negligible.
        do
        {
            // Eight lowercase letters: offset 97 plus NextRandom(26) spans 'a' through 'z'. The
            // leading slash roots the path at the current drive.
            tempFile = "/" + GetRandomString(8, 97) + ".temp";
        } while (File.Exists(tempFile));

        return tempFile;
    }

    //
    // Random string and int
    //
    private static string GetRandomString(int size, int offset)
    {
        // An offset of 0 means mixed case: each character picks 65 or 97 at random. Any other
        // offset is used as given.
        bool caps = offset == 0;

        char[] buffer = new char[size];
        for (int i = 0; i < size; i++)
        {
            if (caps) offset = NextRandom(2) == 0 ? 65 : 97;
            buffer[i] = NextChar(offset);
        }
        return new string(buffer);
    }

    private static char NextChar(int offset)
    {
        return ((char)(NextRandom(26) + offset));
    }

    internal static int NextRandom(int size)
    {
        byte[] km = new byte[4];
        _randomProvider.Write(km);

        // Yields 0 to size - 1, and size must be positive or the modulo throws.
        return Math.Abs(BitConverter.ToInt32(km, 0)) % size;
    }

    //IOException: The process cannot access the file because another process has locked a portion of the file.
    internal static int ReadWithRetry(Stream input, byte[] buffer, int offset, int len, string desc)
    {

        int readLen = 0;
        bool success = false;
        int tryCount = 0;
        SecurityPermission permission;

        // Allow only 10 attempts.
        while (!success)
        {
            try
            {
                readLen = input.Read(buffer, offset, len);
                success = true;
            }
            catch (IOException ex)
            {
                // Only the lock-violation HRESULT is retried, and only when unmanaged-code
                // permission is granted. Any other IOException is wrapped or rethrown at once.
                permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
                bool permitted = true;
                try
                {
                    permission.Demand();
                }
                catch (System.Security.SecurityException)
                {
                    permitted = false;
                }
                if (permitted)
                {
                    if (IOHelper.GetHResult(ex) != 0x80070021u)
                    {
                        // 0x80070021: The process cannot access the file because another process has locked a portion of the file.
                        throw new IOException(
                            string.Format("Could not read processed file '{0}' to complete the process", desc), ex);

                    }
                    // Up to 10 retries follow the first failed read, and the eleventh failure
                    // throws.
                    tryCount++;
                    if (tryCount > 10)
                    {
                        throw new IOException(
                           string.Format("Could not read processed file '{0}' to complete the process; Read length: {1}", desc, offset), ex);
                    }
                    // The wait grows linearly: 800 ms after the first failure and 5750 ms after
                    // the tenth, 32.75 s in total.
                    Thread.Sleep(250 + (tryCount * 550));
                }
                else
                {
                    throw;
                }
            }
        }

        // This may be less than len, because a successful short read is not retried.
        return readLen;

    }

    private static uint GetHResult(Exception e)
    {
        return (uint)Marshal.GetHRForException(e);
    }
}
