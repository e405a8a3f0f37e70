/*
 * Writes a framed block of text to an underlying stream. Bytes given to WriteByte are base64
 * encoded three at a time, after a header line, the header attribute lines and a blank line.
 * Dispose then adds the last partial group, a line built from the crc value, and a footer line.
 * The first encoded byte picks the type label used by both the header and the footer. BeginPart
 * may be called first to write a clear text section, whose bytes are copied with line-start dash
 * escaping until EndHeader switches to encoding. Header changes only matter before the first
 * encoded byte, because the header block is written once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

internal sealed class Base64MimeStream : BinaryStreamBase
{
    public static readonly string PrimaryHeaderName = StringTable.cgza(1247146974);

    /// <summary>
    /// Sixty-four entries indexed by a 6-bit value; every index built below is masked into 0..63,
    /// so lookups stay in range.
    /// </summary>
    private static readonly byte[] Base64EncodeTable = new byte[]
        {
        0x41,0x42,0x43,0x44,0x45,0x46,0x47,0x48,
        0x49,0x4a,0x4b,0x4c,0x4d,0x4e,0x4f,0x50,
        0x51,0x52,0x53,0x54,0x55,0x56,0x57,0x58,
        0x59,0x5a,0x61,0x62,0x63,0x64,0x65,0x66,
        0x67,0x68,0x69,0x6a,0x6b,0x6c,0x6d,0x6e,
        0x6f,0x70,0x71,0x72,0x73,0x74,0x75,0x76,
        0x77,0x78,0x79,0x7a,0x30,0x31,0x32,0x33,
        0x34,0x35,0x36,0x37,0x38,0x39,0x2b,0x2f
        };

    /// <summary>
    /// Header, attribute and wrap lines use the platform line ending, so output differs between
    /// hosts with different Environment.NewLine values.
    /// </summary>
    static readonly string NewLine = Environment.NewLine;

    static readonly string HeaderStartString = StringTable.cgza(1246074950);
    static readonly string HeaderEndString = StringTable.cgza(1247789973);
    static readonly string FooterStartString = StringTable.cgza(1246074920);
    /// <summary>
    /// HeaderEndString and FooterEndString come from the same table entry.
    /// </summary>
    static readonly string FooterEndString = StringTable.cgza(1247789973);

    /// <summary>
    /// Computed once when the type is initialised and shared by every instance that adds the
    /// primary header.
    /// </summary>
    static readonly string GeneratorString = GetGeneratorString();

    private static void WriteBase64Chunk(Stream writeStream, byte[] plaintext_in, int length_in)
    {
        byte[] temp = new byte[4];

        // length_in selects how many leading bytes of plaintext_in are encoded, and 1 or 2 bytes
        // get padding; e.g. the single byte 0x4D gives table indexes 19 (0x4D >> 2) and 16 (its
        // low two bits 01 moved up to 010000), then two padding bytes.
        switch (length_in)
        {
        case 1:
            temp[0] = Base64EncodeTable[(plaintext_in[0] >> 2) & 0x3F];
            temp[1] = Base64EncodeTable[(plaintext_in[0] << 4) & 0x30];
            temp[2] = 0x3d; //=
            temp[3] = 0x3d; //=
            break;
        case 2:
            temp[0] = Base64EncodeTable[(plaintext_in[0] >> 2) & 0x3F];
            temp[1] = Base64EncodeTable[(((plaintext_in[0] << 4) & 0x30) | ((plaintext_in[1] >> 4) & 0xF))];
            temp[2] = Base64EncodeTable[ ( (plaintext_in[1] << 2) & 0x3C ) ];
            temp[3] = 0x3d; //=
            break;
        case 3:
            temp[0] = Base64EncodeTable[(plaintext_in[0] >> 2) & 0x3F];
            temp[1] = Base64EncodeTable[( ( (plaintext_in[0] << 4) & 0x30 ) | ( (plaintext_in[1] >> 4) & 0xF ) )];
            temp[2] = Base64EncodeTable[( ( (plaintext_in[1] << 2) & 0x3C ) | ( (plaintext_in[2] >> 6) & 0x3 ) )];
            temp[3] = Base64EncodeTable[plaintext_in[2] & 0x3F];
            break;
        }
        writeStream.Write(temp, 0, temp.Length);
    }

    private static void WriteBase64Chunk(Stream writeStream, byte[] plaintext_in)
    {
        // Encodes exactly the first three bytes of plaintext_in into four table characters,
        // whatever the array length; MimeFinish relies on this when it encodes three bytes of
        // buffered_chars.
        byte temp_0 = plaintext_in[0];
        byte temp_1 = plaintext_in[1];
        byte temp_2 = plaintext_in[2];

        byte[] temp = new byte[4];
        temp[0] = Base64EncodeTable[(temp_0 >> 2) & 0x3F];
        temp[1] = Base64EncodeTable[(((temp_0 << 4) & 0x30) | ((temp_1 >> 4) & 0xF))];
        temp[2] = Base64EncodeTable[( ( (temp_1 << 2) & 0x3C ) | ( (temp_2 >> 6) & 0x3 ) )];
        temp[3] = Base64EncodeTable[temp_2 & 0x3F];

        writeStream.Write(temp, 0, temp.Length);
    }

    private static string GetGeneratorString()
    {
        // Joins the assembly title and informational version with one space; if either attribute
        // is missing a fixed name is used instead.
        Assembly currentAssembly = Assembly.GetExecutingAssembly();
        AssemblyTitleAttribute title = (AssemblyTitleAttribute)currentAssembly.GetCustomAttribute<AssemblyTitleAttribute>();
        AssemblyInformationalVersionAttribute version = (AssemblyInformationalVersionAttribute)
        currentAssembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
        if (title == null || version == null)
            return "ZenbeMex";
        return title.Title + " " + version.InformationalVersion;
    }

    private readonly Stream writeStream;
    /// <summary>
    /// Header name to its values; the primary header is written first with only its first value,
    /// and the rest follow in dictionary enumeration order.
    /// </summary>
    private readonly Dictionary<string, List<string>> mimeAttributes;
    /// <summary>
    /// Bytes held in buffered_chars, 0..3; a full group is flushed only when the next byte arrives,
    /// so once encoding starts 1 to 3 bytes are left for MimeFinish.
    /// </summary>
    int buffered_char_count;
    /// <summary>
    /// Counts full groups written; a line break follows every 16th group, i.e. every 64 encoded
    /// characters.
    /// </summary>
    int chunks_since_newline;
    /// <summary>
    /// True until the first encoded byte writes the header block; Dispose sets it back.
    /// </summary>
    bool constructed_header = true;
    byte[] buffered_chars = new byte[3];
    Checksum crc = new Checksum();
    /// <summary>
    /// Previous clear text byte, so that CR followed by LF is treated as one line end.
    /// </summary>
    int lastChar;
    /// <summary>
    /// Label picked from the first encoded byte; non-null means the header was written, and only
    /// then does Dispose write the closing lines.
    /// </summary>
    string type;
    /// <summary>
    /// True between BeginPart and EndHeader; while set, bytes go out unencoded.
    /// </summary>
    bool _first;
    bool _atStartOfLine;

    /// <param name="stream">The stream to write to.</param>
    public Base64MimeStream(Stream stream) : this(stream, true)
    {
    }

    /// <param name="stream">The stream to write to.</param>
    /// <param name="addPrimaryHeader">Indicates whether the primary header is set to the generator string.</param>
    public Base64MimeStream(Stream stream, bool addPrimaryHeader)
    {
        writeStream = stream;
        mimeAttributes = new Dictionary<string, List<string>>();
        // The generator value goes through SetHeader, so it replaces any values already stored
        // under PrimaryHeaderName.
        if (addPrimaryHeader)
            SetHeader(PrimaryHeaderName, GeneratorString);
    }

    /// <param name="stream">The stream to write to.</param>
    /// <param name="attributes">The headers to start with.</param>
    public Base64MimeStream(Stream stream, IDictionary<string, string> attributes) : this(stream, attributes, true)
    {
    }

    /// <param name="stream">The stream to write to.</param>
    /// <param name="attributes">The headers to start with.</param>
    /// <param name="addPrimaryHeader">Indicates whether the primary header is set to the generator string when the given headers lack it.</param>
    public Base64MimeStream(Stream stream, IDictionary<string, string> attributes, bool addPrimaryHeader) : this(stream, addPrimaryHeader && !attributes.ContainsKey(PrimaryHeaderName))
    {
        // The chained constructor adds the primary header only when attributes lack it, so this
        // Add cannot collide with it, and the given dictionary's distinct keys keep the other Adds
        // from throwing.
        foreach (var pair in attributes)
            mimeAttributes.Add(pair.Key, new List<string>() { pair.Value });
    }

    ///<summary>Sets a header, replacing its values. A null value removes the header.</summary>
    public void SetHeader(string attribute, string value)
    {
        if (value == null)
        {
            // Removing the attribute means the header block written by WriteByte leaves it out.
            mimeAttributes.Remove(attribute);
            return;
        }
        List<string> attrList;
        // An existing list is cleared and reused rather than replaced.
        if (mimeAttributes.TryGetValue(attribute, out attrList))
            attrList.Clear();
        else
        {
            attrList = new List<string>(1);
            mimeAttributes[attribute] = attrList;
        }

        attrList.Add(value);
    }

    ///<summary>Adds a header value. If the header already exists, stores it alongside the current values.</summary>
    public void AddHeader(string attribute, string value)
    {
        // A null attribute or value is silently ignored here, whereas SetHeader passes a null
        // attribute on to the dictionary calls, which throw.
        if (value == null || attribute == null)
            return;
        List<string> attrList;
        if (!mimeAttributes.TryGetValue(attribute, out attrList))
        {
            attrList = new List<string>(1);
            mimeAttributes[attribute] = attrList;
        }
        attrList.Add(value);
    }

    /// <summary>
    /// Clears all headers. Keeps the primary header if it exists.
    /// </summary>
    public void ClearHeaders()
    {
        List<string> value;
        // The primary list is captured before Clear and put back, so its values survive, e.g. a
        // generator value set by the constructor.
        bool generatorExists = mimeAttributes.TryGetValue(PrimaryHeaderName, out value);
        mimeAttributes.Clear();
        if (generatorExists)
            mimeAttributes.Add(PrimaryHeaderName, value);
    }

    /// <summary>
    /// Writes the opening lines of a clear text part and switches to writing bytes as they are.
    /// </summary>
    public void BeginPart(ChunkKind kind)
    {
        string kindName;
        // Only the seven listed kinds have a name; any other value throws IOException before
        // anything is written.
        switch (kind)
        {
        case ChunkKind.Sha1:
            kindName = StringTable.cgza(1247031032);
            break;
        case ChunkKind.Sha256:
            kindName = StringTable.cgza(1247031008);
            break;
        case ChunkKind.Sha384:
            kindName = StringTable.cgza(1247030995);
            break;
        case ChunkKind.Sha512:
            kindName = StringTable.cgza(1247030990);
            break;
        case ChunkKind.Md2:
            kindName = StringTable.cgza(1247030884);
            break;
        case ChunkKind.Md5:
            kindName = StringTable.cgza(1247030866);
            break;
        case ChunkKind.RipeMd160:
            kindName = StringTable.cgza(1246076910);
            break;
        default:
            throw new IOException("Unexpected type " + kind.ToString());
        }
        // Two header lines and then a blank line; the second line carries kindName.
        WriteString(StringTable.cgza(1246075100) + NewLine);
        WriteString(StringTable.cgza(1246076833) + kindName + NewLine + NewLine);
        // Line state is reset so the first clear text byte counts as being at line start, and a
        // leading dash gets escaped.
        _first = true;
        _atStartOfLine = true;
        lastChar = 0;
    }

    /// <summary>
    /// Ends the clear text part; the following bytes are base64 encoded.
    /// </summary>
    public void EndHeader()
    {
        // Nothing is written here; the encoded header appears only when the next byte arrives.
        _first = false;
    }

    #region Stream+

    /// <summary>
    /// Writes a byte out.
    /// </summary>
    /// <param name="data_byte">The byte to output.</param>
    public override void WriteByte(byte data_byte)
    {
        if (_first)
        {
            // The byte is copied unchanged before any escape, so an escaped dash comes out as
            // dash, space, dash.
            writeStream.WriteByte(data_byte);
            if (_atStartOfLine)
            {
                // The start-of-line flag survives only the LF of a CR LF pair; any other byte
                // clears it. E.g. CR, LF, '-' writes CR, LF, '-', ' ', '-'.
                if (data_byte != 10 || lastChar != 13)
                    _atStartOfLine = false;
                // A dash at the start of a line is escaped
                if (data_byte == (byte)'-')
                {
                    writeStream.WriteByte((byte)' ');
                    writeStream.WriteByte((byte)'-');
                }
            }
            // CR starts a new line; LF does too unless it follows CR, which already did.
            if (data_byte == 13 || data_byte == 10 && lastChar != 13) _atStartOfLine = true;
            lastChar = data_byte;
            return;
        }
        // The header block is written lazily from the first encoded byte, so headers can still
        // change until then.
        if (constructed_header)
        {
            int chunkId;
            // Bit 0x40 of the first byte picks the id layout: with it set the id is the low six
            // bits, otherwise bits 2 to 5. E.g. 0xC6 gives 6, and 0x99 gives 0x19 >> 2 = 6 as
            // well.
            if ((data_byte & 0x40) != 0)
                chunkId = data_byte & 0x3F;
            else
                chunkId = (data_byte & 0x3F) >> 2;
            // Ids matching none of the three named kinds fall back to a generic label.
            switch ((ChunkKind2)chunkId)
            {
            case ChunkKind2.PublicKey:
                type = StringTable.cgza(1246076828);
                break;
            case ChunkKind2.SecretKey:
                type = StringTable.cgza(1246076805);
                break;
            case ChunkKind2.Signature:
                type = StringTable.cgza(1246076781);
                break;
            default:
                type = StringTable.cgza(1246076765);
                break;
            }
            WriteString(HeaderStartString + type + HeaderEndString + NewLine);
            List<string> primaryValues;
            // Only the first value of the primary header is written, and it comes first; the loop
            // below skips its key, so any further values are never written.
            if (mimeAttributes.TryGetValue(PrimaryHeaderName, out primaryValues))
                WriteMimeAttribute(PrimaryHeaderName, primaryValues[0]);
            foreach (var pair in mimeAttributes)
            {
                string key = pair.Key;
                if (key == PrimaryHeaderName)
                    continue;
                foreach (var name in pair.Value)
                    WriteMimeAttribute(key, name);
            }
            // A blank line separates the attributes from the encoded data.
            WriteString(NewLine);
            constructed_header = false;
        }
        // The previous full group is flushed only when another byte comes, so the last group
        // always waits for MimeFinish, which may pad it.
        if (buffered_char_count == 3)
        {
            // Each full group goes to crc.dbja before it is encoded; MimeFinish feeds leftover
            // bytes one at a time through the byte overload.
            crc.dbja(buffered_chars, 0);
            WriteBase64Chunk(writeStream, this.buffered_chars);
            buffered_char_count = 0;
            // Pre-increment with mask 0xF puts a line break after groups 16, 32, 48 and so on.
            if ((++chunks_since_newline & 0xF) == 0)
                WriteString(NewLine);
        }
        buffered_chars[buffered_char_count++] = data_byte;
    }

    /// <summary>
    /// Writes the closing lines, if any data was encoded, and disposes of the stream.
    /// </summary>
    /// <param name="disposing">Indicates whether the stream is disposed of with the normal closing code.</param>
    protected override void Dispose(bool disposing)
    {
        // A stream that never reached encoding closes without a footer. Resetting type and
        // constructed_header keeps a second Dispose from writing the footer again.
        if (disposing && type != null)
        {
            MimeFinish();
            type = null;
            constructed_header = true;
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Writes out the last block of base64 encoded data, the checksum and the closing line.
    /// </summary>
    private void MimeFinish()
    {
        // When reached from Dispose this count is 1 to 3, because the header write always goes on
        // to buffer the byte that triggered it.
        if (buffered_char_count > 0)
        {
            for (int iter = 0; iter < buffered_char_count; iter++)
                crc.dbja(this.buffered_chars[iter]);
            // A group of 1 or 2 bytes is written with padding; a full group of 3 is written
            // without.
            WriteBase64Chunk(writeStream, buffered_chars, buffered_char_count);
        }
        // The crc line starts on a fresh line after the data.
        WriteString(NewLine + StringTable.cgza(1247241689));
        // ByteWordConverter.bxnh fills buffered_chars from the crc.dbjb() result, reusing the
        // buffer whose contents were already written; only its first three bytes are encoded next.
        ByteWordConverter.bxnh((uint)crc.dbjb(), buffered_chars);
        WriteBase64Chunk(writeStream, buffered_chars);
        // The footer repeats the type label chosen for the header.
        WriteString(NewLine + FooterStartString + type + FooterEndString + NewLine);
        writeStream.Flush();
    }

    #endregion

    #region BOILERPLATE

    // Writes a string to the underlying stream
    private void WriteString(string data)
    {
        // AsciiEncoder.awno turns the text into bytes that go straight to the stream, bypassing
        // the base64 buffer and the group counter.
        byte[] byteData = AsciiEncoder.awno(data);
        writeStream.Write(byteData, 0, byteData.Length);
    }

    // Writes a header line to the stream
    private void WriteMimeAttribute(string attribute, string value)
    {
        // The line is name, colon, space, value and line end, with the value written as given.
        this.WriteString(attribute + ": " + value + NewLine);
    }

    #endregion
}
