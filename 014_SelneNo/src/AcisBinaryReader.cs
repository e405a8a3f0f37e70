/*
 * Reads a binary solid-model stream into a dictionary of entities keyed by the order in which they
 * were read. ReadEntities checks the header signature and reads a fixed header of integers,
 * strings and doubles. It then calls ReadEntity either a counted number of times or until only the
 * trailer length is left. ReadEntity is a state machine driven by tag bytes: it collects an entity
 * name and its values into lists and passes them to the object factory. When entity 0 is an
 * AcisHeaderEntity, the header fields are formatted into three lines and handed to it through
 * akic.
 */
using System;
using System.Collections.Generic;

[LabelAttribute]
internal sealed class AcisBinaryReader : ShapeStringParser
{
    /// <summary>
    /// These are the accepted header signatures. Each of the first 14 bytes of the stream must
    /// equal the byte at the same position in one of the two arrays, so only the first 14 bytes of
    /// each array are compared.
    /// </summary>
    public static readonly byte[] headerSignatureA = new byte[] { 65, 67, 73, 83, 32, 66, 105, 110, 97, 114, 121, 70, 105, 108, 101 };
    public static readonly byte[] headerSignatureB = new byte[] { 65, 83, 77, 32, 66, 105, 110, 97, 114, 121, 70, 105, 108, 101 };
    /// <summary>
    /// Only the length of this array is used. When the header gives no positive record count,
    /// entities are read until fewer than this many bytes remain.
    /// </summary>
    private static readonly byte[] trailerSignature = new byte[] { 17, 14, 3, 69, 110, 100, 14, 2, 111, 102, 14, 4, 65, 67, 73, 83, 13, 4, 100, 97, 116, 97 };

    public AcisBinaryReader()
    {
    }

    /// <summary>
    /// Wraps the array in a MemoryStream. ReadEntities disposes the BinaryReader around it, which
    /// also closes that stream.
    /// </summary>
    internal static Dictionary<int, CadValueBase> ReadFromBytes(byte[] data) => AcisBinaryReader.ReadEntities(new System.IO.MemoryStream(data)
    {
        Position = 0L
    });

    /// <summary>
    /// Keys run 0, 1, 2 and so on in reading order. The stream is closed when this method returns
    /// because the BinaryReader wrapping it is disposed.
    /// </summary>
    internal static Dictionary<int, CadValueBase> ReadEntities(System.IO.Stream stream)
    {
        Dictionary<int, CadValueBase> dictionary = new Dictionary<int, CadValueBase>();
        using (System.IO.BinaryReader reader = new System.IO.BinaryReader(stream))
        {
            // Fifteen bytes are consumed even though only 14 are compared, so the integer fields
            // start at offset 15.
            byte[] header = reader.ReadBytes(15);
            for (int index = 0; index < 14; ++index)
            {
                if ((int)header[index] != (int)AcisBinaryReader.headerSignatureA[index] && (int)header[index] != (int)AcisBinaryReader.headerSignatureB[index])
                    throw new Exception(StringTable.GetString(1522664294));
            }
            // Four little-endian Int32 fields follow. recordCount picks the reading mode below,
            // and the other three only appear in the header summary.
            int version = reader.ReadInt32();
            int recordCount = reader.ReadInt32();
            int bodyCount = reader.ReadInt32();
            int flags = reader.ReadInt32();
            // Each header string and double is preceded by one byte that is read and thrown away.
            // Strings use the length-prefixed BinaryReader format, and of the three strings only
            // the second is kept.
            reader.ReadByte();
            reader.ReadString();
            reader.ReadByte();
            string versionText = reader.ReadString();
            reader.ReadByte();
            reader.ReadString();
            reader.ReadByte();
            double units = reader.ReadDouble();
            reader.ReadByte();
            double absoluteResolution = reader.ReadDouble();
            reader.ReadByte();
            double normalResolution = reader.ReadDouble();
            // This parsed record is passed to every ReadEntity call and on to the factory, so all
            // entities are built against the same record.
            ParsedRecord record = ParsedRecord.TryParse(versionText);
            // A positive count means exactly that many entities are read. If any of them comes
            // back null, because the stream ended before an end tag or the factory knew no type
            // for the name, the whole read fails with an exception.
            if (recordCount > 0)
            {
                for (int key = 0; key < recordCount; ++key)
                {
                    CadValueBase entity = AcisBinaryReader.ReadEntity(reader, record);
                    if (entity == null)
                        throw new Exception(StringTable.GetString(1522664283));
                    dictionary.Add(key, entity);
                }
            }
            else
            {
                // In this mode a null entity is dropped but still uses up a key, so keys can have
                // gaps. For example, a null second entity leaves keys 0 and 2. The do-while makes
                // at least one read attempt.
                int key = 0;
                long position;
                do
                {
                    position = reader.BaseStream.Position;
                    CadValueBase entity = AcisBinaryReader.ReadEntity(reader, record);
                    if (entity != null)
                        dictionary.Add(key, entity);
                    ++key;
                }
                while (reader.BaseStream.Position < reader.BaseStream.Length - (long) AcisBinaryReader.trailerSignature.Length);
                reader.BaseStream.Position = position;
            }
            // The summary is only built when entity 0 exists and is a header entity; otherwise the
            // dictionary is returned as it stands.
            if (dictionary.Count == 0 || !(dictionary[0] is AcisHeaderEntity))
                return dictionary;
            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(StringTable.GetString(1522949079));
            // The first line reports dictionary.Count, the number of entities actually stored, not
            // the record count from the header. All three lines are formatted with the culture
            // from StringTable, and the doubles go through CadValueBase.FormatDouble.
            List<string> list = new List<string>()
            {
                string.Format((IFormatProvider) culture, StringTable.GetString(1522664252), (object) version, (object) dictionary.Count, (object) bodyCount, (object) flags),
                string.Format((IFormatProvider) culture, StringTable.GetString(1522664213), (object) versionText),
                string.Format((IFormatProvider) culture, StringTable.GetString(1522664434), (object) CadValueBase.FormatDouble(units), (object) CadValueBase.FormatDouble(absoluteResolution), (object) CadValueBase.FormatDouble(normalResolution))
            };
            ((AcisHeaderEntity)dictionary[0]).akic(list);
        }
        return dictionary;
    }

