using SelneNo;
using System;
using System.IO;

/// <summary>
/// Cdr file format handler.
/// </summary>
internal sealed class CdrFormatHelper : ImageFormatDescriptor
{
    /// <summary>
    /// Gets the format of this Image Handler
    /// </summary>
    public override FileFormat SupportedFormat => FileFormat.Cdr;

    /// <summary>
    /// Determines whether the stream holds a CDR image, directly or inside a zip container.
    /// </summary>
    /// <param name="stream">The image data as stream.</param>
    /// <param name="version">The CDR version value.</param>
    /// <returns>True when container is CDR</returns>
    public static bool IsCdr(System.IO.Stream stream, out int version)
    {
        version = 0;
        byte[] headerBytes;
        bool result = false;
        // Kept so a zip container can be reread from where the header starts.
        var initialPosition = stream.Position;
        if (ReadHeaderBytes(stream, out headerBytes))
        {
            // Zip local-file-header signature: the header is looked up inside the archive instead.
            if (BitConverter.ToInt32(headerBytes, 0) == 0x04034b50)
            {
                // Any failure while reading the archive leaves the result false.
                try
                {
                    // The archive reader must start at the zip signature, not after the bytes
                    // already read.
                    stream.Seek(initialPosition, SeekOrigin.Begin);
                    using var current = new ArchiveReader(stream);
                    var zipItem = GetCdrEntry(current);
                    if (zipItem != null)
                    {
                        using var memstream = zipItem.OpenStream();
                        // The entry's first bytes overwrite headerBytes and are checked as a plain
                        // CDR header.
                        memstream.Read(headerBytes, 0, headerBytes.Length);
                        result = IsCdr(headerBytes, out version);
                    }
                }
                catch
                {
                }
            }
            else
            {
                result = IsCdr(headerBytes, out version);
            }
        }

        return result;
    }

    /// <summary>
    /// Is CDR image format.
    /// </summary>
    /// <param name="bytes">The header bytes.</param>
    /// <param name="version">The CDR version value.</param>
    /// <returns>True if valid.</returns>
    public static bool IsCdr(byte[] bytes, out int version)
    {
        version = 0;
        // At least 12 bytes are needed: a four-byte signature, a second four-byte value, then
        // three identifying bytes and a version mark.
        if (bytes.Length < 12)
        {
            return false;
        }
        int headerPart = BitConverter.ToInt32(bytes, 0);
        if (headerPart != 0x46464952)
        {
            return false;
        }
        BitConverter.ToInt32(bytes, 4);
        // Only the low three bytes of the third value are compared, and three values are accepted.
        // Its top byte, bytes[11], is the version mark.
        headerPart = BitConverter.ToInt32(bytes, 8) & 0xffffff;
        if (headerPart != 0x524443 && headerPart != 0x724443 && headerPart != 0x726463)
        {
            return false;
        }
        return TryGetVersion(bytes[11], out version);
    }

    /// <summary>
    /// Gets the version value from mark.
    /// </summary>
    /// <param name="mark">The mark.</param>
    /// <param name="version">The CDR version value.</param>
    /// <returns>True if the mark gives a positive value.</returns>
    public static bool TryGetVersion(byte mark, out int version)
    {
        // Any mark that maps to 0 rejects the header.
        int value = GetVersionValue(mark);
        return (version = value) > 0;
    }

    /// <summary>
    /// Calculates the CDR version value by its mark.
    /// </summary>
    /// <param name="mark">The mark.</param>
    /// <returns>Version value.</returns>
    public static int GetVersionValue(byte mark)
    {
        int result;
        // Space gives 300 and '1' to '9' give 100 to 900. 'A' gives 1000 and each later byte adds
        // 100. '0', other bytes below it and ':' to '@' give 0.
        switch (mark)
        {
            // 0x20 or space
            case 0x20:
                result = 300;
                break;

            default:
                if (mark < 0x31)
                {
                    result = 0;
                }

                else if (mark < 0x3A)
                {
                    // Digits from 1 to 9
                    result = 100 * (mark - '0');
                }

                else if (mark < 0x41)
                {
                    result = 0;
                }
                else
                {
                    // Letters from A on
                    result = 100 * (mark - '7');
                }

                break;
        }

        return result;
    }

    public static bool TryFindEntry(ArchiveReader archive, out string path)
    {
        // The first path is preferred, and the second is tried only when the first is absent. path
        // is null when neither exists.
        string path1 = StringDecoder.DecodeString(312514346);
        if (!archive.ContainsPath(path1))
            path1 = StringDecoder.DecodeString(312514357);
        bool flag = archive.ContainsPath(path1);
        path = flag ? path1 : null;
        return flag;
    }


    /// <summary>
    /// Determines whether the specified stream contains CDR image.
    /// </summary>
    /// <param name="stream">The stream to check.</param>
    /// <returns>True if the stream contains CDR.</returns>
    public override bool IsCdr(System.IO.Stream stream)
    {
        int version;
        return IsCdr(stream, out version);
    }

    /// <summary>
    /// Mains the check CDR.
    /// </summary>
    /// <param name="bytes">The bytes.</param>
    /// <returns><c>true</c> if the byte array contains CDR, otherwise - <c>false</c></returns>
    public override bool IsCdr(byte[] bytes)
    {
        int version;
        return IsCdr(bytes, out version);
    }

    private static ArchiveEntry GetCdrEntry(ArchiveReader archive)
    {
        // Returns null when neither entry path exists.
        return !TryFindEntry(archive, out string s) ? null : archive.GetEntry(s);
    }
}
