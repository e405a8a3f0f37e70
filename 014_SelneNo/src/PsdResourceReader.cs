/*
 * Validates a PSD-family header and reads a section of length-prefixed pattern records.
 * IsValidHeader checks the first eight bytes. ReadImageResources seeks past the first four bytes
 * by itself, reads a version and a section length, then parses each record with ReadPattern until
 * the section ends.
 */
using SelneNo;
using SelneNo.FileFormats.Psd;

[Label]
internal sealed class PsdResourceReader : ImageLoaderBase
{
    public PsdResourceReader() : base()
    {
    }

    public bool IsValidHeader(StreamContainer stream, int reserved)
    {
        bool isValid = false;
        var header = new byte[8];
        // Fewer than eight bytes leaves the result false; otherwise both big-endian words must
        // match the accepted constants.
        if (stream.Read(header) == 8)
        {
            int signature = BigEndianConverter.ReadBigEndianInt32(header, 0);
            int type = BigEndianConverter.ReadBigEndianInt32(header, 4);
            isValid = signature == 943868237 && (type == 1348564084 || type == 1348564018 || type == 1348564019);
        }

        return isValid;
    }

    public ImageHeaderBase ReadImageResources(StreamContainer stream, int reserved)
    {
        stream.Seek(4, SeekOrigin.Begin);
        int version = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4), 0);
        int length = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4), 0);
        // Each record size is checked against this end, so a size that runs past the section
        // throws InvalidDataException instead of reading into later data.
        long end = stream.Position + length;
        var patterns = new System.Collections.Generic.List<PsdPattern>();
        while (stream.Position < end)
        {
            long start = stream.Position;
            int size = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4), 0);
            if (size < 0 || size > end - stream.Position)
                throw new System.IO.InvalidDataException();

            var pattern = ReadPattern(PsdStrings.ReadBytes(stream, size));
            patterns.Add(pattern);
            // Padding is measured from the record's start, which includes its 4-byte size field.
            Alignment.PadToAlignment(stream, start);
        }

        return new RecordTable(version, patterns.ToArray());
    }

    private static PsdPattern ReadPattern(byte[] data)
    {
        if (data == null || data.Length < 12)
            throw new System.IO.InvalidDataException();

        var version = BigEndianConverter.ReadBigEndianInt32(data, 0);
        var colorMode = (ColorModes)((short)BigEndianConverter.ReadBigEndianInt32(data, 4));
        var height = BigEndianConverter.ReadBigEndianInt16(data, 8);
        var width = BigEndianConverter.ReadBigEndianInt16(data, 10);
        int offset = 12;
        var rawName = PsdStrings.ReadUtf16String(data, offset);
        var name = rawName.Trim(new char[] { '\x0' });
        // The offset advances by the size of the untrimmed name, so trailing NULs still count.
        offset += PsdStrings.GetUnicodeStringSize(rawName);
        var id = PsdStrings.ReadPascalStringAt(data, offset).Trim(new char[] { '\x0' });
        int idSize = PsdStrings.GetPascalStringSize(id);
        // Rounds the Pascal string size up to even: 5 becomes 6, and 4 stays 4.
        idSize += idSize % 2;
        offset += idSize;
        if (offset < 0 || offset > data.Length)
            throw new System.IO.InvalidDataException();

        // Everything after the id becomes pixel data; an offset equal to the length gives an empty
        // array.
        var pixels = new byte[data.Length - offset];
        System.Array.Copy(data, offset, pixels, 0, pixels.Length);
        var resource = new PsdImageResource(pixels, colorMode);
        var pattern = new PsdPattern { Version = version, ColorMode = colorMode, Height = height, Width = width };
        pattern.SetName(name);
        pattern.SetId(id);
        pattern.PixelData = resource;
        return pattern;
    }
}
