using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

#nullable disable

internal sealed class ArchiveUtil
{
    #region fields
    private static Encoding encodeEncoding = EncodingFactory.d(ResourceCache.Lookup(596898846));
    private static Encoding decodeEncoding = EncodingFactory.d(ResourceCache.Lookup(596898819));
    private static Random random = new Random();
    #endregion

    #region constructors
    private ArchiveUtil()
    {
    }
    #endregion

    #region methods
    internal static string NormalizeEntryName(string key)
    {
        if (key.StartsWith(ResourceCache.Lookup(596898935)))
        {
            key = key.Substring(2);
        }
        key = key.Replace(ResourceCache.Lookup(596898940), ResourceCache.Lookup(596706701));
        Regex re = new Regex(ResourceCache.Lookup(596898914));
        key = re.Replace(key, ResourceCache.Lookup(596898892));
        return key;
    }

    internal static string NormalizeFolderName(string key)
    {
        if (key.StartsWith(ResourceCache.Lookup(596899763)))
        {
            key = key.Substring(2);
        }
        key = key.Replace(ResourceCache.Lookup(596899768), ResourceCache.Lookup(596737477));
        Regex re = new Regex(ResourceCache.Lookup(596899758));
        key = re.Replace(key, ResourceCache.Lookup(596898892));
        return key;
    }

    /// <summary>
    /// Method converts DOS path to Relative UNIX path.
    /// </summary>
    /// <param name="name"> path string to be converted.</param>
    /// <returns>converted string.</returns>
    public static string ToForwardSlashPath(string name)
    {
        if (name == null)
            return null;

        if (name.Length < 2)
        {
            return name.Replace('\\', '/');
        }

        int idx = ((name.Length > 2) && (name[1] == ':') && (name[2] == '\\') ? 3 : 0);
        return name.Substring(idx).Replace('\\', '/');
    }

    internal static byte[] EncodeWith(string val, Encoding encoding)
    {
        return encoding.GetBytes(val);
    }

    internal static byte[] EncodeText(string val)
    {
        return EncodeWith(val, encodeEncoding);
    }

    internal static string DecodeText(byte[] val)
    {
        return DecodeWith(val, decodeEncoding);
    }

    internal static string DecodeWith(byte[] val, Encoding encoding)
    {
        return encoding.GetString(val, 0, val.Length);
    }

    internal static int ReadInt32OrZero(Stream src)
    {
        int unchecked_dword = 0; // initialized because the compiler doesn't know that try / catch will bail assigning it.

        try
        {
            unchecked_dword = ReadInt32Checked(src, ResourceCache.Lookup(596899720));
        }
        catch (ArchiveException)
        {
            // Exception just means we didn't read anything so no need to do anything here except catch it.
        }

        return unchecked_dword;
    }

    internal static int ReadInt32(Stream src)
    {
        return ReadInt32Checked(src, ResourceCache.Lookup(596899838));
    }

    private static int ReadInt32Checked(Stream src, string errorMsg)
    {
        byte[] buffer = new byte[4];
        if (src.Read(buffer, 0, buffer.Length) != buffer.Length)
        {
            throw new ArchiveException(string.Format(errorMsg, src.Position));
        }

        int len = ((buffer[3] * 256 + buffer[2]) * 256 + buffer[1]) * 256 + buffer[0];
        return len;
    }

