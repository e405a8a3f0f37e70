/*
 * Reads a type tool layer resource from its binary layout. CanLoad accepts a stream whose first
 * eight bytes match two fixed 32-bit values. Load then reads its blocks in a fixed order: header
 * and length, version and matrix, fonts, styles, placement, lines, and a trailing colour block.
 * Each count is a signed 16-bit value that is checked against negatives, and the size of the
 * trailing block comes from the declared length.
 */
using System;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;

internal sealed class TypeToolInfoLoader2 : ILayerResourceLoader
{
    public bool CanLoad(StreamContainer stream, int version)
    {
        var result = false;
        var header = new byte[8];
        // A short read leaves result false, and the read advances the stream by the bytes it
        // consumes.
        if (stream.Read(header) == 8)
            result = ByteReader.ReadInt32(header, 0) == 943868237 && (int) 1954108264 == ByteReader.ReadInt32(header, 4);
        return result;
    }

    public LayerResource Load(StreamContainer stream, int version)
    {
        // Bytes 0 to 7 are passed over, and bytes 8 to 11 give the length of everything after
        // them, counted from startPosition.
        var data = TextEncodingHolder2.ypc(stream, 12);
        var dataLength = ByteReader.ReadInt32(data, 8);
        var startPosition = stream.Position;
        // Layout: version at 0, six 8-byte doubles at 2 to 49, font version at 50 and font count
        // at 52, which makes 54 bytes.
        data = TextEncodingHolder2.ypc(stream, 54);
        var resource = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoResource();
        resource.Version = ByteReader.ReadInt16(data, 0);
        var matrix = new double[6];
        for (var i = 0; i < 6; i++)
        {
            matrix[i] = ByteReader.afha(data, 2 + i * 8);
        }

        resource.TransformMatrix = matrix;
        resource.FontVersion = ByteReader.ReadInt16(data, (2 + 48));
        var fontCount = ByteReader.ReadInt16(data, (2 + 48 + 2));
        // A negative count is rejected as InvalidDataException before any array is sized; the
        // 16-bit field caps the count at 32767.
        if (fontCount < 0)
        {
            throw new InvalidDataException();
        }

        var fonts = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolFontInfo[fontCount];
        for (var i = 0; i < fontCount; i++)
        {
            // Each font is 6 fixed bytes, then three strings read by ypd, then 10 fixed bytes, so
            // font records vary in length.
            data = TextEncodingHolder2.ypc(stream, 6);
            var font = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolFontInfo();
            font.MarkValue = ByteReader.ReadInt16(data, 0);
            font.FontTypeData = ByteReader.ReadInt32(data, 2);
            font.FontName = TextEncodingHolder2.ypd(stream);
            font.FontFamily = TextEncodingHolder2.ypd(stream);
            font.FontStyle = TextEncodingHolder2.ypd(stream);
            data = TextEncodingHolder2.ypc(stream, 10);
            font.ScriptValue = ByteReader.ReadInt16(data, 0);
            font.DesignAxes = ByteReader.ReadInt32(data, 2);
            font.DesignVectorValue = ByteReader.ReadInt32(data, 6);
            fonts[i] = font;
        }

        resource.Fonts = fonts;
        data = TextEncodingHolder2.ypc(stream, 2);
        var styleCount = ByteReader.ReadInt16(data, 0);
        if (styleCount < 0)
        {
            throw new InvalidDataException();
        }

        var styles = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolStyleInfo[styleCount];
        for (var i = 0; i < styleCount; i++)
        {
            var style = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolStyleInfo();
            // Each 26-byte style holds ints at 4, 8, 12, 16 and 20 and flag bytes at 24 and 25,
            // the last index.
            data = TextEncodingHolder2.ypc(stream, 26);
            style.MarkValue = (short)ByteReader.afhd(data, 0);
            style.FaceMarkValue = ByteReader.ReadInt16(data, 2);
            style.SizeValue = ByteReader.ReadInt32(data, 4);
            style.TrackingValue = ByteReader.ReadInt32(data, 8);
            style.KerningValue = ByteReader.ReadInt32(data, 12);
            style.LeadingValue = ByteReader.ReadInt32(data, 16);
            style.BaseShiftValue = ByteReader.ReadInt32(data, 20);
            style.AutoKern = data[24] > 0;
            style.RotateDown = (data[(data.Length - 1)] > 0);
            styles[i] = style;
        }

        resource.Styles = styles;
        // Layout: type at 0, six ints at 2 to 25 and line count at 26.
        data = TextEncodingHolder2.ypc(stream, 28);
        resource.TypeValue = ByteReader.ReadInt16(data, 0);
        resource.ScaleFactor = ByteReader.ReadInt32(data, 2);
        resource.CharacterCount = ByteReader.ReadInt32(data, 6);
        resource.HorizontalPlacement = ByteReader.ReadInt32(data, 10);
        resource.VerticalPlacement = ByteReader.ReadInt32(data, 14);
        resource.SelectionStart = ByteReader.ReadInt32(data, 18);
        resource.SelectionEnd = ByteReader.ReadInt32(data, 22);
        var lineCount = ByteReader.ReadInt16(data, 26);
        if (lineCount < 0)
        {
            throw new InvalidDataException();
        }

        // Four bytes are read and discarded before the line table.
        TextEncodingHolder2.ypc(stream, 4);
        data = TextEncodingHolder2.ypc(stream, (4 * lineCount));
        var lines = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolLineInfo[lineCount];
        for (var lineIndex = 0; lineIndex < lineCount; lineIndex++)
        {
            var line = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolLineInfo();
            // Each entry is 4 bytes and only its first two become the character; 3 lines make a
            // 12-byte table.
            short charCode = ByteReader.ReadInt16(data, lineIndex * 4);
            line.Char = (char) charCode;
            lines[lineIndex] = line;
        }

        resource.Lines = lines;
        // Whatever remains of the declared length is the trailing block; startPosition 100, length
        // 300 and position 350 leave 50 bytes.
        var remaining = (startPosition + dataLength - stream.Position);
        // Components are read up to index 31, so at least 32 bytes are needed, and the upper bound
        // stops the length from reaching past the end of the stream.
        if (remaining < 32 || remaining > stream.Length - stream.Position)
        {
            throw new InvalidDataException();
        }

        data = TextEncodingHolder2.ypc(stream, (int) remaining);
        resource.ColorSpaceValue = ByteReader.ReadInt16(data, 0);
        resource.RComponent = data[25];
        resource.GComponent = data[27];
        resource.BComponent = data[29];
        resource.AComponent = data[31];
        // aaff receives the whole trailing block, including the bytes already read above.
        resource.aaff(data);
        return resource;
    }
}
