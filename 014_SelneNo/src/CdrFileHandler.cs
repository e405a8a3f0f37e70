using System;
using System.IO;
using SelneNo;

internal sealed class CdrFileHandler : ImageFormatHandler
{
    public override FileFormat SupportedFormat => FileFormat.Cdr;

    /// <summary>
    /// Reads the header expecting Cdr structure.
    /// If the stream is a zip archive, the header is read from its content entry.
    /// </summary>
    /// <param name="stream">Stream to be read from. Should be positioned at the beginning of the file</param>
    /// <param name="version">The version value. Result is valid only if the method returns true</param>
    /// <returns>Whether the stream is readable format</returns>
    public static bool TryGetVersion(Stream stream, out int version)
    {
        version = 0;
        byte[] array;
        bool flag = false;
        // The start position is kept so the zip reader can reopen the stream from the same offset.
        var position = stream.Position;
        if (ReadHeader(stream, out array))
        {
            // A leading local-file-header signature marks a zip container, and the header is then
            // taken from its content entry.
            var flag2 = BitConverter.ToInt32(array, 0) == 67324752;
            if (flag2)
            {
                try
                {
                    stream.Seek(position, SeekOrigin.Begin);
                    using (var archive = new ZipArchiveReader(stream))
                    {
                        var contentEntry = FindContentEntry(archive);
                        if (contentEntry != null)
                        {
                            using (var entryStream = contentEntry.GetStream())
                            {
                                // The entry's first bytes reuse the header buffer, so the same
                                // RIFF check runs on the inner content.
                                entryStream.Read(array, 0, array.Length);
                                flag = TryGetVersion(array, out version);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            else
            {
                flag = TryGetVersion(array, out version);
            }
        }
        return flag;
    }

    /// <summary>
    /// Reads the header expecting Cdr structure.
    /// </summary>
    /// <param name="array">Array from the beginning of the file</param>
    /// <param name="version">The version value. Result is valid only if the method returns true</param>
    /// <returns>Whether the stream is readable format</returns>
    public static bool TryGetVersion(byte[] array, out int version)
    {
        version = 0;
        if (array.Length < 12)
        {
            return false;
        }

        int num1 = BitConverter.ToInt32(array, 0);
        // The first four bytes must be the RIFF tag.
        if (num1 != (int)0x46464952)
        {
            return false;
        }

        // Only the lower three bytes of the form type are compared, in upper or lower case or with
        // only the last letter lower-cased; the fourth byte carries the version.
        num1 = BitConverter.ToInt32(array, 8) & 0xFFFFFF;
        if (num1 != (int)0x524443 && num1 != (int)0x724443 && num1 != (int)0x726463)
        {
            return false;
        }
        var b = array[11];

        return IsSupportedVersion(b, out version);
    }

    public static bool IsSupportedVersion(byte versionByte, out int version)
    {
        int num2 = GetDigitValue(versionByte);
        int num1 = num2;
        version = num2;
        // A zero digit value means the version byte is unsupported.
        return (num1 > 0);
    }

    public static int GetDigitValue(byte c)
    {
        int num1;
        // A space counts as 300; '1'–'9' map to 100–900; from 'A' upward the value is 100·(c −
        // 55), so 'A' gives 1000.
        if (c == 32)
        {
            num1 = 300;
        }
        else
        {
            if (c < 49)
            {
                num1 = 0;
            }
            else
            {
                if (c < 58)
                {
                    num1 = 100*(c - 48);
                }
                else
                {
                    if (c < 65)
                    {
                        num1 = 0;
                    }
                    else
                    {
                        num1 = 100*(c - 55);
                    }
                }
            }
        }
        return num1;
    }

    public static bool TryFindContentEntry(ZipArchiveReader archive, out string resultName)
    {
        var name = ResourceStrings.GetString(-1713811201);
        if (!archive.Exists(name))
        {
            // Falls back to a second entry name when the first is absent.
            name = ResourceStrings.GetString(-1713811226);
        }
        var flag = archive.Exists(name);
        resultName = flag ? name : null;

        return flag;
    }

    public override bool IsRecognized(Stream stream)
    {
        int version;
        return TryGetVersion(stream, out version);
    }

    public override bool IsRecognized(byte[] array)
    {
        int version;
        return TryGetVersion(array, out version);
    }

    private static ZipEntryReader FindContentEntry(ZipArchiveReader archive)
    {
        string entryName;
        return TryFindContentEntry(archive, out entryName) ? archive.Open(entryName) : null;
    }
}