    /// <summary>
    /// scan the input stream untill the bytes required are found or the stream is ended
    /// assumes no error in stream, i.e. a non-withstanding bytes sequince matching the value 
    /// </summary>
    protected internal static long FindSignature(Stream src, int value)
    {
        long start = src.Position;
        int bsize = 65536;
        // create the four byte finding array
        byte[] what = new byte[4];
        what[0] = (byte)(value >> 24);
        what[1] = (byte)((value & 0xff0000) >> 16);
        what[2] = (byte)((value & 0xff00) >> 8);
        what[3] = (byte)value;
        // create the buffer array
        byte[] srcbuffer = new byte[bsize];
        bool found = false;
        // scan loop
        do
        {
            // read buffer from stream starting at current pos
            int read = src.Read(srcbuffer, 0, srcbuffer.Length);
            // if reaching end return false -- no matching found
            if (read == 0)
            {
                break;
            }
            // scan the buffer
            for (int i = 0; i < read; i++)
            {
                if (srcbuffer[i] == what[3])
                {
                    // store current position
                    long storepos = src.Position;
                    // rewind back to the manipulated offset
                    src.Seek(i - read, SeekOrigin.Current);
                    found = ReadInt32OrZero(src) == value;
                    if (found) break;
                    // didn;t find the value we wanted to rewind back and continue reading from where we stoped
                    src.Seek(storepos, SeekOrigin.Begin);
                }
            }
        } while (!found);
        // check if found the signature value
        if (!found)
        {
            //rewind the stream
            src.Seek(start, SeekOrigin.Begin);
            return -1;
        }
        else
        {
            // return the sample locaitno before sginature int
            return src.Position - start - 4;
        }
    }

    internal static DateTime NormalizeDate(DateTime dt)
    {
        return dt;
    }

    internal static DateTime NormalizeTimestamp(DateTime dt)
    {
        return dt;
    }

    /// <summary>
    ///    Converts MS-DOS date and time values to a .NET DateTime value.            
    /// </summary>
    /// <remarks>
    ///   The DateTime is created in the local time zone.        
    /// </remarks>
    internal static DateTime FromDosDateTime(int dosDateTime)
    {
        // in the DOS time, seconds are stored in 2-sec intervals (i.e. if
        // the actual value of the seconds field is sec then in the 16-bit
        // unsigned integer this value is sec/2).

        // in the DOS time, the hour value is astore in 24 hour format. valid
        // values are 0 to 23. (i.e. this is standard 24 hour format).

        // in the DOS date, months are stored in 1 - 12 format and days are
        // stored 1 - 31 format. years are stored as an offset from 1980.

        int seconds, minutes, hours, day, month, year;
        DateTime dateReturn = DateTime.Now;

        if (0xFFFF == dosDateTime || 0 == dosDateTime)
        {
            return new DateTime(1995, 1, 1, 0, 0, 0, 0);
        }
        // time is stored in the low 16-bits
        short timePart = (short)dosDateTime;
        // date is stored in the high 16-bits
        short datePart = (short)((dosDateTime & 0xFFFF0000) >> 16);

        hours = (timePart & 0xF800) >> 11;
        minutes = (timePart & 0x7E0) >> 5;
        seconds = (timePart & 0x1F);

        year = (short)(((datePart & 0xFE00) >> 9)) + 1980;
        month = (datePart & 0x1E0) >> 5;
        day = (datePart & 0x1F);

        seconds *= 2;
        if (seconds >= 60)
        {
            minutes++;
            seconds = 0;
        }

        if (minutes >= 60)
        {
            hours++;
            minutes = 0;
        }

        if (hours >= 24)
        {
            day++;
            hours = 0;
        }

        var success = false;

        try
        {
            dateReturn = new DateTime(year, month, day, hours, minutes, seconds, 0);
            success = true;
        }
        catch (ArgumentOutOfRangeException)
        {
            // special case: ArgumentOutOfRangeException is thrown if 0 is
            // misinterpreted as year 1980 + offset, month 0, day 0
            // (i.e. BitConverter.ToInt32(new byte[4]))
            if (year == 1980 && month == 0 && day == 0)
            {
                try
                {
                    dateReturn = new DateTime(1980, 1, 1, hours, minutes, seconds, 0);
                    success = true;
                }
                catch (ArgumentOutOfRangeException)
                {
                    try
                    {
                        dateReturn = new DateTime(1980, 1, 1, 0, 0, 0, 0);
                        success = true;
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                    } // ensure success == false in the case of failure.
                }
            }
            else
            {
                // if it's not that special case, bring the date back into a legal range
                try
                {
                    while (year < 1980)
                    {
                        year++;
                    }

                    while (year > 2030)
                    {
                        year--;
                    }

                    while (month < 1)
                    {
                        month++;
                    }

                    while (month > 12)
                    {
                        month--;
                    }

                    while (day < 1)
                    {
                        day++;
                    }

                    while (day > 28)
                    {
                        day--;
                    }

                    while (minutes < 0)
                    {
                        minutes++;
                    }

                    while (minutes > 59)
                    {
                        minutes--;
                    }

                    while (seconds < 0)
                    {
                        seconds++;
                    }

                    while (seconds > 59)
                    {
                        seconds--;
                    }
                    dateReturn = new DateTime(year, month, day, hours, minutes, seconds, 0);
                    success = true;
                }
                catch (ArgumentOutOfRangeException) { } // ensure success == false in the case of failure.
            }
        }

        if (!success)
        {
            var dateStr = string.Format(ResourceCache.Lookup(596899637), year, month, day, hours, minutes, seconds);
            throw new AppException2(string.Format(ResourceCache.Lookup(596899589), dateStr));
        }

        return dateReturn;
    }

