/*
 * Reads numbered records from a stream. A header gives the record number, then an object is
 * parsed. When the keyword after the object and a named child match, a block is loaded from the
 * stream and wrapped. LoadLayer reads the header itself, while LoadLayerAt takes a known number
 * and seeks straight to the object.
 */
using System;
internal static class LayerLoader {
public static PendingEntry LoadLayer(long position, Aspose.PSD.StreamContainer stream, TokenCharTables tables) {
int recordNumber = ReadRecordCount(position, stream);
return LayerLoader.ParseRecord(recordNumber, stream, tables);
}

public static PendingEntry LoadLayerAt(int recordNumber, long position, Aspose.PSD.StreamContainer stream, TokenCharTables tables) {
stream.Seek(position, Aspose.PSD.SeekOrigin.Begin);
return ParseRecord(recordNumber, stream, tables);
}

public static int ReadRecordCount(long position, Aspose.PSD.StreamContainer stream) {
stream.Position = position;
string[] markers = new string[2];
markers[0] = StringTable.DecodeString(2109502555);
markers[1] = StringTable.DecodeString(2109502531);
string header = StreamHelper2.ReadUntilAnyDefaultEncoding(stream, markers, false);
char[] separators = new char[1];
separators[0] = ' ';
// Splitting on single spaces means doubled spaces add empty parts; the header must split into
// exactly three parts and the first must parse as an int, e.g. a first part of "7" gives 7.
string[] parts = header.Split(separators);
if (parts.Length != 3) {
throw new AiParseException(StringTable.DecodeString(2109491575));
}
int number;
if (!Int32.TryParse(parts[0], out number)) {
throw new AiParseException(StringTable.DecodeString(2109491342) + parts[0]);
}
return number;
}

private static PendingEntry ParseRecord(int recordNumber, Aspose.PSD.StreamContainer stream, TokenCharTables tables) {
PendingEntry entry = null;
tables.SkipWhitespace(stream);
StreamLineReader reader = new StreamLineReader(stream);
TextBase parsed = ObjectParser.ParseObject(reader, tables);
string keyword = String.Empty;
// The 6-byte keyword is read only when at least 7 bytes remain on the line: a line of length 20 at
// position 13 reads bytes 13 to 18, and at position 14 the keyword stays empty.
if (reader.GetLinePosition() <= reader.GetCurrentLine().Length - 1 - 6) {
keyword = System.Text.Encoding.ASCII.GetString(reader.GetCurrentLine(), reader.GetLinePosition(), 6);
}
if (parsed is NamedChildren) {
TextBase typeValue = ((NamedChildren)parsed).GetChild(StringTable.DecodeString(2109501882));
string typeName = String.Empty;
if (typeValue != null) {
// A type child that is not a StringValueHolder makes this cast throw.
typeName = ((StringValueHolder)typeValue).GetText();
}
if (keyword == StringTable.DecodeString(2109500411) && ((NamedChildren)parsed).ContainsName(StringTable.DecodeString(2109491416))) {
tables.SkipNewlines(stream);
GlyphTable block = ByteRangeLoader.LoadBlock(stream, (NamedChildren)parsed);
if (typeName == StringTable.DecodeString(2109491397)) {
entry = new ResourceSource(recordNumber, block);
} else {
entry = new PendingEntry(recordNumber);
entry.SetParsedObject((TextBase)block);
}
} else {
entry = new PendingEntry(recordNumber);
entry.SetParsedObject(parsed);
}
} else {
entry = new PendingEntry(recordNumber);
entry.SetParsedObject(parsed);
}
return entry;
}
}
