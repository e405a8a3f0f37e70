/*
 * Holds an application extension block made of an 8-byte application id, a 3-byte authentication
 * code and a data payload, and writes it to a stream. The id and code setters pad or truncate into
 * fixed arrays. Whenever the id and code match the pair checked by RequiresTrailer, SetDataBlocks
 * appends a fixed 257-byte trailer unless the data already ends with one. Save writes a short
 * header and then hands the payload to a serializer chosen by the same check.
 */
using System;
using System.IO;
using System.Text;

/// <summary>
/// An application extension block with an identifier, an authentication code and data blocks.
/// </summary>
internal sealed class ApplicationExtensionBlock : SaveableImageBase
{
    /// <summary>
    /// One byte 1, the bytes 255 down to 1, and a final 0: 1 + 255 + 1 = 257.
    /// </summary>
    private const int TrailerLength = 257;

    private byte[] dataBlocks;
    /// <summary>
    /// The setters copy into this array and never replace it, so its length stays 3.
    /// </summary>
    private readonly byte[] authCode = new byte[3];
    private readonly byte[] appId = new byte[8];

    public ApplicationExtensionBlock()
    {
    }

    /// <summary>
    /// The id and code are set before the data because SetDataBlocks consults them to decide on the
    /// trailer. Each setter sets the close-on-save flag to true, and the last call leaves it false
    /// after construction.
    /// </summary>
    public ApplicationExtensionBlock(string applicationId, byte[] authenticationCode, byte[] data)
    {
        SetAppId(applicationId);
        SetAuthCode(authenticationCode);
        SetDataBlocks(data);
        SetCloseOnSave(false);
    }

    public byte[] GetAuthCode()
    {
        return authCode;
    }

    public void SetAuthCode(byte[] value)
    {
        // A null value zeroes all three bytes.
        if (value == null)
        {
            Array.Clear(authCode, 0, 3);
        }
        else
        {
            // Copies at most three bytes and zero-fills the rest, so {0x41} becomes {0x41, 0, 0}
            // and a five-byte input keeps only its first three bytes.
            Array.Copy(value, 0, authCode, 0, Math.Min(value.Length, 3));
            if (value.Length < 3)
            {
                Array.Clear(authCode, value.Length, 3 - value.Length);
            }
        }

        SetCloseOnSave(true);
    }

    public string GetAppId()
    {
        // Trailing NULs left by padding are trimmed, so an id set as "ABC" reads back as "ABC".
        string text = Encoding.ASCII.GetString(appId, 0, 8);
        return text.TrimEnd('\0');
    }

    public void SetAppId(string value)
    {
        if (value == null)
        {
            Array.Clear(appId, 0, 8);
        }
        else
        {
            // The ASCII encoding turns non-ASCII characters into '?'. The bytes are then truncated
            // or zero-padded to 8.
            byte[] bytes = Encoding.ASCII.GetBytes(value);
            Array.Copy(bytes, 0, appId, 0, Math.Min(bytes.Length, 8));
            if (bytes.Length < 8)
            {
                Array.Clear(appId, bytes.Length, 8 - bytes.Length);
            }
        }

        SetCloseOnSave(true);
    }

    public byte[] GetDataBlocks()
    {
        return dataBlocks;
    }

    public void SetDataBlocks(byte[] value)
    {
        // Passing the same array reference again returns early and leaves the flag and trailer
        // untouched.
        if (dataBlocks == value)
        {
            return;
        }

        dataBlocks = value;
        SetCloseOnSave(true);
        // The trailer is considered only for a non-null payload whose id and code pass
        // RequiresTrailer.
        if (dataBlocks == null || !RequiresTrailer())
        {
            return;
        }

        bool hasTrailer = dataBlocks.Length >= TrailerLength;
        if (hasTrailer)
        {
            // Walks backward from the last byte, expecting 0, 1, …, 255. The byte before those
            // must then be 1, so a payload ending in 1, 255, 254, …, 1, 0 is left as is.
            int index = dataBlocks.Length - 1;
            for (int expected = 0; expected < 256; expected++)
            {
                if (dataBlocks[index] != expected)
                {
                    hasTrailer = false;
                    break;
                }

                index--;
            }

            if (hasTrailer && dataBlocks[index] != 1)
            {
                hasTrailer = false;
            }
        }

        if (!hasTrailer)
        {
            // Otherwise the payload is copied into a longer array with the trailer appended after
            // it.
            byte[] extended = new byte[dataBlocks.Length + TrailerLength];
            Array.Copy(dataBlocks, 0, extended, 0, dataBlocks.Length);
            int position = dataBlocks.Length;
            extended[position++] = 1;
            for (byte marker = 255; marker > 0; marker--)
            {
                extended[position++] = marker;
            }

            extended[position] = 0;
            dataBlocks = extended;
        }
    }

    public override void Save(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109620762));
        }

        // The block size 11 counts the 8 id bytes plus the 3 code bytes that follow.
        stream.WriteByte(0x21);
        stream.WriteByte(0xFF);
        stream.WriteByte(11);
        stream.Write(appId, 0, 8);
        stream.Write(authCode, 0, 3);

        // The serializer mode passed to CompressionFactory depends on the same check that governs
        // the trailer.
        CompressionMethod2 method = RequiresTrailer() ? (CompressionMethod2)1 : default(CompressionMethod2);
        IStreamSerializer serializer = CompressionFactory.hrx(method);
        serializer.WriteBytes(dataBlocks, stream);
    }

    private bool RequiresTrailer()
    {
        // Compares the trimmed id and each code byte with strings from the string table.
        byte[] expectedCode = Encoding.ASCII.GetBytes(StringTable.DecodeString(2109630292));
        return GetAppId() == StringTable.DecodeString(2109630274)
            && authCode.Length == 3
            && authCode[0] == expectedCode[0]
            && authCode[1] == expectedCode[1]
            && authCode[2] == expectedCode[2];
    }
}
