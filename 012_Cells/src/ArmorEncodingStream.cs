/// <summary>
/// Turns a byte stream into a text armor block written to an inner stream, with an optional
/// plain-text section before it. In armor mode the first byte picks a block type from its tag bits
/// and triggers the header line and header entries. After that, bytes are gathered three at a time
/// and encoded into four table bytes, with a line break every 16 groups, while a running checksum
/// is fed. Close calls Finish, which flushes the last partial group and writes the checksum group
/// and a footer naming the same type. BeginCleartextSignature switches WriteByte to pass-through
/// with line-start escaping until EndCleartextSignature is called.
/// </summary>
internal sealed class ArmorEncodingStream : StreamBase
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly string CommentHeaderKey;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly byte[] encodingTable;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.IO.Stream outStream;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int[] buffer = new int[3];

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int bufferPtr;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Crc24Accumulator crc = new Crc24Accumulator();

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int chunkCount;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int lastByte;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool start = true;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool clearText;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool newLine;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string type;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly string newLineText;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly string headerStart;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly string headerTail;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly string footerStart;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly string footerTail;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly string version;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.IDictionary headers;

    public ArmorEncodingStream(System.IO.Stream stream)
    {
        outStream = stream;
        // The default header set holds only the comment entry, mapped to version.
        headers = StreamUtil.CreateDictionaryWithCapacity(1);
        headers.Add(CommentHeaderKey, version);
    }

    public ArmorEncodingStream(System.IO.Stream stream, System.Collections.IDictionary headerAdd)
    {
        outStream = stream;
        // The caller's entries are copied into a new dictionary, and a comment entry they supply
        // wins; version is added only when none is present.
        headers = StreamUtil.CopyToDictionary(headerAdd);
        if (!headers.Contains(CommentHeaderKey))
        {
            headers.Add(CommentHeaderKey, version);
        }
    }

    /// <summary>
    /// Splits len bytes (1 to 3) into 6-bit groups and always writes exactly four bytes, filling
    /// the slots that get no input bits with byte 61. For data {1,2,3} with len 3 the indices are
    /// 1&gt;&gt;2=0, (1&lt;&lt;4|2&gt;&gt;4)&amp;63=16, (2&lt;&lt;2|3&gt;&gt;6)&amp;63=8 and
    /// 3&amp;63=3.
    /// </summary>
    private static void EncodeBlock(System.IO.Stream sout, int[] data, int len)
    {
        byte[] array = new byte[4];
        int first = data[0];
        array[0] = ArmorEncodingStream.encodingTable[first >> 2 & 63];
        switch (len)
        {
            case 1:
            {
                // With one byte, its low two bits become the top of the second group and the last
                // two slots are padding; for example, 255 gives indices 63 and 48.
                array[1] = ArmorEncodingStream.encodingTable[first << 4 & 63];
                array[2] = 61;
                array[3] = 61;
                break;
            }
            case 2:
            {
                int num = data[1];
                array[1] = ArmorEncodingStream.encodingTable[(first << 4 | num >> 4) & 63];
                array[2] = ArmorEncodingStream.encodingTable[num << 2 & 63];
                array[3] = 61;
                break;
            }
            case 3:
            {
                int num2 = data[1];
                int num3 = data[2];
                array[1] = ArmorEncodingStream.encodingTable[(first << 4 | num2 >> 4) & 63];
                array[2] = ArmorEncodingStream.encodingTable[(num2 << 2 | num3 >> 6) & 63];
                array[3] = ArmorEncodingStream.encodingTable[num3 & 63];
                break;
            }
        }
        sout.Write(array, 0, array.Length);
    }

    public void SetHeader(string key, string value)
    {
        // A null value removes the entry instead of storing null; a non-null value adds or
        // replaces it.
        if (value != null)
        {
            this.headers[key] = value;
            return;
        }
        this.headers.Remove(key);
    }

    public void ResetHeaders()
    {
        // Reads the comment entry before Clear so it can be put back afterwards; a null value is
        // not re-added.
        string text = (string)this.headers[ArmorEncodingStream.CommentHeaderKey];
        this.headers.Clear();
        if (text != null)
        {
            this.headers.Add(ArmorEncodingStream.CommentHeaderKey, text);
        }
    }

    public void BeginCleartextSignature(HashAlgorithmId digest)
    {
        string text;
        // Each supported digest selects one name text for the second line; any other value throws
        // IOException with the digest's name appended, before anything is written.
        switch (digest)
        {
            case HashAlgorithmId.Sha1:
                text = StringPool.Lookup(-187695750);
                break;
            case HashAlgorithmId.Sha256:
                text = StringPool.Lookup(-187695793);
                break;
            case HashAlgorithmId.Sha384:
                text = StringPool.Lookup(-188312255);
                break;
            case HashAlgorithmId.Sha512:
                text = StringPool.Lookup(-187817304);
                break;
            case HashAlgorithmId.MD2:
                text = StringPool.Lookup(-188312236);
                break;
            case HashAlgorithmId.MD5:
                text = StringPool.Lookup(-187695790);
                break;
            case HashAlgorithmId.RipeMD160:
                text = StringPool.Lookup(-188312226);
                break;
            default:
                throw new System.IO.IOException(StringPool.Lookup(-188312274) + digest.ToString());
        }
        // Writes two lines and then an empty line, after which the plain bytes follow.
        this.WriteString(StringPool.Lookup(-188313043) + ArmorEncodingStream.newLineText);
        this.WriteString(StringPool.Lookup(-188312091) + text + ArmorEncodingStream.newLineText + ArmorEncodingStream.newLineText);
        // Resets line tracking so the first cleartext byte is treated as the start of a line and
        // no earlier CR affects it.
        this.clearText = true;
        this.newLine = true;
        this.lastByte = 0;
    }

    public void EndCleartextSignature()
    {
        // Only leaves pass-through mode; the next byte goes to the armor path and, if start is
        // still true, writes the header.
        this.clearText = false;
    }

    public override void WriteByte(byte b)
    {
        // Cleartext mode copies each byte as is; a byte 45 that starts a line is followed by bytes
        // 32 and 45, so the output line begins 45, 32, 45.
        if (this.clearText)
        {
            this.outStream.WriteByte(b);
            if (this.newLine)
            {
                // An LF right after a CR keeps newLine true, so CR LF counts as one break; any
                // other byte ends the line-start state.
                if (b != 10 || this.lastByte != 13)
                {
                    this.newLine = false;
                }
                if (b == 45)
                {
                    this.outStream.WriteByte(32);
                    this.outStream.WriteByte(45);
                }
            }
            // A CR, or an LF not preceded by a CR, marks the next byte as a line start. Trace 13,
            // 10, 45: 13 sets newLine, 10 leaves it set, and 45 is escaped.
            if (b == 13 || (b == 10 && this.lastByte != 13))
            {
                this.newLine = true;
            }
            this.lastByte = (int)b;
            return;
        }
        if (this.start)
        {
            // Reads the tag from the first byte: with bit 64 set, the low six bits are the tag;
            // otherwise bits 2 to 5 are. For 153, bit 64 is clear, so (153 & 63) >> 2 = 25 >> 2 =
            // 6.
            int num = (((b & 64) != 0) ? ((int)(b & 63)) : ((int)(b & 63) >> 2));
            // Tags other than the three listed fall to the generic type text, including the two
            // named explicitly.
            switch ((PacketTag)num)
            {
                case PacketTag.PublicKey:
                    this.type = StringPool.Lookup(-188312088);
                    break;
                case PacketTag.SecretKey:
                    this.type = StringPool.Lookup(-188312127);
                    break;
                case PacketTag.Signature:
                    this.type = StringPool.Lookup(-188312103);
                    break;
                case PacketTag.SymmetricKeyEncryptedSessionKey:
                case PacketTag.OnePassSignature:
                default:
                    this.type = StringPool.Lookup(-188312151);
                    break;
            }
            // Writes the header line, then the comment entry, then the other entries in the
            // dictionary's enumeration order, then an empty line that ends the header.
            this.WriteString(ArmorEncodingStream.headerStart + this.type + ArmorEncodingStream.headerTail + ArmorEncodingStream.newLineText);
            if (this.headers.Contains(ArmorEncodingStream.CommentHeaderKey))
            {
                this.WriteHeaderEntry(ArmorEncodingStream.CommentHeaderKey, (string)this.headers[ArmorEncodingStream.CommentHeaderKey]);
            }
            foreach (System.Collections.DictionaryEntry dictionaryEntry in this.headers)
            {
                string text = (string)dictionaryEntry.Key;
                if (!(text == ArmorEncodingStream.CommentHeaderKey))
                {
                    string value = (string)dictionaryEntry.Value;
                    this.WriteHeaderEntry(text, value);
                }
            }
            this.WriteString(ArmorEncodingStream.newLineText);
            this.start = false;
        }
        // A full buffer is encoded only when the next byte arrives, so after any write one to
        // three bytes are always left waiting for Finish.
        if (this.bufferPtr == 3)
        {
            ArmorEncodingStream.EncodeBlock(this.outStream, this.buffer, this.bufferPtr);
            this.bufferPtr = 0;
            int num2 = this.chunkCount + 1;
            this.chunkCount = num2;
            // Every 16th group adds a line break. With exactly 48 bytes, the 16th group is encoded
            // by Finish instead, and Finish's own line break ends that line.
            if ((num2 & 15) == 0)
            {
                this.WriteString(ArmorEncodingStream.newLineText);
            }
        }
        // The checksum sees each byte just before it is buffered, so it covers exactly the bytes
        // that get encoded.
        this.crc.pws((int)b);
        this.buffer[this.bufferPtr++] = (int)(b & byte.MaxValue);
    }

    public override void Close()
    {
        // Nothing armored was written, or Close already ran, so no footer is emitted and the base
        // Close is not called.
        if (this.type == null)
        {
            return;
        }
        this.Finish();
        // Clearing type makes a second Close return early.
        this.type = null;
        this.start = true;
        base.Close();
    }

    private void Finish()
    {
        // Flushes the one to three pending bytes as a final padded group.
        if (this.bufferPtr > 0)
        {
            ArmorEncodingStream.EncodeBlock(this.outStream, this.buffer, this.bufferPtr);
        }
        this.WriteString(ArmorEncodingStream.newLineText + StringPool.Lookup(-187751041));
        // The checksum value is split into three bytes, high to low, and encoded as one full group
        // that reuses buffer; for example, 0x123456 gives 0x12, 0x34 and 0x56.
        int num = this.crc.pwu();
        this.buffer[0] = (num >> 16 & 255);
        this.buffer[1] = (num >> 8 & 255);
        this.buffer[2] = (num & 255);
        ArmorEncodingStream.EncodeBlock(this.outStream, this.buffer, 3);
        this.WriteString(ArmorEncodingStream.newLineText);
        // The footer repeats the type chosen in WriteByte, so it matches the header line.
        this.WriteString(ArmorEncodingStream.footerStart);
        this.WriteString(this.type);
        this.WriteString(ArmorEncodingStream.footerTail);
        this.WriteString(ArmorEncodingStream.newLineText);
        this.outStream.Flush();
    }

    private void WriteHeaderEntry(string name, string value)
    {
        // Each entry becomes one line made of the name, a separator text and the value.
        this.WriteString(name + StringPool.Lookup(-187701292) + value + ArmorEncodingStream.newLineText);
    }

    private void WriteString(string str)
    {
        // Every text piece reaches outStream as the bytes returned by Base64Codec.aeer.
        byte[] array = Base64Codec.aeer(str);
        this.outStream.Write(array, 0, array.Length);
    }
}