    /// <summary>
    /// Reads one entity. Leading tags build the name, then each tag read in ReadTag chooses a state
    /// that reads one value. values keeps every item in order, pointers keeps only positive
    /// pointers, numbers keeps numeric items minus those filtered by AddFloatValue, and strings
    /// keeps identifiers only. Reading stops at tag 17.
    /// </summary>
    private static CadValueBase ReadEntity(System.IO.BinaryReader reader, ParsedRecord record)
    {
        ParseState state = ParseState.Start;
        string name = string.Empty;
        List<int> pointers = new List<int>();
        List<float> numbers = new List<float>();
        List<string> strings = new List<string>();
        List<object> values = new List<object>();
        // Records whether the previous value was a pointer, for use by AddFloatValue. The Forward
        // and Reversed markers and the name states do not reset it.
        bool afterPointer = false;
        bool finished = false;
        byte tag = 0;
        while (reader.BaseStream.Position < reader.BaseStream.Length && !finished)
        {
            switch (state)
            {
                // The first byte of an entity must be a name tag, 13 or 14; any other byte throws
                // NotImplementedException.
                case ParseState.Start:
                    tag = reader.ReadByte();
                    if (tag == 13 || tag == 14)
                        state = ParseState.NameTag;
                    else
                        throw new NotImplementedException(StringTable.GetString(1522664431));
                    break;
                case ParseState.ReadTag:
                    tag = reader.ReadByte();
                    // A byte not listed here leaves the state at ReadTag, so it is skipped and the
                    // next byte is read as a tag.
                    switch (tag)
                    {
                        case 12:
                            state = ParseState.Pointer;
                            break;
                        case 4:
                            state = ParseState.Integer;
                            break;
                        case 6:
                            state = ParseState.Double;
                            break;
                        case 7:
                            state = ParseState.Text;
                            break;
                        case 14:
                            state = ParseState.Identifier;
                            break;
                        case 17:
                            state = ParseState.End;
                            break;
                        case 19:
                        case 20:
                            state = ParseState.Vector;
                            break;
                        case 11:
                            state = ParseState.Forward;
                            break;
                        case 10:
                            state = ParseState.Reversed;
                            break;
                    }
                    break;
                case ParseState.Pointer:
                    int pointer = reader.ReadInt32();
                    values.Add((object) pointer);
                    // Zero and negative pointers go into values but not into pointers.
                    if (pointer > 0)
                        pointers.Add(pointer);
                    state = ParseState.ReadTag;
                    afterPointer = true;
                    break;
                case ParseState.Integer:
                    // Integers are stored as float in both values and numbers, so magnitudes above
                    // 2^24 lose precision.
                    float integerValue = (float) reader.ReadInt32();
                    values.Add((object) integerValue);
                    AcisBinaryReader.AddFloatValue(reader, integerValue, afterPointer, numbers);
                    state = ParseState.ReadTag;
                    afterPointer = false;
                    break;
                case ParseState.Double:
                    // A NaN becomes -1.0. values keeps the double, while numbers gets it narrowed
                    // to float and passed through the 0/-1 filter.
                    double doubleValue = AcisBinaryReader.NormalizeNaN(reader.ReadDouble());
                    values.Add((object) doubleValue);
                    AcisBinaryReader.AddFloatValue(reader, (float) doubleValue, afterPointer, numbers);
                    state = ParseState.ReadTag;
                    afterPointer = false;
                    break;
                // Tags 19 and 20 both read three doubles, and all three always go into numbers
                // without the filter in AddFloatValue.
                case ParseState.Vector:
                    double x = AcisBinaryReader.NormalizeNaN(reader.ReadDouble());
                    double y = AcisBinaryReader.NormalizeNaN(reader.ReadDouble());
                    double z = AcisBinaryReader.NormalizeNaN(reader.ReadDouble());
                    values.Add((object) x);
                    values.Add((object) y);
                    values.Add((object) z);
                    numbers.Add((float) x);
                    numbers.Add((float) y);
                    numbers.Add((float) z);
                    state = ParseState.ReadTag;
                    afterPointer = false;
                    break;
                // Identifiers (tag 14) go into both strings and values. Text (tag 7) goes only
                // into values, wrapped in StringLengthDisplay.
                case ParseState.Identifier:
                    string identifier = reader.ReadString();
                    strings.Add(identifier);
                    values.Add((object) identifier);
                    state = ParseState.ReadTag;
                    afterPointer = false;
                    break;
                case ParseState.Text:
                    string text = reader.ReadString();
                    values.Add((object) new StringLengthDisplay(text));
                    state = ParseState.ReadTag;
                    afterPointer = false;
                    break;
                case ParseState.NamePart:
                    string namePart = reader.ReadString();
                    if (!string.IsNullOrEmpty(name))
                        name += StringTable.GetString(1522985990);
                    name += namePart;
                    tag = reader.ReadByte();
                    if (tag == 13 || tag == 14)
                        state = ParseState.NameTag;
                    else
                        throw new NotImplementedException(StringTable.GetString(1522664431));
                    break;
                case ParseState.NameEnd:
                    string lastPart = reader.ReadString();
                    if (!string.IsNullOrEmpty(name))
                        name += StringTable.GetString(1522985990);
                    name += lastPart;
                    state = ParseState.ReadTag;
                    break;
                // The tag byte read in Start or NamePart carries over to this state. Tag 14 means
                // another name part follows, and tag 13 means this is the last part. Parts are
                // joined with a StringTable separator, so the tags 14 "a", 14 "b", 13 "c" give
                // "a", separator, "b", separator, "c".
                case ParseState.NameTag:
                    state = tag == 13 ? ParseState.NameEnd : ParseState.NamePart;
                    break;
                case ParseState.Reversed:
                    values.Add((object) Direction2.Reversed);
                    state = ParseState.ReadTag;
                    break;
                case ParseState.Forward:
                    values.Add((object) Direction2.Forward);
                    state = ParseState.ReadTag;
                    break;
                case ParseState.End:
                    finished = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(StringTable.GetString(1522664353));
            }
        }
        // The stream ended before tag 17, so no entity is built.
        if (!finished)
            return (CadValueBase) null;
        // The factory chooses the type from the name. A null result skips Load and is returned as
        // null.
        CadValueBase entity = ObjectFactory.GetInstance().Create(name, record);
        entity?.Load(name, values, pointers, numbers, strings);
        return entity;
    }

    /// <summary>
    /// Leaves a 0 or -1 out of numbers when the previous value was a pointer and the next byte is
    /// the pointer tag 12. That byte is only peeked, because the position is restored. Example:
    /// pointer, integer 0, pointer leaves 0 out of numbers; pointer, integer 5, pointer keeps 5. At
    /// the end of the stream the value is always kept.
    /// </summary>
    private static void AddFloatValue(
       System.IO.BinaryReader reader,
       float value,
       bool afterPointer,
       List<float> numbers)
    {
        if ((double)value == 0.0 || (double)value == -1.0)
        {
            long position = reader.BaseStream.Position;
            if (position < reader.BaseStream.Length)
            {
                byte next = reader.ReadByte();
                reader.BaseStream.Position = position;
                if (next == 12 & afterPointer)
                    return;
            }
        }
        numbers.Add(value);
    }

    /// <summary>
    /// In the Double case the -1.0 that replaces a NaN then goes through the same filter in
    /// AddFloatValue as a stored -1.
    /// </summary>
    public static double NormalizeNaN(double value) => double.IsNaN(value) ? -1.0 : value;
}
