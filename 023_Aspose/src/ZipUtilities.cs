/*
 * Static helpers for archive handling. They cover path and entry-name normalisation, text
 * conversion with two encodings looked up once by name, and little-endian 32-bit reads. They also
 * scan a seekable stream for a 4-byte signature, convert between DateTime and packed DOS date-time
 * values, build random temporary file names, and retry reads on one I/O error. FindSignature
 * builds on ReadSignatureOrZero, which shares the 4-byte reader with ReadInt32.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

/// <summary>
/// Static helper methods for internal utility functions of this library
/// </summary>
internal sealed class ZipUtilities
{
    private ZipUtilities()
    {
    }

    /// <summary>
    /// Both encodings are resolved once, at type initialisation; GetDefaultBytes encodes with the
    /// first and DecodeDefault decodes with the second.
    /// </summary>
    private static readonly Encoding defaultEncoding = Encodings.GetEncodingByName(ResourceStrings.GetString(-1405810653));
    private static readonly Encoding decodeEncoding = Encodings.GetEncodingByName(ResourceStrings.GetString(-1405810636));

    internal static string NormalizePath(string stringUniversal)
    {
        if (stringUniversal.StartsWith(ResourceStrings.GetString(-1405810632)))
        {
            stringUniversal = stringUniversal.Substring(2);
        }

        stringUniversal = stringUniversal.Replace(ResourceStrings.GetString(-1405810623), ResourceStrings.GetString(-1405616270));
        var regex = new Regex(ResourceStrings.GetString(-1405810601));
        stringUniversal = regex.Replace(stringUniversal, ResourceStrings.GetString(-1405810575));
        return stringUniversal;
    }

    internal static string NormalizeEntryName(string name)
    {
        if (name.StartsWith(ResourceStrings.GetString(-1405810300)))
        {
            name = name.Substring(2);
        }

        name = name.Replace(ResourceStrings.GetString(-1405810291), ResourceStrings.GetString(-1405648651));
        var regex = new Regex(ResourceStrings.GetString(-1405810285));
        name = regex.Replace(name, ResourceStrings.GetString(-1405810575));
        return name;
    }

    /// <summary>
    /// Internal use; converts a standard file reference path to universal file naming convention by swapping the
    /// backslashes. Also removes Windows drive letter.
    /// </summary>
    public static string ToForwardSlashes(string path)
    {
        if (string.IsNullOrEmpty(path) || path.Length == 0) { return path; }

        if (path.Length < 2) { return path.Replace('\\', '/'); }

        // The drive part is dropped only in the letter-colon-backslash form: C:\dir\a.txt becomes
        // dir/a.txt, while C:dir keeps its drive.
        var p = (path.Length > 2) && (path[1] == ':') && (path[2] == '\\') ? path.Substring(3) : path;

        return p.Replace('\\', '/');
    }

    /// <summary>
    /// Internal use; converts a text string into an array of bytes using the encoding specified.
    /// </summary>
    internal static byte[] GetBytes(string text, Encoding encoding)
    {
        return encoding.GetBytes(text);
    }

    /// <summary>
    /// Internal use; Converts a text string into raw bytes using the library's default encoding
    /// </summary>
    internal static byte[] GetDefaultBytes(string text)
    {
        return GetBytes(text, defaultEncoding);
    }

    /// <summary>
    /// Internal use; Converts a raw byte array into text using the library's default decoding
    /// </summary>
    internal static string DecodeDefault(byte[] raw)
    {
        return Decode(raw, decodeEncoding);
    }

    /// <summary>
    /// Internal use; Converts a raw byte array into text using the encoding specified
    /// </summary>
    internal static string Decode(byte[] raw, Encoding encoding)
    {
        return encoding.GetString(raw, 0, raw.Length);
    }

    internal static int ReadSignatureOrZero(Stream stream)
    {
        var length = 0;
        try
        {
            // A short read makes the shared reader throw DecodeException, which is swallowed here.
            // A result of 0 therefore means fewer than four bytes were left, and the position has
            // still moved past those bytes.
            length = RecordSignature(stream, ResourceStrings.GetString(-1405810243));
        }
        catch (DecodeException)
        {
        }
        return length;
    }

    internal static int ReadInt32(Stream stream)
    {
        return RecordSignature(stream, ResourceStrings.GetString(-1405810237));
    }

    private static int RecordSignature(Stream stream, string message)
    {
        var data = new byte[4];
        if (stream.Read(data, 0, data.Length) != data.Length)
        {
            throw new DecodeException(string.Format(message, stream.Position));
        }

        // Little-endian: bytes 01 02 03 04 give 0x04030201. In the default unchecked context, a
        // top byte of 0x80 or more wraps to a negative int with the same bit pattern.
        return (((((data[3] * 256) + data[2]) * 256) + data[1]) * 256) + data[0];
    }

    protected internal static long FindSignature(Stream stream, int signature)
    {
        var startPosition = stream.Position;
        var bufferSize = 65536;

        var signatureBytes = new byte[4];
        // Index 3 holds the low byte, which comes first in the stream in little-endian order, so
        // it is the byte scanned for.
        signatureBytes[0] = (byte)(signature >> 24);
        signatureBytes[1] = (byte)((signature & 0xFF0000) >> 16);
        signatureBytes[2] = (byte)((signature & 0xFF00) >> 8);
        signatureBytes[3] = (byte)(signature & 0xFF);

        var buffer = new byte[bufferSize];

        var found = false;
        do
        {
            var bytesRead = stream.Read(buffer, 0, buffer.Length);
            if (bytesRead == 0)
            {
                break;
            }
            for (var index = 0; index < bytesRead; index++)
            {
                if (buffer[index] != signatureBytes[3]) { continue; }
                var position = stream.Position;
                // Steps back from the end of the buffered block to the candidate byte, so the
                // 4-byte read also matches a signature that straddles two buffers.
                stream.Seek(index - bytesRead, SeekOrigin.Current);
                found = ReadSignatureOrZero(stream) == signature;
                if (found)
                {
                    break;
                }

                // On a mismatch, return to the end of the block so the stream stays in step with
                // the buffer for the next candidate and the next Read.
                stream.Seek(position, SeekOrigin.Begin);
            }
        }
        while (!found);

        // On success the stream sits just past the signature. For a scan starting at 100 with the
        // signature at 150, the position is 154 and the result is 50.
        if (!found)
        {
            // Couldn't find the signature, set us back to the previous position and bail
            stream.Seek(startPosition, SeekOrigin.Begin);
            return -1;
        }

        // We found it, return the position of the signature
        return stream.Position - startPosition - 4;
    }

    internal static DateTime NormalizeDateTime(DateTime datetime)
    {
        return datetime;
    }

    internal static DateTime NormalizeDateTimeOnce(DateTime datetime)
    {
        return datetime;
    }

    /// <summary>
    /// Internal use; Converts a Microsoft Dos Time to a .NET <see cref="DateTime"/> object.
    /// </summary>
    internal static DateTime DosToDateTime(int dateTime)
    {
        if ((dateTime == 0xFFFF) || (dateTime == 0))
        {
            return new DateTime(1995, 1, 1, 0, 0, 0);
        }

        var time = (short)dateTime;
        // High word: year offset from 1980 in bits 9-15, month in bits 5-8, day in bits 0-4. Low
        // word: hour in bits 11-15, minute in bits 5-10, halved seconds in bits 0-4.
        var date = (short)((dateTime & 0xFFFF0000) >> 16);

        var year = 1980 + ((date & 0xFE00) >> 9);
        var month = (date & 0x1E0) >> 5;
        var day = date & 0x1F;

        // Seconds are stored in 2 second intervals
        var hour = (time & 0xF800) >> 11;
        // Example: time word 0x6B4F gives hour 13, minute 26 and 15 × 2 = 30 seconds.
        var minute = (time & 0x7E0) >> 5;
        var second = (time & 0x1F) * 2;

        // Seconds can reach 62, minutes 63 and hours 31. Each overflow carries one unit up and
        // resets the field to 0, so hour ends in 0..23.
        if (second >= 60)
        {
            minute++;
            second = 0;
        }
        if (minute >= 60)
        {
            hour++;
            minute = 0;
        }
        if (hour >= 24)
        {
            day++;
            hour = 0;
        }

        var result = DateTime.Now;
        var succeeded = false;
        try
        {
            result = new DateTime(year, month, day, hour, minute, second);
            succeeded = true;
        }
        catch (ArgumentOutOfRangeException)
        {
            // An all-zero date word gives month 0 and day 0. It becomes January 1 of 1980, keeping
            // the time if valid and using midnight otherwise.
            if ((year == 1980) && (month == 0) && (day == 0))
            {
                try
                {
                    result = new DateTime(1980, 1, 1, hour, minute, second);
                    succeeded = true;
                }
                catch (ArgumentOutOfRangeException)
                {
                    try
                    {
                        result = new DateTime(1980, 1, 1);
                        succeeded = true;
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                    }
                }
            }
            else
            {
                try
                {
                    // Otherwise each field is stepped into range: year 1980-2030, month 1-12, day
                    // 1-28 (valid in every month), and minute and second 0-59.
                    for (; year < 1980; year++)
                    {
                    }
                    for (; year > 2030; year--)
                    {
                    }
                    for (; month < 1; month++)
                    {
                    }
                    for (; month > 12; month--)
                    {
                    }
                    for (; day < 1; day++)
                    {
                    }
                    for (; day > 28; day--)
                    {
                    }
                    for (; minute < 0; minute++)
                    {
                    }
                    for (; minute > 59; minute--)
                    {
                    }
                    for (; second < 0; second++)
                    {
                    }
                    for (; second > 59; second--)
                    {
                    }

                    result = new DateTime(year, month, day, hour, minute, second);
                    succeeded = true;
                }
                catch (ArgumentOutOfRangeException)
                { }
            }
        }

        if (!succeeded)
        {
            var text = string.Format(ResourceStrings.GetString(-1405810426), year, month, day, hour, minute, second);
            throw new InvalidDateException(string.Format(ResourceStrings.GetString(-1405810378), text));
        }

        return result;
    }

    /// <summary>
    /// Internal use; Converts a .NET <see cref="DateTime"/> to a Microsoft Dos Time.
    /// </summary>
    internal static int ToDosTime(DateTime value)
    {
        // Converts to local time first, so a UTC input is stored as local clock time.
        value = value.ToLocalTime();
        value = NormalizeDateTimeOnce(value);

        // The year offset is masked to 7 bits, so years past 2107 wrap. Only seconds / 2 is
        // stored, so 13:26:31 packs to 0x6B4F and decodes as 13:26:30.
        var date = (ushort)(((value.Day & 0x1F) | ((value.Month << 5) & 0x1E0)) |
                          (((value.Year - 1980) << 9) & 0xFE00));
        var time = (ushort)(((value.Second / 2 & 0x1F) | ((value.Minute << 5) & 0x7E0)) |
                          (((value.Hour << 11) & 0xF800)));

        // A date word of 0x8000 or more makes the returned int negative.
        return (date << 16) | time;
    }

    public static string CreateTempFileName()
    {
        string result;
        do
        {
            // Draws new names until none exists on disk; base 97 gives eight lowercase letters.
            result = ResourceStrings.GetString(-1405810332) + RandomString(8, 97) + ResourceStrings.GetString(-1405616309);
        } while (File.Exists(result));
        return result;
    }

    /// <summary>
    /// Internal use; Generates a random string with the given length
    /// </summary>
    /// <param name="size">Size of the string</param>
    /// <param name="baseChar">Code of the first letter of the alphabet to use; 0 mixes upper and lower case</param>
    private static string RandomString(int size, int baseChar)
    {
        var mixedCase = baseChar == 0;
        var builder = new char[size];
        for (var index = 0; index < size; index++)
        {
            if (mixedCase)
            {
                baseChar = RandomNumberGenerator.GetInt32(2) == 0 ? 65 : 97;
            }

            builder[index] = RandomChar(baseChar);
        }

        return new string(builder);
    }

    /// <summary>
    /// Internal use; Generates a random character
    /// </summary>
    private static char RandomChar(int baseChar)
    {
        // GetInt32(26) returns 0..25, so the result is one of the 26 letters starting at baseChar.
        return (char)(RandomNumberGenerator.GetInt32(26) + baseChar);
    }

    internal static int ReadWithRetry(Stream stream, byte[] buffer, int start, int needed, string fileName)
    {
        var num = 0;
        var retried = false;
        var retryCount = 0;

        do
        {
            // retried is set only after Read returns, so the loop ends on the first call that does
            // not throw. Its count is returned and may be less than needed.
            try
            {
                num = stream.Read(buffer, start, needed);
                retried = true;
            }
            catch (IOException ex)
            {
                uint hresult = GetHResult(ex);
                switch (hresult)
                {
                    case 2147942433U:
                        // Retried up to 10 times, and the 11th failure throws. Waits grow as 250 +
                        // 550 × attempt, from 800 ms to 5750 ms, 32.75 s in all.
                        retryCount++;
                        if (retryCount > 10)
                        {
                            throw new IOException(string.Format(ResourceStrings.GetString(-1405810040), fileName, start), ex);
                        }

                        Thread.Sleep(250 + (retryCount * 550));
                        break;
                    default:
                        throw new IOException(string.Format(ResourceStrings.GetString(-1405810315), fileName), ex);
                }
            }
        }
        while (!retried);

        return num;
    }

    private static uint GetHResult(Exception ex)
    {
        // The cast reinterprets the int HRESULT as unsigned so it compares with the unsigned case
        // label.
        return (uint)Marshal.GetHRForException(ex);
    }
}
