/// <summary>
/// Reads the next object from a line-buffered byte stream by looking at its first non-whitespace
/// byte and handing off to the matching reader. ParseObject moves to a new line when the current
/// one is missing or used up, and returns null when ReadLine reports 0. Fixed byte values select
/// the string, token, bracket, array and value readers, while numeric and identifier bytes are
/// recognized through the tables. ParseAngleBracket peeks one byte past the opening one, and
/// ParseNumberOrReference looks ahead up to two tokens and rewinds when they do not form a
/// reference.
/// </summary>
internal static class ObjectParser {
    public static TextBase ParseObject(StreamLineReader reader, TokenCharTables tables) {
        tables.SkipWhitespaceBuffered(reader);
        // A position at or past the line length after the skip means the line held nothing more,
        // so a fresh line is read and whitespace skipped again.
        if (reader.GetCurrentLine() == null || reader.GetLinePosition() >= reader.GetCurrentLine().Length) {
            if (reader.ReadLine() == 0L) {
                return null;
            }
            tables.SkipWhitespaceBuffered(reader);
        }
        // The dispatching byte is only inspected here, and each reader called below starts from
        // this same position.
        byte current = reader.GetCurrentLine()[reader.GetLinePosition()];
        switch (current) {
            case 37:
                return AsciiStringReader2.ReadAsciiString(reader);
            case 47:
                return AsciiTokenReader.ReadToken(reader, tables);
            case 60:
                return ParseAngleBracket(reader, tables);
            case 40:
                return LiteralStringParser.ReadLiteralString(reader, tables);
            case 91:
                return ArrayParser.ParseArray(reader, tables, false);
            case 66:
            case 84:
            case 87:
            case 98:
            case 102:
                return fxa.aixq(reader, tables);
            default:
                if (tables.IsNumericByte(current)) {
                    return ParseNumberOrReference(reader, tables);
                }
                if (tables.IsIdentifierStartByte(current)) {
                    return ValueReader.ReadValue(reader, tables);
                }
                // An unrecognized byte is consumed and returned alone, so repeated calls keep
                // making progress instead of stopping on it.
                reader.SetLinePosition(reader.GetLinePosition() + 1);
                return new UnicodeBytes(new byte[1] {
                    current
                });
        }
    }
    private static TextBase ParseAngleBracket(StreamLineReader reader, TokenCharTables tables) {
        long position = reader.GetLinePosition();
        position++;
        // The opening bracket must not be the last byte on the line, otherwise an
        // exception is thrown.
        if (position >= reader.GetCurrentLine().Length) {
            throw new ImageDecodeException(StringTable.DecodeString(2109489378));
        }
        // Both two-byte forms advance past the first byte only, so the called parser starts at the
        // second byte; the single-byte form leaves the position at the first byte for NameReader.
        if (reader.GetCurrentLine()[position] == 60) {
            reader.SetLinePosition(reader.GetLinePosition() + 1);
            return PairListParser.ParsePairs(reader, tables);
        }
        if (reader.GetCurrentLine()[position] == 126) {
            reader.SetLinePosition(reader.GetLinePosition() + 1);
            return bup.svo(reader, tables);
        }
        return NameReader.ReadNameToken(reader, tables);
    }
    /// <summary>
    /// Returns an IndexPairKey only for the sequence value, value, marker, where both values are
    /// ColorSpaceType2 and the marker is a TextHolder with one fixed text; the key is built from
    /// oog() of each value. Any other sequence resets the line position to just after the first
    /// value and returns that value, so the next call reads the lookahead tokens again.
    /// </summary>
    private static TextBase ParseNumberOrReference(StreamLineReader reader, TokenCharTables tables) {
        TextBase first = ValueParser.Parse(reader, tables);
        if (first is ColorSpaceType2) {
            int position = reader.GetLinePosition();
            tables.SkipWhitespaceBuffered(reader);
            TextBase second = ValueParser.Parse(reader, tables);
            if (second is ColorSpaceType2) {
                tables.SkipWhitespaceBuffered(reader);
                TextBase marker = ValueReader.ReadValue(reader, tables);
                if (marker is TextHolder && ((TextHolder)marker).GetText() == StringTable.DecodeString(2109489200)) {
                    return new IndexPairKey(((ColorSpaceType2)first).oog(), ((ColorSpaceType2)second).oog());
                }
            }
            reader.SetLinePosition(position);
        }
        return first;
    }
}
