/*
 * Builds an ItemGridList of descriptors, either from text, where a header gives two dimensions, or
 * from sized binary records. On one particular header, the text reader restores the stream and
 * returns null. The sized reader raises an error if any bytes remain after its records.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
internal sealed class MatrixLoader
{
    public MatrixLoader() {
    }
    public static ItemGridList ReadTextTable(StreamContainer stream, TokenCharTables tables) {
        long startPosition = stream.Position;
        tables.SkipWhitespace(stream);
        string header = StreamHelper2.ReadUntilAnyDefaultEncoding(stream, new string[] { StringTable.DecodeString(2109502555), StringTable.DecodeString(2109502531) }, false);
        // On that header the stream is rewound to where this call started, so the caller can parse
        // the same bytes another way; null signals that no table was read.
        if (header == StringTable.DecodeString(2109492214)) {
            stream.Seek(startPosition, SeekOrigin.Begin);
            return null;
        }
        string[] parts = header.Split(' ');
        if (parts.Length != 2) {
            throw new AiParseException(StringTable.DecodeString(2109492192));
        }

        int rows;
        int columns;
        // The first number is the column count and the second is the row count.
        if (!int.TryParse(parts[0], out columns)) {
            throw new AiParseException(StringTable.DecodeString(2109492028) + parts[0]);
        }

        if (!int.TryParse(parts[1], out rows)) {
            throw new AiParseException(StringTable.DecodeString(2109492081) + parts[1]);
        }
        ItemGridList table = new ItemGridList(columns, rows);
        // One descriptor is parsed per row; columns is passed only to the ItemGridList
        // constructor.
        for (int i = 0; i < rows; i++) {
            ProfileBase descriptor = DescriptorParser.ParseTextDescriptor(stream, tables);
            table.AddItem(descriptor);
        }
        return table;
    }
    public static ItemGridList ReadTable(StreamContainer stream, int columns, int rows, int[] sizes) {
        ItemGridList table = new ItemGridList(columns, rows);
        for (int i = 0; i < rows; i++) {
            ProfileBase descriptor = DescriptorParser.ParseSizedDescriptor(stream, sizes);
            table.AddItem(descriptor);
        }
        // Any bytes left after the last record raise AiParseException.
        if (stream.Position < stream.Length) {
            throw new AiParseException(StringTable.DecodeString(2109491844));
        }
        return table;
    }
}
