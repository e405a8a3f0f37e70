/*
 * Checks an 8-byte big-endian signature and parses one big-endian record into a
 * GradientBrushRecord holding a transform, color stops, path points, bounds, a character list and
 * a trailing block. ReadFont reads in sequence from the stream's current position, starting at a
 * 12-byte header. The length in bytes 8 to 11 of that header is counted from the end of the header
 * and sets how many trailing bytes remain. Counts are signed 16-bit values, and negative ones
 * raise InvalidDataException.
 */
using System.IO;
using SelneNo;

[Label]
internal sealed class FontFileLoader2 : ImageLoaderBase
{
    public FontFileLoader2()
    {
    }
    /// <summary>
    /// Reads two big-endian ints from the current position, and both must equal the constants. A
    /// short read gives false, and the stream stays after whatever was read.
    /// </summary>
    public bool IsValidHeader(StreamContainer stream, int offset)
    {
        bool valid = false;
        byte[] signature = new byte[8];
        if (stream.Read(signature) == 8)
        {
            int first = BigEndianConverter.ReadBigEndianInt32(signature, 0);
            int second = BigEndianConverter.ReadBigEndianInt32(signature, 4);
            valid = first == 943868237 && 1954108264 == second;
        }
        return valid;
    }
    public ImageHeaderBase ReadFont(StreamContainer stream, int offset)
    {
        byte[] buffer = PsdStrings.ReadBytes(stream, 12);
        GradientBrushRecord record;
        SectionHeader header;
        ResourceEntry2 entry;
        int matrixIndex, elementIndex, stopIndex, pointIndex;
        short elementCount;
        double[] matrix;
        short stopCount;
        ResourceEntry2[] stops;
        short pointCount;
        SectionHeader[] points;
        CharRecord[] elements;
        CharRecord element;
        int recordLength = BigEndianConverter.ReadBigEndianInt32(buffer, 8);
        long start = stream.Position;
        // Holds the type at offset 0, six doubles at 2, 10, 18, 26, 34 and 42, the wrap mode at 50
        // and the stop count at 52.
        buffer = PsdStrings.ReadBytes(stream, 54);
        record = new GradientBrushRecord();
        record.GradientType = BigEndianConverter.ReadBigEndianInt16(buffer, 0);
        matrix = new double[6];
        for (matrixIndex = 0; matrixIndex < 6; matrixIndex++)
            matrix[matrixIndex] = BigEndianConverter.ReadBigEndianDouble(buffer, 2 + matrixIndex * 8);
        record.TransformMatrix = matrix;
        record.WrapMode = BigEndianConverter.ReadBigEndianInt16(buffer, 50);
        stopCount = BigEndianConverter.ReadBigEndianInt16(buffer, 52);
        CheckCount(stopCount);
        stops = new ResourceEntry2[stopCount];
        // Each stop is a 6-byte part (short, int), three variable-length padded Pascal strings,
        // then a 10-byte part (short, int, int).
        for (stopIndex = 0; stopIndex < stopCount; stopIndex++)
        {
            buffer = PsdStrings.ReadBytes(stream, 6);
            entry = new ResourceEntry2();
            entry.SetTypeCode(BigEndianConverter.ReadBigEndianInt16(buffer, 0));
            entry.SetRecordLength(BigEndianConverter.ReadBigEndianInt32(buffer, 2));
            entry.SetPrimaryText(PsdStrings.ReadPaddedPascalString(stream));
            entry.SetSecondaryText(PsdStrings.ReadPaddedPascalString(stream));
            entry.SetTertiaryText(PsdStrings.ReadPaddedPascalString(stream));
            buffer = PsdStrings.ReadBytes(stream, 10);
            entry.SetFlagCode(BigEndianConverter.ReadBigEndianInt16(buffer, 0));
            entry.SetOffsetValue(BigEndianConverter.ReadBigEndianInt32(buffer, 2));
            entry.SetSizeValue(BigEndianConverter.ReadBigEndianInt32(buffer, 6));
            stops[stopIndex] = entry;
        }
        record.ColorStops = stops;
        buffer = PsdStrings.ReadBytes(stream, 2);
        pointCount = BigEndianConverter.ReadBigEndianInt16(buffer, 0);
        CheckCount(pointCount);
        points = new SectionHeader[pointCount];
        for (pointIndex = 0; pointIndex < pointCount; pointIndex++)
        {
            header = new SectionHeader();
            // Each point takes 26 bytes: an unsigned short stored as a short, a short, five ints
            // at 4 to 20, and flag bytes at 24 and 25 that are true when nonzero.
            buffer = PsdStrings.ReadBytes(stream, 26);
            header.SetLeadShort((short)BigEndianConverter.ReadBigEndianUInt16(buffer, 0));
            header.SetTrailShort(BigEndianConverter.ReadBigEndianInt16(buffer, 2));
            header.SetIntA(BigEndianConverter.ReadBigEndianInt32(buffer, 4));
            header.SetIntB(BigEndianConverter.ReadBigEndianInt32(buffer, 8));
            header.SetIntC(BigEndianConverter.ReadBigEndianInt32(buffer, 12));
            header.SetIntD(BigEndianConverter.ReadBigEndianInt32(buffer, 16));
            header.SetIntE(BigEndianConverter.ReadBigEndianInt32(buffer, 20));
            header.SetFlagA((buffer[24] > 0));
            header.SetFlagB((buffer[buffer.Length - 1] > 0));
            points[pointIndex] = header;
        }
        record.PathPoints = points;
        buffer = PsdStrings.ReadBytes(stream, 28);
        record.Padding = BigEndianConverter.ReadBigEndianInt16(buffer, 0);
        record.Left = BigEndianConverter.ReadBigEndianInt32(buffer, 2);
        record.Top = BigEndianConverter.ReadBigEndianInt32(buffer, 6);
        record.Right = BigEndianConverter.ReadBigEndianInt32(buffer, 10);
        record.Bottom = BigEndianConverter.ReadBigEndianInt32(buffer, 14);
        record.Width = BigEndianConverter.ReadBigEndianInt32(buffer, 18);
        record.Height = BigEndianConverter.ReadBigEndianInt32(buffer, 22);
        elementCount = BigEndianConverter.ReadBigEndianInt16(buffer, 26);
        CheckCount(elementCount);
        // Four bytes between the counts block and the character array are skipped.
        PsdStrings.ReadBytes(stream, 4);
        buffer = PsdStrings.ReadBytes(stream, 4 * elementCount);
        elements = new CharRecord[elementCount];
        char character;
        for (elementIndex = 0; elementIndex < elementCount; elementIndex++)
        {
            element = new CharRecord();
            // Each character occupies a 4-byte slot of which only the first two bytes are read, so
            // element 2 reads bytes 8 and 9.
            character = (char)BigEndianConverter.ReadBigEndianInt16(buffer, elementIndex * 4);
            element.SetValue(character);
            elements[elementIndex] = element;
        }
        record.Elements = elements;
        // What the record length leaves after the parsed parts is the trailing block. It needs at
        // least 32 bytes because byte 31 is read, and it may not exceed the rest of the stream.
        // For example, length 400 with 350 bytes parsed since start leaves 50.
        long remaining = start + recordLength - stream.Position;
        if (remaining < 32 || remaining > stream.Length - stream.Position)
            throw new InvalidDataException("Invalid gradient record length.");
        buffer = PsdStrings.ReadBytes(stream, (int)remaining);
        record.Opacity = BigEndianConverter.ReadBigEndianInt16(buffer, 0);
        record.RedScale = buffer[25];
        record.GreenScale = buffer[27];
        record.BlueScale = buffer[29];
        record.AlphaScale = buffer[31];
        record.RawBytes = buffer;
        return record;
    }
    /// <summary>
    /// Zero passes and gives an empty array. A 16-bit count of 0x8000 or more arrives negative and
    /// is rejected.
    /// </summary>
    private static void CheckCount(int count)
    {
        if (count < 0)
            throw new InvalidDataException("Invalid gradient record count.");
    }
}
