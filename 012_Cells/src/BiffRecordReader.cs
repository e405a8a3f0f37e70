/*
 * Reads a binary worksheet stream record by record: each reader takes a 16-bit type and a 16-bit
 * length from an EofTrackingReader, loads the payload into the shared Data buffer, and turns the
 * bytes into workbook settings, formats, extern-sheet entries, sheet views, shapes or chart data.
 * RecordType, RecordLength, Data and Offset are shared mutable state, so each read overwrites what
 * the previous one left. Readers that follow continuation records read the next type and, if it is
 * not one they accept, seek back two bytes so the caller reads that type again. Font, XF and style
 * records are buffered and applied together by FlushPendingRecords. ReadSheet drives the load and
 * then calls ResetState and OnSheetEnd, unless an unexpected exception is rethrown.
 */
using System.Collections;
using System;
using System.Drawing;
using System.Text;
using System.IO;
internal partial class BiffRecordReader : RecordReaderBase2
{
    /// <summary>
    /// Not read by any method shown here.
    /// </summary>
    internal bool isDone = false;
    internal readonly int Index;
    [Tracked]
    internal readonly Workbook3 Workbook;
    /// <summary>
    /// Taken from the control properties, or built with every flag bit set when there are none.
    /// </summary>
    internal readonly ValueHolder3 Evaluator;
    /// <summary>
    /// Bit mask tested by the record readers to decide whether a record is decoded or skipped.
    /// </summary>
    internal RecordFlags Flags;
    [Tracked]
    private readonly ControlProperties properties;
    [Tracked]
    private readonly Workbook Context;
    /// <summary>
    /// Fixed in the constructor; when false, ReadSheet initializes the default format entries
    /// before reading.
    /// </summary>
    internal readonly bool IsEnabled;
    [Tracked]
    internal Worksheet3 CurrentCell;
    private bool pendingFlush = false;
    internal int MaxIndex = 0;
    private IStatisticsProvider PrimaryCache;
    private CalcBase StyleState;
    private Hashtable styleMap;
    private int[] RowStyles;
    /// <summary>
    /// Returned by GetSheetName and passed to FormatChangeList.ApplyChanges when XF records are
    /// flushed.
    /// </summary>
    private string HeaderText = null;
    /// <summary>
    /// Returned by GetSheetTitle and also passed to FormatChangeList.ApplyChanges.
    /// </summary>
    private string FooterText = null;
    protected ushort RecordType;
    protected ushort RecordLength;
    protected byte[] Data;
    /// <summary>
    /// Two-byte scratch buffer passed to every ReadUInt16 call, so reads through this instance must
    /// not overlap.
    /// </summary>
    internal readonly byte[] ReadBuffer = new byte[2];
    private readonly BorderInfo[] FormatSlots = new BorderInfo[32];
    internal bool inSubstream = false;
    private bool stylesLoaded = false;
    private int windowCount = 0;
    internal Hashtable objectTable;
    /// <summary>
    /// Raw XF payloads kept until FlushPendingRecords builds formats from them; null when nothing
    /// is pending.
    /// </summary>
    private ArrayList xfRecords = null;
    internal BinaryBlockReader BlockReader;
    private IntList indexList = new IntList(4);
    private StringBuilder headerBuilder;
    private StringBuilder footerBuilder;
    private int firstIndex = -1;
    private int lastIndex = -1;
    private ArrayList styleRecords = null;
    /// <summary>
    /// Raw font payloads replayed by FlushPendingRecords before the XF records that refer to them.
    /// </summary>
    private ArrayList fontRecords = null;
    /// <summary>
    /// Keyed by XF index; each value is a FormatChangeList applied to the format built at that
    /// index.
    /// </summary>
    private Hashtable formatChanges = new Hashtable();
    internal bool hasChart = false;
    private int objectCount;
    private int shapeCount;
    private int drawingCount;
    private int chartCount;
    private bool inChart = false;
    private int chartDepth = 0;
    int recordCount = 0;
    private bool hasWindow = false;
    internal Archive archive;
    internal bool IsEncrypted = false;
    private bool chartEnded = false;
    /// <summary>
    /// Set to 1 here and not changed by any method shown.
    /// </summary>
    private int MaxStyleIndex = 1;
    internal int HeaderExtra = 4;
    /// <summary>
    /// One-element array used as a by-reference cursor into Data and shared by the string readers.
    /// </summary>
    internal int[] Offset = new int[1];
    [Toggle(true)]
    internal BiffRecordReader(Workbook context, ControlProperties controlProperties, int index) : base(context.GetWorksheets(), controlProperties)
    {
        this.Context = context;
        this.Workbook = this.Context.GetWorksheets();
        this.properties = controlProperties;
        this.Index = index;
        // Without control properties every flag bit is set, so every flag-gated record is decoded,
        // and the reader is enabled.
        if (controlProperties == null)
        {
            this.Evaluator = new ValueHolder3((RecordFlags)(2147483647));
            this.Flags = (RecordFlags)(2147483647);
            this.IsEnabled = true;
        }
        else
        {
            this.Evaluator = controlProperties.GetCollection();
            this.Flags = this.Evaluator.GetTarget();
            // Otherwise the flags come from the properties' evaluator, and the reader is enabled
            // only when one flag bit is set.
            this.IsEnabled = (this.Flags & (RecordFlags)67108864) != 0;
        }
    }
    /// <summary>
    /// Returns HeaderText, which this class stores but does not assign in any method shown.
    /// </summary>
    internal string GetSheetName()
    {
        return this.HeaderText;
    }
    internal string GetSheetTitle()
    {
        return this.FooterText;
    }
    internal virtual void ReadHeader(EofTrackingReader reader)
    {
        // The first record must have type 2057; anything else marks the archive invalid and throws
        // an IO error that ReadSheet turns into a warning.
        this.RecordType = reader.ReadUInt16(this.ReadBuffer);
        if (this.RecordType != 2057)
        {
            this.archive.IsInvalid = true;
            throw new FormulaException(ErrorKind.IO, "");
        }
        this.RecordLength = reader.ReadUInt16(this.ReadBuffer);
        this.Data = new byte[(int)this.RecordLength];
        reader.ReadBytes(this.Data);
        // The second payload byte picks the case: 6 is accepted unless the first byte is 128, 5 is
        // rejected, and every other value is rejected; for example, bytes 1 and 6 return normally.
        if (this.Data[1] == 6)
        {
            if (this.Data[0] == 128)
            {
                throw new FormulaException(ErrorKind.UnsupportedFeature, "Crypto stream is not supported.");
            }
        }
        else if (this.Data[1] == 5)
        {
            throw new FormulaException(ErrorKind.UnsupportedFeature, "FIPS stream is not supported.");
        }
        else
        {
            throw new FormulaException(ErrorKind.UnsupportedFeature, "Repeated Encryption Mode stream is not supported.");
        }
    }
    internal virtual string ReadString(byte[] data, int[] position)
    {
        return StringCodec.Decode(data, position);
    }
    internal virtual string ReadStringWithLength(byte[] data, int[] position, int length)
    {
        return StringCodec.Decode(data, position, length, (int)this.RecordLength);
    }
    /// <summary>
    /// Reads a string whose character count is in the first two bytes and which may run on into
    /// records of type 60 or 519.
    /// </summary>
    internal virtual string ReadContinuedString(EofTrackingReader reader)
    {
        this.ReadRecordData(reader, 3);
        int remaining = BitConverter.ToUInt16(this.Data, 0);
        // Bit 0 clear in the flag byte means one byte per character; bits 8 and 4 add 2 and 4
        // bytes of extra header before the text.
        bool compressed = (this.Data[2] & 1) == 0;
        int start;
        start = 3 + ((this.Data[2] & 8) != 0 ? 2 : 0) + ((this.Data[2] & 4) != 0 ? 4 : 0);
        // Example: flags 0x09 give start 3+2 = 5, and a 25-byte record holds (25-5)/2 = 10
        // two-byte characters.
        int count = (this.RecordLength - start) / (compressed ? 1 : 2);
        string text = StringCodec.Decode(this.Data, start, compressed, count);
        remaining -= count;
        // Each continuation record starts with its own flag byte, so the width can change between
        // segments; the loop ends when the declared count is used up.
        while (remaining > 0)
        {
            this.RecordType = reader.ReadUInt16(this.ReadBuffer);
            ushort type = this.RecordType;
            if (type == 60 || type == 519)
            {
                this.ReadRecordData(reader, 1);
                compressed = (this.Data[0] & 1) == 0;
                start = 1;
                count = (this.RecordLength - start) / (compressed ? 1 : 2);
                text += StringCodec.Decode(this.Data, start, compressed, count);
                remaining -= count;
            }
            else
            {
                // On the first record that is not a continuation, the two type bytes are pushed
                // back for the caller.
                reader.SeekRelative(-2);
                return text;
            }
        }
        return text;
    }
    /// <summary>
    /// Skips the current record and every directly following record of type 60 or 519, then rewinds
    /// so the next type is read again.
    /// </summary>
    internal virtual void SkipContinueRecords(EofTrackingReader reader)
    {
        this.SkipRecord3(reader);
        while (true)
        {
            this.RecordType = reader.ReadUInt16(this.ReadBuffer);
            ushort type = this.RecordType;
            if (type != 60 && type != 519)
            {
                break;
            }
            this.SkipRecord3(reader);
        }
        reader.SeekRelative(-2);
    }
    /// <summary>
    /// Reads a string with a one-byte length at the cursor and advances the cursor past it; returns
    /// empty without moving the cursor if the length runs past the array.
    /// </summary>
    internal virtual string ReadShortString(byte[] data, int[] position)
    {
        int start = position[0];
        bool compressed = true;
        int length = (int)data[start];
        if (length + start > data.Length)
        {
            return string.Empty;
        }
        // A following byte of 0 or 1 is an option byte (1 means two bytes per character); any
        // other value means there is no option byte and the text starts right after the length.
        switch (data[start + 1])
        {
        case 0:
            start += 2;
            break;
        case 1:
            compressed = false;
            start += 2;
            break;
        default:
            start++;
            break;
        }
        // Example: length 3 with option byte 1 starts the text at start+2 and moves the cursor to
        // start+2+6.
        position[0] = start + length + (compressed ? 0 : length);
        return StringCodec.Decode(data, start, compressed, length);
    }
    internal virtual string ReadStringAt(int length)
    {
        // Decodes at the shared Offset cursor with RecordLength as the limit.
        return StringCodec.Decode(this.Data, this.Offset, length, (int)this.RecordLength);
    }
    internal virtual byte[] CopyBytes(byte[] data)
    {
        // Returns the same array instance; subclasses may override this.
        return data;
    }
    internal virtual string ReadRecordString(byte[] data)
    {
        // The string starts two bytes into the payload.
        this.Offset[0] = 2;
        return this.ReadString(data, this.Offset);
    }
    /// <summary>
    /// Overridable; this class reports 2.
    /// </summary>
    internal virtual int GetVersionNumber()
    {
        return 2;
    }
    internal virtual void ReadGridlineFlag(EofTrackingReader reader)
    {
        this.ReadRecordData(reader, 2);
        // Both payload bytes zero hide gridlines; any non-zero byte shows them.
        if (this.Data[0] == 0 && this.Data[1] == 0)
        {
            Application.GetView().SetGridlinesVisible(false);
        }
        else
        {
            Application.GetView().SetGridlinesVisible(true);
        }
    }
    internal virtual void ReadHeadersFlag(EofTrackingReader reader)
    {
        this.ReadRecordData(reader, 2);
        // Same rule as the gridline flag: both bytes zero hide headers, anything else shows them.
        if (this.Data[0] == 0 && this.Data[1] == 0)
        {
            Application.GetView().SetHeadersVisible(false);
        }
        else
        {
            Application.GetView().SetHeadersVisible(true);
        }
    }
    internal virtual CellResult ReadColumnInfo(EofTrackingReader reader)
    {
        this.ReadRecordData(reader, 2);
        CellResult result = new CellResult();
        result.Load(this.Data);
        return result;
    }
    /// <summary>
    /// Returns false when the record is too short or a size field runs past it; otherwise sets up
    /// decryption through the archive and returns true. IsEncrypted is set either way.
    /// </summary>
    internal virtual bool ReadEncryption(EofTrackingReader reader)
    {
        this.ReadRecordData(reader, 5);
        this.IsEncrypted = true;
        // A first word of zero selects the legacy scheme, handled by ReadLegacyEncryption.
        if (this.Data[0] == 0 && this.Data[1] == 0)
        {
            this.ReadLegacyEncryption(reader, 2);
            return true;
        }
        // Version byte 1 selects a fixed layout: 16-byte salt at 6, verifier at 22 and verifier
        // hash at 38, so at least 54 bytes are needed.
        if (this.Data[4] == 1)
        {
            if (this.RecordLength < 54)
            {
                return false;
            }
            this.Context.GetSettings().SetEncryptionType(ColorSet.Xor);
            byte[] salt;
            byte[] verifier;
            byte[] verifierHash;
            salt = new byte[16];
            verifier = new byte[16];
            verifierHash = new byte[16];
            Buffer.BlockCopy(this.Data, 6, salt, 0, 16);
            Buffer.BlockCopy(this.Data, 22, verifier, 0, 16);
            Buffer.BlockCopy(this.Data, 38, verifierHash, 0, 16);
            AgileDecryptor decryptor = new AgileDecryptor();
            string password = this.Context.GetSettings().GetPassword();
            // With no configured password a fixed built-in password is tried; if a configured
            // password fails, the built-in one is tried as well before giving up.
            if (string.IsNullOrEmpty(password))
            {
                password = "VelvetSweatshop";
            }
            if (!decryptor.TryUnlock(password, salt, verifier, verifierHash))
            {
                bool failed = true;
                if (password != "VelvetSweatshop")
                {
                    decryptor = new AgileDecryptor();
                    if (decryptor.TryUnlock("VelvetSweatshop", salt, verifier, verifierHash))
                    {
                        failed = false;
                    }
                }
                if (failed)
                {
                    // The message depends only on whether a password was configured.
                    throw new FormulaException(ErrorKind.IncorrectPassword, string.IsNullOrEmpty(this.Context.GetSettings().GetPassword()) ? "\x4d69\x7373\x696e\x67\x20\x70\x61\x73\x73\x77\x6f\x72\x64\x20\x66\x6f\x72\x20\x70\x72\x6f\x74\x65\x63\x74\x69\x6f\x6e\x2e" : "\x57\x72\x6f\x6e\x67\x20\x70\x61\x73\x73\x77\x6f\x72\x64\x20\x66\x6f\x72\x20\x70\x72\x6f\x74\x65\x63\x74\x69\x6f\x6e\x2e");
                }
            }
            this.WriteStreamsWithOptions(reader.baseStream, this.archive, decryptor);
        }
        else
        {
            if (this.RecordLength < 14)
            {
                return false;
            }
            // Otherwise the header size sits at offset 10 and must be at least 34 and fit, with 18
            // more bytes, inside the record.
            int size = BitConverter.ToInt32(this.Data, 10);
            if (size < 34 || (long)size + 18 > (long)this.RecordLength)
            {
                return false;
            }
            int position = 10;
            // These fields and the provider name are read relative to offset 10.
            uint algorithmId = BitConverter.ToUInt32(this.Data, position + 12);
            uint hashAlgorithmId = BitConverter.ToUInt32(this.Data, position + 16);
            uint keySize = BitConverter.ToUInt32(this.Data, position + 20);
            uint providerType = BitConverter.ToUInt32(this.Data, position + 24);
            // The provider name fills the header after its fixed 34 bytes; for example, a size of
            // 40 leaves 6 bytes, three UTF-16 characters.
            string providerName = Encoding.Unicode.GetString(this.Data, position + 36, size - 34);
            this.Context.GetSettings().SetEncryptionType(ColorSet.RC4);
            this.Context.GetSettings().SetKeyLength((int)keySize);
            // The salt size follows the header; salt and encrypted verifier each take that many
            // bytes, and a 4-byte hash size must still fit after them.
            position = 14 + size;
            size = (int)BitConverter.ToInt32(this.Data, position);
            position += 4;
            if (size < 0 || (long)position + 2L * size + 4 > (long)this.RecordLength)
            {
                return false;
            }
            byte[] salt = new byte[size];
            byte[] encryptedVerifier = new byte[size];
            Buffer.BlockCopy(this.Data, position, salt, 0, size);
            position += size;
            Buffer.BlockCopy(this.Data, position, encryptedVerifier, 0, size);
            position += size;
            size = (int)BitConverter.ToInt32(this.Data, position);
            position += 4;
            // The verifier hash is optional: when its size is negative or runs past the record, an
            // empty hash is used and no check against it is made.
            bool hasHash = size >= 0 && (long)position + size <= (long)this.RecordLength;
            byte[] verifierHash = new byte[hasHash ? size : 0];
            if (hasHash)
            {
                System.Array.Copy(this.Data, position, verifierHash, 0, size);
            }
            position += size;
            // Any exception in this block, including the one thrown just below and failures while
            // writing the streams, is rethrown as IncorrectPassword.
            try
            {
                bool noPassword = string.IsNullOrEmpty(this.Context.GetSettings().GetPassword());
                string password = noPassword ? "VelvetSweatshop" : this.Context.GetSettings().GetPassword();
                BinaryDecryptor decryptor = new BinaryDecryptor(password, salt, providerName, providerType, 0, hashAlgorithmId, algorithmId, keySize);
                // With no configured password and no hash there is nothing to verify against, so
                // loading stops.
                if (noPassword && !hasHash)
                {
                    throw new FormulaException(ErrorKind.IncorrectPassword, "\x4d69\x7373\x69\x6e\x67\x20\x70\x61\x73\x73\x77\x6f\x72\x64\x20\x66\x6f\x72\x20\x70\x72\x6f\x74\x65\x63\x74\x69\x6f\x6e\x2e");
                }
                if (hasHash && !decryptor.VerifyPassword(encryptedVerifier, verifierHash))
                {
                    bool verified = false;
                    if (password != "VelvetSweatshop")
                    {
                        decryptor = new BinaryDecryptor("VelvetSweatshop", salt, providerName, providerType, 0, hashAlgorithmId, algorithmId, keySize);
                        verified = decryptor.VerifyPassword(encryptedVerifier, verifierHash);
                    }
                    if (!verified)
                    {
                        throw new FormulaException(ErrorKind.IncorrectPassword, "\x57\x72\x6f\x6e\x67\x20\x70\x61\x73\x73\x77\x6f\x72\x64\x20\x66\x6f\x72\x20\x70\x72\x6f\x74\x65\x63\x74\x69\x6f\x6e\x2e");
                    }
                }
                this.WriteStreamsWithProperties(reader.baseStream, this.archive, decryptor);
                // Encryption type and key length are stored again after the streams are written.
                this.Context.GetSettings().SetEncryptionType(ColorSet.RC4);
                this.Context.GetSettings().SetKeyLength((int)keySize);
            }
            catch
            {
                throw new FormulaException(ErrorKind.IncorrectPassword, string.IsNullOrEmpty(this.Context.GetSettings().GetPassword()) ? "\x4d69\x7373\x69\x6e\x67\x20\x70\x61\x73\x73\x77\x6f\x72\x64\x20\x66\x6f\x72\x20\x70\x72\x6f\x74\x65\x63\x74\x69\x6f\x6e\x2e" : "\x57\x72\x6f\x6e\x67\x20\x70\x61\x73\x73\x77\x6f\x72\x64\x20\x66\x6f\x72\x20\x70\x72\x6f\x74\x65\x63\x74\x69\x6f\x6e\x2e");
            }
        }
        return true;
    }
    internal virtual void ReadSharedRecord(EofTrackingReader reader)
    {
        // When this flag bit is set the raw payload is kept in the workbook's record store, whose
        // list is created on first use; otherwise the record is skipped.
        if ((this.Flags & (RecordFlags)1048576) != 0)
        {
            this.WriteRecordHeader(reader, (int)this.RecordType);
            if (this.Workbook.GetRecordStore().GetRecords() == null)
            {
                this.Workbook.GetRecordStore().SetRecords(new ArrayList());
            }
            this.Workbook.GetRecordStore().GetRecords().Add(this.Data);
        }
        else
        {
            this.SkipRecord3(reader);
        }
    }
    /// <summary>
    /// Overridable hook with no action here.
    /// </summary>
    internal virtual void OnBeginSheet()
    {
    }
    /// <summary>
    /// Reads a count and then 6-byte entries of index, first and last, passing each to ranges when
    /// it is given and to counts otherwise.
    /// </summary>
    internal virtual void ReadCellRanges(EofTrackingReader reader, RangeCollection ranges, CountSource counts)
    {
        this.ReadRecordData(reader, 0);
        if (this.RecordLength == 0)
        {
            return;
        }
        ushort count = BitConverter.ToUInt16(this.Data, 0);
        // At most 1024 entries are read, and reading stops at the first entry that would pass the
        // record's end; for example, the second entry starts at 8 and needs 14 bytes.
        for (int i = 0; i < (int)count && i < 1024; i++)
        {
            int position = 6 * i + 2;
            if (position + 6 > (int)this.RecordLength)
            {
                break;
            }
            ushort index = BitConverter.ToUInt16(this.Data, position);
            int first = (int)BitConverter.ToUInt16(this.Data, position + 2);
            int last = (int)BitConverter.ToUInt16(this.Data, position + 4);
            // A reversed pair is swapped so first never exceeds last.
            if (last < first)
            {
                int swap = first;
                first = last;
                last = swap;
            }
            // The two targets take their arguments in a different order.
            if (ranges != null)
            {
                ranges.MergeRange((int)index, first, last);
            }
            else
            {
                counts.MergeRange(first, last, (int)index);
            }
        }
    }
    private void ReadZoomScale(EofTrackingReader reader)
    {
        this.ReadRecordData(reader, 2);
        int scale = (int)BitConverter.ToInt16(this.Data, 0);
        // Negative values are skipped; any other value becomes the owner's zoom and goes to
        // SetZoom as a view that is not page-break preview.
        if (scale >= 0 && scale <= 65535)
        {
            this.Workbook.GetOwner().GetSettings().Zoom = scale;
            this.SetZoom(this.Workbook.GetOwner().GetSettings().Zoom, false);
        }
    }
    /// <summary>
    /// Overridable hook with no action here.
    /// </summary>
    internal virtual void SetZoom(int zoom, bool isPageBreakView)
    {
    }
    internal virtual void ReadSheetDefinedName(EofTrackingReader reader, NameFormula formula)
    {
        this.ReadRecordData(reader, 0);
        this.Offset[0] = 0;
        string name = this.ReadString(this.Data, this.Offset);
        // A leading character 2 is dropped from the name before it is used.
        if (name.StartsWith("\x0002"))
        {
            name = name.Substring(1);
        }
        // The formula text follows the name at the cursor where the name read left it.
        string text = this.ReadUnicodeString(this.Data, this.Offset[0]);
        string result = this.BuildNameFormula(text, name);
        formula.formulaText = result;
    }
    /// <summary>
    /// Reads from the shared Data buffer; returns null for a zero length, drops a leading character
    /// 2, and passes the rest through NameDefinition.Normalize.
    /// </summary>
    internal virtual string ReadUnicodeString(byte[] data, int offset)
    {
        ushort length = BitConverter.ToUInt16(this.Data, offset);
        if (length == 0)
        {
            return null;
        }
        string text = StringCodec.Decode(this.Data, offset);
        if (text[0] == '\x0002')
        {
            text = text.Substring(1);
        }
        text = NameDefinition.Normalize(text);
        return text;
    }
    internal virtual void OnSkipRecord(EofTrackingReader reader)
    {
    }
    /// <summary>
    /// Rebuilds the workbook's extern-sheet list from a count followed by 6-byte triples of book,
    /// first and last sheet.
    /// </summary>
    internal virtual void ReadRowHeights(EofTrackingReader reader)
    {
        // Skipped unless LoadAll is set or one of these flag bits is set.
        if (!this.LoadAll && (this.Flags & (RecordFlags)(403701759)) == 0)
        {
            this.SkipRecord3(reader);
            return;
        }
        // The self reference is added before the list is cleared.
        this.AddSelfReference();
        this.ReadRecordData(reader, 2);
        ushort count = BitConverter.ToUInt16(this.Data, 0);
        this.Workbook.GetExternSheets().Clear();
        // When the declared count does not fit, only whole entries in this record are read and the
        // rest come from records of type 60 that follow; for example, count 5 needs 32 bytes, so a
        // 20-byte record holds (20-2)/6 = 3 entries.
        if (((int)(count * 6 + 2) > this.Data.Length))
        {
            int available = (this.Data.Length - 2) / 6;
            for (int i = 0; i < available; i++)
            {
                ushort book = BitConverter.ToUInt16(this.Data, 6 * i + 2);
                ushort first = BitConverter.ToUInt16(this.Data, 6 * i + 4);
                ushort last = BitConverter.ToUInt16(this.Data, 6 * i + 6);
                this.Workbook.GetExternSheets().Add((int)book, (int)first, (int)last);
            }
            while (true)
            {
                this.RecordType = reader.ReadUInt16(this.ReadBuffer);
                if (this.RecordType != 60)
                {
                    reader.SeekRelative(-2);
                    break;
                }
                this.ReadRecordData(reader, 0);
                // Continuation records carry no count; triples start at offset 0.
                available = this.Data.Length / 6;
                for (int k = 0; k < available; k++)
                {
                    ushort book = BitConverter.ToUInt16(this.Data, 6 * k);
                    ushort first = BitConverter.ToUInt16(this.Data, 6 * k + 2);
                    ushort last = BitConverter.ToUInt16(this.Data, 6 * k + 4);
                    this.Workbook.GetExternSheets().Add((int)book, (int)first, (int)last);
                }
            }
        }
        else
        {
            for (int i = 0; i < (int)count; i++)
            {
                ushort book = BitConverter.ToUInt16(this.Data, 6 * i + 2);
                ushort first = BitConverter.ToUInt16(this.Data, 6 * i + 4);
                ushort last = BitConverter.ToUInt16(this.Data, 6 * i + 6);
                this.Workbook.GetExternSheets().Add((int)book, (int)first, (int)last);
            }
        }
    }
    /// <summary>
    /// Builds one format from an XF payload: ReadXfHeader reads the leading part, and this method
    /// decodes alignment, borders, diagonals and fill from the fixed bytes 7 to 19.
    /// </summary>
    internal virtual int ReadXfRecord(CellFormat7 format, byte[] data)
    {
        int color;
        int result = this.ReadXfHeader(format, data);
        // Rotations 0 to 90 and 255 are kept; other values map to 90 minus the value, so 135
        // becomes -45.
        format.Rotation = (data[7] <= 90 || data[7] == 255) ? data[7] : (90 - data[7]);
        // Byte 8 holds the indent in its low nibble, shrink-to-fit in bit 16 and two flags in its
        // top bits, which are ORed into TextFlags.
        format.Indent = (byte)(data[8] & 15);
        format.SetShrinkToFit(((int)(data[8] & 16)) != 0);
        format.TextFlags |= (byte)(data[8] & 192);
        // Each side's line style is a 4-bit nibble: left and right in byte 10, top and bottom in
        // byte 11.
        this.SetBorderLine(format, data[10] & 15, BorderSide.LeftBorder);
        this.SetBorderLine(format, (data[10] & 240) >> 4, BorderSide.RightBorder);
        this.SetBorderLine(format, data[11] & 15, BorderSide.TopBorder);
        this.SetBorderLine(format, (data[11] & 240) >> 4, BorderSide.BottomBorder);
        // Border colours are 7-bit palette indices; 64 or above is stored as automatic, anything
        // lower as indexed.
        color = data[12] & 127;
        if (color < 0 || color >= 64)
        {
            format.GetBorders()[BorderSide.LeftBorder].Color.Set(ColorModel.Automatic, color);
        }
        else
        {
            format.GetBorders()[BorderSide.LeftBorder].Color.Set(ColorModel.Indexed, color);
        }
        // The right colour spans bytes: bit 7 of byte 12 is its low bit and the low 6 bits of byte
        // 13 the rest; for example, bytes 0x88 and 0x01 give a left colour of 8 and a right colour
        // of 1 + 2 = 3.
        color = ((data[12] & 128) >> 7) + ((data[13] & 63) << 1);
        if (color < 0 || color >= 64)
        {
            format.GetBorders()[BorderSide.RightBorder].Color.Set(ColorModel.Automatic, color);
        }
        else
        {
            format.GetBorders()[BorderSide.RightBorder].Color.Set(ColorModel.Indexed, color);
        }
        // The top two bits of byte 13 choose the diagonals: 1 down, 2 up, 3 both, 0 none.
        int diagonal = (data[13] & 192) >> 6;
        color = data[14] & 127;
        if (color < 0 || color >= 64)
        {
            format.GetBorders()[BorderSide.TopBorder].Color.Set(ColorModel.Automatic, color);
        }
        else
        {
            format.GetBorders()[BorderSide.TopBorder].Color.Set(ColorModel.Indexed, color);
        }
        color = ((data[14] & 128) >> 7) + ((data[15] & 63) << 1);
        if (color < 0 || color >= 64)
        {
            format.GetBorders()[BorderSide.BottomBorder].Color.Set(ColorModel.Automatic, color);
        }
        else
        {
            format.GetBorders()[BorderSide.BottomBorder].Color.Set(ColorModel.Indexed, color);
        }
        // The diagonal colour takes its low 2 bits from the top of byte 15 and its upper 5 from
        // byte 16.
        color = ((data[15] & 192) >> 6) + ((data[16] & 31) << 2);
        CellColor diagonalColor = new CellColor(false);
        if (color < 0 || color >= 64)
        {
            diagonalColor.Set(ColorModel.Automatic, color);
        }
        else
        {
            diagonalColor.Set(ColorModel.Indexed, color);
        }
        // The diagonal line style takes 3 bits from the top of byte 16 and a fourth from bit 0 of
        // byte 17.
        int diagonalLine = ((data[16] & 224) >> 5) + ((data[17] & 1) << 3);
        switch (diagonal)
        {
        case 1:
            format.GetBorders()[BorderSide.DiagonalDown].Color = diagonalColor;
            this.SetBorderLine(format, diagonalLine, BorderSide.DiagonalDown);
            break;
        case 2:
            format.GetBorders()[BorderSide.DiagonalUp].Color = diagonalColor;
            this.SetBorderLine(format, diagonalLine, BorderSide.DiagonalUp);
            break;
        case 3:
            // For both diagonals the same CellColor instance is assigned to each side.
            format.GetBorders()[BorderSide.DiagonalDown].Color = diagonalColor;
            this.SetBorderLine(format, diagonalLine, BorderSide.DiagonalDown);
            format.GetBorders()[BorderSide.DiagonalUp].Color = diagonalColor;
            this.SetBorderLine(format, diagonalLine, BorderSide.DiagonalUp);
            break;
        }
        // The fill pattern is the top 6 bits of byte 17; the fill colours come from the 16-bit
        // value at 18.
        format.FillPattern = (BorderStyle4)((data[17] & 252) >> 2);
        this.SetFillColors(format, (int)BitConverter.ToInt16(data, 18));
        if ((data[19] & 64) != 0)
        {
            format.SetPivotButton(true);
        }
        this.ReadXfOptions(format, data, 9);
        return result;
    }
    /// <summary>
    /// Turns the buffered font, XF and style records into workbook formats in that order, so XF
    /// entries can refer to fonts and styles to XF entries.
    /// </summary>
    private void FlushPendingRecords()
    {
        // Header and footer are loaded on every call, even when nothing is buffered.
        this.LoadHeaderFooter();
        if (this.xfRecords != null)
        {
            this.stylesLoaded = true;
            if (this.fontRecords != null)
            {
                for (int i = 0; i < this.fontRecords.Count; i++)
                {
                    byte[] record = (byte[])this.fontRecords[i];
                    this.ReadFontRecord(record);
                }
            }
            else
            {
                ((DefinedNameCollection2)(this.Workbook.GetFormatCollection())).AddBuiltInNames();
            }
            this.fontRecords = null;
            // Formats are appended in buffer order, so each one's position in the collection
            // equals its XF index, which is also the key into formatChanges.
            for (int index = 0; index < this.xfRecords.Count; index++)
            {
                byte[] record = (byte[])this.xfRecords[index];
                CellFormat7 format = new CellFormat7(this.Workbook);
                this.ReadXfRecord(format, record);
                ((DefinedNameCollection2)(this.Workbook.GetFormatCollection())).AppendEntry(format);
                if (this.formatChanges != null && this.formatChanges[index] != null && ((FormatChangeList)this.formatChanges[index]).ApplyChanges(format, this.HeaderText, this.FooterText))
                {
                    // If changes were applied at XF index 15, that format replaces the first
                    // default format.
                    if (index == 15)
                    {
                        this.Workbook.GetDefaultFormats()[0] = format.CreateStyle();
                    }
                }
            }
            if (this.styleRecords != null)
            {
                for (int k = 0; k < this.styleRecords.Count; k++)
                {
                    byte[] record = (byte[])this.styleRecords[k];
                    this.ReadStyleRecord(record);
                }
            }
            this.Workbook.UpdateStyles();
            // Clearing the buffer makes later calls skip this branch.
            this.xfRecords = null;
            return;
        }
        // If no XF records were ever loaded, the format tables are cleared and reset with 48
        // entries.
        if (!this.stylesLoaded)
        {
            this.fontRecords = null;
            this.xfRecords = null;
            this.Workbook.GetFormats().Clear();
            this.Workbook.ResetFormats(48);
        }
    }
    internal virtual void ReadDrawingRecords(EofTrackingReader reader)
    {
        // Formats are flushed first so the records that follow can use them.
        this.FlushPendingRecords();
        // The record whose type the caller already read is always handled; after that, only
        // directly following records of type 133 are read, and the first other type is pushed
        // back.
        do
        {
            this.ReadRecordData(reader, 6);
            this.ReadOutlineLevels(reader);
            this.RecordType = reader.ReadUInt16(this.ReadBuffer);
        }
        while (this.RecordType == 133);
        reader.SeekRelative(-2);
    }
    /// <summary>
    /// Expects the type to be consumed already; reads the length and seeks past the payload.
    /// </summary>
    internal virtual void SkipRecord2(EofTrackingReader reader)
    {
        this.RecordLength = reader.ReadUInt16(this.ReadBuffer);
        reader.SeekRelative((int)this.RecordLength);
    }
    internal virtual void ReadChartData(EofTrackingReader reader)
    {
        this.RecordLength = reader.ReadUInt16(this.ReadBuffer);
        // Skipped unless this flag bit is set.
        if ((this.Flags & (RecordFlags)65536) == 0)
        {
            reader.SeekRelative((int)this.RecordLength);
            return;
        }
        // The payload's first word must be zero, or the rest of the record is skipped; that word
        // is not kept.
        if (reader.ReadUInt16(this.ReadBuffer) != 0)
        {
            reader.SeekRelative(this.RecordLength - 2);
            return;
        }
        byte[] block = new byte[this.RecordLength - 2];
        reader.ReadBytes(block);
        ArrayList blocks = new ArrayList();
        blocks.Add(block);
        int total = block.Length;
        while (true)
        {
            this.RecordType = reader.ReadUInt16(this.ReadBuffer);
            // Records of type 77 lose their own first two bytes; records of type 60 are kept
            // whole, and any other type ends the data.
            if (this.RecordType == 77)
            {
                this.RecordLength = reader.ReadUInt16(this.ReadBuffer);
                reader.ReadUInt16(this.ReadBuffer);
                block = new byte[this.RecordLength - 2];
                reader.ReadBytes(block);
                blocks.Add(block);
                total += block.Length;
            }
            else
            {
                if (this.RecordType != 60)
                {
                    break;
                }
                this.ReadRecordData(reader, 0);
                blocks.Add(this.Data);
                total += (int)this.RecordLength;
            }
        }
        reader.SeekRelative(-2);
        // Blocks are joined in order; for example, a first record of length 10 gives 8 bytes, a
        // type-77 record of length 6 gives 4, and a type-60 record of length 5 gives 5, 17 in
        // total.
        byte[] result = new byte[total];
        total = 0;
        for (int i = 0; i < blocks.Count; i++)
        {
            block = (byte[])blocks[i];
            System.Array.Copy(block, 0, result, total, block.Length);
            total += block.Length;
        }
        this.CurrentCell.GetOwner().GetView().SetChartData(result);
    }
    internal virtual string GetFormulaText()
    {
        return this.ReadString(this.Data, this.Offset);
    }
    /// <summary>
    /// Reads 8 bytes at the cursor, unsigned rows and then signed columns, and advances the cursor
    /// by 8.
    /// </summary>
    internal virtual CellRange6 ReadCellRange(byte[] data, int[] position)
    {
        int offset = position[0];
        CellRange6 range = new CellRange6();
        range.FirstRow = BitConverter.ToUInt16(data, offset);
        range.LastRow = BitConverter.ToUInt16(data, offset + 2);
        range.FirstColumn = BitConverter.ToInt16(data, offset + 4);
        range.LastColumn = BitConverter.ToInt16(data, offset + 6);
        offset += 8;
        position[0] = offset;
        return range;
    }
    /// <summary>
    /// Same layout as ReadCellRange, repeated count times, with the cursor moved past all entries.
    /// </summary>
    internal virtual void ReadCellRangeList(byte[] data, int[] position, int count, ArrayList ranges)
    {
        int offset = position[0];
        for (int i = 0; i < count; i++)
        {
            CellRange6 range = new CellRange6();
            range.FirstRow = BitConverter.ToUInt16(data, offset);
            range.LastRow = BitConverter.ToUInt16(data, offset + 2);
            range.FirstColumn = BitConverter.ToInt16(data, offset + 4);
            range.LastColumn = BitConverter.ToInt16(data, offset + 6);
            offset += 8;
            ranges.Add(range);
        }
        position[0] = offset;
    }
    /// <summary>
    /// Reads from the shared Data buffer at the shared Offset cursor.
    /// </summary>
    internal virtual string ReadStringAtOffset(byte[] data, int[] position, int length)
    {
        return this.ReadString(this.Data, this.Offset);
    }
    internal virtual string ReadStringWithOffset(byte[] data, int[] position, int length, int limit)
    {
        return this.ReadStringWithLength(this.Data, this.Offset, length);
    }
    /// <summary>
    /// Reads a string with a 2-byte length and a 1-byte flag into rule.Text, following a split into
    /// a record of type 60 or 175; returns false and pushes back the type when no such record
    /// follows.
    /// </summary>
    internal virtual bool TryReadSegment(int[] position, EofTrackingReader reader, ConditionRule rule)
    {
        int offset = position[0];
        int length = 0;
        bool compressed = false;
        // A cursor at or past the end means the string starts in the next record, at offset 0.
        if (offset >= this.RecordLength)
        {
            this.RecordType = reader.ReadUInt16(this.ReadBuffer);
            if (this.RecordType == 60 || this.RecordType == 175)
            {
                this.ReadRecordData(reader, 0);
                offset = 0;
            }
            else
            {
                reader.SeekRelative(-2);
                return false;
            }
        }
        // The 3-byte header itself may be split; for example, with 20 bytes and the cursor at 18,
        // two header bytes come from this record and one from the next, and the text starts at
        // offset 1 there.
        if (offset + 3 > this.RecordLength)
        {
            int head = this.RecordLength - offset;
            byte[] header = new byte[3];
            Buffer.BlockCopy(this.Data, offset, header, 0, head);
            this.RecordType = reader.ReadUInt16(this.ReadBuffer);
            if (this.RecordType == 60 || this.RecordType == 175)
            {
                this.ReadRecordData(reader, 0);
                offset = 0;
            }
            else
            {
                reader.SeekRelative(-2);
                return false;
            }
            Buffer.BlockCopy(this.Data, 0, header, head, 3 - head);
            offset = 3 - head;
            length = BitConverter.ToUInt16(header, 0);
            compressed = header[2] == (byte)0;
            rule.Text = StringCodec.Decode(this.Data, offset, compressed, length);
            // The cursor moves by the decoded text's length, doubled for two-byte characters.
            offset += rule.Text.Length + (compressed ? 0 : rule.Text.Length);
            position[0] = offset;
            return true;
        }
        length = BitConverter.ToUInt16(this.Data, offset);
        compressed = this.Data[offset + 2] == (byte)0;
        // Bytes needed: 3 header bytes plus the characters, doubled if uncompressed; for example,
        // 10 two-byte characters need 23.
        int size = length + 3 + (compressed ? 0 : length);
        // When the string runs past this record, header and characters are joined into one buffer;
        // with 23 bytes from cursor 10 in a 20-byte record, 13 come from the next record and the
        // cursor ends at 13.
        if (offset + size > this.RecordLength)
        {
            int head = this.RecordLength - offset;
            byte[] buffer = new byte[size];
            Buffer.BlockCopy(this.Data, offset, buffer, 0, head);
            this.RecordType = reader.ReadUInt16(this.ReadBuffer);
            if (this.RecordType == 60 || this.RecordType == 175)
            {
                this.ReadRecordData(reader, 0);
                offset = 0;
            }
            else
            {
                reader.SeekRelative(-2);
                return false;
            }
            Buffer.BlockCopy(this.Data, 0, buffer, head, size - head);
            offset = size - head;
            rule.Text = StringCodec.Decode(buffer, 3, compressed, length);
            position[0] = offset;
            return true;
        }
        rule.Text = StringCodec.Decode(this.Data, offset + 3, compressed, length);
        offset += size;
        position[0] = offset;
        return true;
    }
    internal virtual void ReadHyperlink(EofTrackingReader reader)
    {
        // Skipped unless one of these flag bits is set; payloads shorter than 8 bytes are ignored
        // after being read.
        if ((this.Flags & (RecordFlags)402653952) == 0)
        {
            this.SkipRecord3(reader);
            return;
        }
        this.ReadRecordData(reader, 0);
        if (this.RecordLength < 8)
        {
            return;
        }
        CellData found = null;
        foreach (CellData item in this.CurrentCell.GetObjects())
        {
            // The target is the first object whose cached order equals the word at offset 6.
            if (item.GetCachedOrder() == (int)BitConverter.ToUInt16(this.Data, 6))
            {
                found = item;
                break;
            }
        }
        // Only a SpreadsheetRange target is changed: width from offset 0, height from byte 2, then
        // the shape is added to the comments and locked.
        if (found != null && found is SpreadsheetRange)
        {
            DiagramShape shape = ((SpreadsheetRange)found).GetBounds2();
            shape.Width((int)BitConverter.ToUInt16(this.Data, 0));
            shape.Height((int)this.Data[2]);
            this.CurrentCell.GetComments().Add(shape);
            shape.IsLocked(true);
            int length = (int)BitConverter.ToUInt16(this.Data, 8);
            // A label that does not fit leaves the shape added but without a label.
            if (11 + length > this.RecordLength)
            {
                return;
            }
            // Byte 10 of zero means one-byte ASCII characters; any other value means UTF-16, two
            // bytes each.
            if (this.Data[10] == 0)
            {
                shape.Label = Encoding.ASCII.GetString(this.Data, 11, length);
            }
            else
            {
                shape.Label = Encoding.Unicode.GetString(this.Data, 11, length * 2);
            }
        }
    }
    internal virtual HeaderInfo ReadDefaultFormat(EofTrackingReader reader, HeaderInfo info)
    {
        // The first call fills the view passed in; each later call adds a new view to the
        // worksheet.
        this.windowCount++;
        if (this.windowCount > 1)
        {
            info = new HeaderInfo(Application.Worksheet);
            Application.Worksheet.sheetViews.Add(info);
        }
        this.ReadRecordData(reader, 10);
        // Only the low 10 bits of the first word are kept as options.
        info.Options = (ushort)((int)BitConverter.ToUInt16(this.Data, 0) & 1023);
        if ((this.Data[1] & 8) != 0)
        {
            info.Mode = PrintMode.PageBreakPreview;
        }
        info.TopRow = BitConverter.ToUInt16(this.Data, 2);
        info.LeftColumn = (int)this.Data[4];
        // Records longer than 10 bytes hold a palette index in byte 6 and two zoom values at 10
        // and 12; a zero zoom leaves that level unchanged.
        if (this.RecordLength > 10)
        {
            info.GridlineColor = (int)this.Data[6];
            int zoom = (int)BitConverter.ToUInt16(this.Data, 10);
            if (zoom != 0)
            {
                info.ZoomLevels[1] = zoom;
            }
            zoom = (int)BitConverter.ToUInt16(this.Data, 12);
            if (zoom != 0)
            {
                info.ZoomLevels[0] = zoom;
            }
        }
        else if (this.Data[6] != 0 || this.Data[7] != 0 || this.Data[8] != 0)
        {
            // Shorter records hold RGB in bytes 6 to 8, which is looked up in the palette and used
            // only when the index found is above 0.
            int color = this.Workbook.GetPalette().IndexOf(Color.FromArgb(0, (int)this.Data[6], (int)this.Data[7], (int)this.Data[8]));
            if (color > 0)
            {
                info.GridlineColor = color;
            }
        }
        return info;
    }
    /// <summary>
    /// Loads a sheet: ReadSheetRecords reads the opening records, then extern-sheet entries are
    /// added and ProcessRecords reads the rest.
    /// </summary>
    internal virtual void ReadSheet(Stream stream)
    {
        EofTrackingReader reader = new EofTrackingReader(stream);
        this.Workbook.BeginLoad();
        bool failed = false;
        if (!this.IsEnabled)
        {
            ((DefinedNameCollection2)(this.Workbook.GetFormatCollection())).InitializeDefaults();
        }
        try
        {
            if (this.ReadSheetRecords(reader))
            {
                if (this.Context.Drawings != null)
                {
                    this.drawingCount = this.Context.Drawings.Count;
                } else
                {
                    this.drawingCount = 0;
                }
                this.MaxIndex = this.Workbook.GetFormatCollection().EntryCount() - 1;
                // Each worksheet gets an entry covering only itself, tied to the self reference.
                int selfIndex = this.AddSelfReference();
                for (int i = 0; i < this.Workbook.Count; i++)
                {
                    this.Workbook.GetExternSheets().Add((ushort)selfIndex, (ushort)i, (ushort)i);
                }
                this.OnSheetEnd();
                this.ProcessRecords(reader);
            }
            else
            {
                failed = true;
            }
        }
        catch (FormulaException exception)
        {
            // IO and invalid-data errors become an invalid-file warning and a failed load; any
            // other FormulaException is rethrown and skips the cleanup below.
            if (exception.GetKind() == ErrorKind.IO || exception.GetKind() == ErrorKind.InvalidData)
            {
                this.Context.GetSettings().GetWarningHandler().Warn(new ErrorRecord(ErrorKind2.InvalidFile, exception.Message));
                failed = true;
            }
            else
            {
                throw exception;
            }
        }
        // On success OnSheetEnd has already run once before ProcessRecords and runs again here.
        this.ResetState(failed);
        this.OnSheetEnd();
    }
    /// <summary>
    /// Overridable hook with no action here.
    /// </summary>
    internal virtual void OnSheetEnd()
    {
    }
}