    /**
	 * Converts DateTime to DOS Date/Time format.
	 * 
	 * @param time
	 *            Date/Time value.
	 * @return DOS Date/Time value.
	 */
    internal static int ToDosDateTime(DateTime time)
    {
        time = time.ToLocalTime();
        time = NormalizeTimestamp(time);
        ushort datePart = (ushort)((time.Day & 0x1F) | ((time.Month << 5) & 0x1E0) | (((time.Year - 1980) << 9) & 0xFE00));
        ushort timePart = (ushort)((time.Second / 2 & 0x1F) | ((time.Minute << 5) & 0x7E0) | ((time.Hour << 11) & 0xF800));
        return datePart << 16 | timePart;
    }
    #endregion

    #region static methods
    public static string CreateTempFileName()
    {
        var fileName = ResourceCache.Lookup(596899667) + RandomString(8, 97) + ResourceCache.Lookup(596706722);
        while (File.Exists(fileName))
        {
            fileName = ResourceCache.Lookup(596899667) + RandomString(8, 97) + ResourceCache.Lookup(596706722);
        }

        return fileName;
    }

    /// <summary>
    /// Generates random alphebetic string that is fixed size,containing lower and upercase only.No numbers or symbols. 
    /// </summary>
    /// <returns>A random string.</returns>
    private static string RandomString(int size, int base_char)
    {
        bool build_mixed = (base_char == 0);
        char[] result = new char[size];
        for (int i = 0; i < size; i++)
        {
            if (build_mixed)
            {
                base_char = (random.Next(2) == 0 ? 65 : 97); /* 0 = UPPERCASE, 1 = lowercase */
            }
            result[i] = RandomChar(base_char);
        }
        return new string(result);
    }

    private static char RandomChar(int baseChar)
    {
        return (char)(random.Next(26) + baseChar);
    }

    internal static int ReadWithRetry(Stream stream, byte[] buffer, int offset, int count, string filename)
    {
        int retval = 0;
        bool break_out = false;
        int retryCount = 0;
        do
        {
            try
            {
                retval = stream.Read(buffer, offset, count);
                break_out = true;
            }
            catch (System.IO.IOException ex)
            {
                if (GetHResult(ex) != 0x80070021)
                    throw new System.IO.IOException(string.Format(ResourceCache.Lookup(596899648), filename), ex);
                else
                {
                    retryCount++;
                    if (retryCount > 10)
                        throw new System.IO.IOException(string.Format(ResourceCache.Lookup(596899495), filename, offset), ex);
                    else
                        Thread.Sleep(250 + (retryCount * 550));
                }
            }
        } while (!break_out);

        return retval;
    }

    private static uint GetHResult(Exception exc)
    {
        return (uint)System.Runtime.InteropServices.Marshal.GetHRForException(exc);
    }
    #endregion
}
