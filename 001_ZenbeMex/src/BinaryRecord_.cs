internal abstract partial class BinaryRecord {

    /// <summary>
    /// Cached once in the static constructor and used by ToString and HexDump as the line
    /// terminator.
    /// </summary>
    private static readonly string NewLine;
    /// <summary>
    /// Tag codes are built in the static constructor from string-table names via ToTagCode;
    /// Initialize compares header fields against some of them and GetDescriptor uses others as keys
    /// into the resource table.
    /// </summary>
    public static readonly int TagCode01;
    public static readonly int TagCode02;
    public static readonly int TagCode03;
    public static readonly int TagCode04;
    public static readonly int TagCode05;
    public static readonly int TagCode06;
    public static readonly int TagCode07;
    public static readonly int TagCode08;
    public static readonly int TagCode09;
    public static readonly int TagCode10;
    public static readonly int TagCode11;
    public static readonly int TagCode12;
    public static readonly int TagCode13;
    public static readonly int TagCode14;
    public static readonly int TagCode15;
    public static readonly int TagCode16;
    public static readonly int TagCode17;

    /// <summary>
    /// Parsed from the record bytes in Initialize; supplies the signature, version and kind that
    /// Initialize validates.
    /// </summary>
    private Constants header;

    /// <summary>
    /// Built from the same byte array as the header and looked up by tag code in GetDescriptor.
    /// </summary>
    private ResourceTable table;

    private byte[] data;

    private ConfigStore config;

    /// <summary>
    /// Takes both the configuration and the bytes from the context, then validates through
    /// Initialize, so construction throws FormatFailure on bytes that do not pass the header check.
    /// </summary>
    protected internal BinaryRecord(DecodeContext context) {
        config = context.Config;
        data = context.GetData();
        this.Initialize(data);
    }

    /// <summary>
    /// Unlike the context constructor, this one leaves config unset.
    /// </summary>
    protected internal BinaryRecord(byte[] data) {
        this.data = data;
        this.Initialize(data);
    }

    /// <summary>
    /// Runs before any static member is used, so every tag code is ready before the first
    /// Initialize call compares against them.
    /// </summary>
    static BinaryRecord() {
        NewLine = System.Environment.NewLine;
        TagCode01 = ToTagCode(StringTable2.Lookup(-2076490191));
        TagCode02 = ToTagCode(StringTable2.Lookup(-2076490194));
        TagCode03 = ToTagCode(StringTable2.Lookup(-2076490149));
        TagCode04 = ToTagCode(StringTable2.Lookup(-2076490160));
        TagCode05 = ToTagCode(StringTable2.Lookup(-2076490163));
        TagCode06 = ToTagCode(StringTable2.Lookup(-2076490118));
        TagCode07 = ToTagCode(StringTable2.Lookup(-2076490121));
        TagCode08 = ToTagCode(StringTable2.Lookup(-2076490132));
        TagCode09 = ToTagCode(StringTable2.Lookup(-2076490087));
        TagCode10 = ToTagCode(StringTable2.Lookup(-2076490090));
        TagCode11 = ToTagCode(StringTable2.Lookup(-2076490109));
        TagCode12 = ToTagCode(StringTable2.Lookup(-2076490056));
        TagCode13 = ToTagCode(StringTable2.Lookup(-2076490059));
        TagCode14 = ToTagCode(StringTable2.Lookup(-2076490078));
        TagCode15 = ToTagCode(StringTable2.Lookup(-2076490017));
        TagCode16 = ToTagCode(StringTable2.Lookup(-2076490028));
        TagCode17 = ToTagCode(StringTable2.Lookup(-2076313531));
    }

    private int GetVersion() {
        return header.Version;
    }

    private int GetKind() {
        return header.Kind;
    }

    private int GetSignature() {
        return header.Signature;
    }

    public virtual Constants GetHeaderBlock() {
        return header;
    }

    public virtual ResourceTable GetTableStream() {
        return table;
    }

    /// <summary>
    /// Reads the first four bytes that ErrorReporter2.GetBytes returns for the name as a big-endian
    /// int, so the name must encode to at least four bytes; bytes past the fourth do not affect the
    /// key.
    /// </summary>
    public static int ComputeNameKey(string name) {
        return ReadInt(ErrorReporter2.GetBytes(name), 0);
    }

    /// <summary>
    /// Reads three consecutive big-endian ints, so twelve bytes from the offset must be present.
    /// </summary>
    public static FixedPointTriple ReadTriple(byte[] data, int offset) {
        int first = ReadInt(data, offset);
        int second = ReadInt(data, offset + 4);
        int third = ReadInt(data, offset + 8);
        return new FixedPointTriple(first, second, third);
    }

    /// <summary>
    /// Copies four raw bytes in their stored order with no byte swapping.
    /// </summary>
    public static Color32 ReadByteQuad(byte[] data, int offset) {
        byte first = data[offset];
        byte second = data[offset + 1];
        byte third = data[offset + 2];
        byte fourth = data[offset + 3];
        return new Color32(first, second, third, fourth);
    }

    /// <summary>
    /// Reads six big-endian shorts at two-byte steps, covering twelve bytes.
    /// </summary>
    public static PageMargins ReadShortSextet(byte[] data, int offset) {
        short first = ReadShort(data, offset);
        short second = ReadShort(data, offset + 2);
        short third = ReadShort(data, offset + 4);
        short fourth = ReadShort(data, offset + 6);
        short fifth = ReadShort(data, offset + 8);
        short sixth = ReadShort(data, offset + 10);
        return new PageMargins(first, second, third, fourth, fifth, sixth);
    }

    /// <summary>
    /// Copies the bytes before decoding; with reverse set it walks backwards from the last byte, so
    /// offset 10 and length 4 read indexes 13, 12, 11, 10 in that order.
    /// </summary>
    public static string ReadFixedString(byte[] data, int offset, int length, bool reverse) {
        byte[] bytes = new byte[length];
        int step = reverse ? -1 : 1;
        int start = reverse ? offset + length - 1 : offset;
        int index = 0;
        int position = start;
        for (; index < length; index++) {
            bytes[index] = data[position];
            position += step;
        }
        return new string(ErrorReporter2.GetChars(bytes));
    }

    /// <summary>
    /// For bytes 0x12 then 0x34, little-endian yields 0x3412 and big-endian 0x1234; the cast to
    /// short turns results above 0x7FFF negative.
    /// </summary>
    public static short ReadShortOrder(byte[] data, int offset, bool littleEndian) {
        int first = data[offset] & 255;
        int second = data[offset + 1] & 255;
        return (short)(littleEndian ? second << 8 | first : first << 8 | second);
    }

    /// <summary>
    /// Always big-endian: the byte at the offset becomes the high byte.
    /// </summary>
    public static short ReadShort(byte[] data, int offset) {
        int high = data[offset] & 255;
        int low = data[offset + 1] & 255;
        return (short)(high << 8 | low);
    }

    public static byte[] ToBytesInt(int value) {
        return WriteIntBytes(value, new byte[4]);
    }

    /// <summary>
    /// Writes least significant byte first, the opposite order to ReadInt, so 0x01020304 becomes 04
    /// 03 02 01; a null buffer is replaced by a new four-byte array, and a supplied one must hold
    /// at least four bytes.
    /// </summary>
    public static byte[] WriteIntBytes(int value, byte[] buffer) {
        if (buffer == null) {
            buffer = new byte[4];
        }
        for (int index = 0; index < 4; index++) {
            buffer[index] = (byte)value;
            value >>= 8;
        }
        return buffer;
    }

    public static byte[] ToBytesLong(long value) {
        return WriteLongBytes(value, new byte[8]);
    }

    /// <summary>
    /// Same little-endian byte order as WriteIntBytes, over eight bytes.
    /// </summary>
    public static byte[] WriteLongBytes(long value, byte[] buffer) {
        if (buffer == null) {
            buffer = new byte[8];
        }
        for (int index = 0; index < 8; index++) {
            buffer[index] = (byte)value;
            value >>= 8;
        }
        return buffer;
    }

    /// <summary>
    /// Both halves are read in the requested order, and in little-endian mode the half at the
    /// offset is the low one: bytes 01 02 03 04 give 0x04030201.
    /// </summary>
    public static int ReadIntOrder(byte[] data, int offset, bool littleEndian) {
        int first = ReadShortOrder(data, offset, littleEndian) & 65535;
        int second = ReadShortOrder(data, offset + 2, littleEndian) & 65535;
        if (!littleEndian) {
            return first << 16 | second;
        }
        return second << 16 | first;
    }

    public static int ReadInt(byte[] data, int offset) {
        // Masking with 65535 stops a negative short's sign extension from overwriting the high
        // half; a short of -1 contributes 0xFFFF, not all ones.
        int high = ReadShort(data, offset) & 65535;
        int low = ReadShort(data, offset + 2) & 65535;
        return high << 16 | low;
    }

    public static long ReadLong(byte[] data, int offset) {
        // The mask keeps a negative low int from filling the upper 32 bits through sign extension.
        long high = ReadInt(data, offset) & 0xFFFFFFFFL;
        long low = ReadInt(data, offset + 4) & 0xFFFFFFFFL;
        return high << 32 | low;
    }

    /// <summary>
    /// Both header and table are parsed before any check, so parse errors surface before the
    /// FormatFailure from the validation below.
    /// </summary>
    private void Initialize(byte[] data) {
        header = new Constants(data);
        table = ResourceTable.Parse(data);
        // Because && binds tighter than ||, this fails when the signature differs from TagCode01,
        // when the version is neither TagCode03 nor TagCode04, or when the kind differs from
        // TagCode07.
        if (this.GetSignature() != TagCode01 || (this.GetVersion() != TagCode03 && this.GetVersion() != TagCode04 || this.GetKind() != TagCode07)) {
            throw new FormatFailure();
        }
    }

    /// <summary>
    /// Header and table are placed on their own lines, indented as one block through
    /// DecodeContext.Indent, and closed with ']'.
    /// </summary>
    public override string ToString() {
        System.Text.StringBuilder result = new System.Text.StringBuilder(StringTable2.Lookup(-2076490047));
        System.Text.StringBuilder body = new System.Text.StringBuilder();
        body.Append(NewLine).Append(header);
        body.Append(NewLine).Append(NewLine).Append(table);
        result.Append(DecodeContext.Indent(StringTable2.Lookup(-2076937265), body));
        return result.Append(']').ToString();
    }

    /// <summary>
    /// Values below 16 give one hex digit, so they receive a string-table prefix; anything longer
    /// than two characters is cut to its last two, e.g. 0x0A converts to "a" before the prefix.
    /// </summary>
    public static string FormatHexByte(byte value) {
        string text = (value >= 0 && value < 16 ? StringTable2.Lookup(-2076847721) : string.Empty) + System.Convert.ToString((int)value, 16);
        if (text.Length > 2) {
            text = text.Substring(text.Length - 2);
        }
        return text;
    }

    /// <summary>
    /// Each band adds a prefix for one, two or three digits; a negative value converts through int
    /// to eight digits, so -1 gives "ffffffff", cut to "ffff".
    /// </summary>
    public static string FormatHexShort(short value) {
        string text;
        if (value >= 0 && value < 16) {
            text = StringTable2.Lookup(-2076489994) + System.Convert.ToString((int)value, 16);
        } else if (value >= 0 && value < 256) {
            text = StringTable2.Lookup(-2077014211) + System.Convert.ToString((int)value, 16);
        } else if (value >= 0 && value < 4096) {
            text = StringTable2.Lookup(-2076847721) + System.Convert.ToString((int)value, 16);
        } else {
            text = System.Convert.ToString((int)value, 16) ?? string.Empty;
        }
        if (text.Length > 4) {
            text = text.Substring(text.Length - 4);
        }
        return text;
    }

    /// <summary>
    /// Bands cover one to seven digits; negative values already convert to eight digits and skip
    /// all prefixes.
    /// </summary>
    public static string FormatHexInt(int value) {
        string text;
        if (value >= 0 && value < 16) {
            text = StringTable2.Lookup(-2076490004) + System.Convert.ToString(value, 16);
        } else if (value >= 0 && value < 256) {
            text = StringTable2.Lookup(-2076477154) + System.Convert.ToString(value, 16);
        } else if (value >= 0 && value < 4096) {
            text = StringTable2.Lookup(-2076477175) + System.Convert.ToString(value, 16);
        } else if (value >= 0 && value < 65536) {
            text = StringTable2.Lookup(-2076650453) + System.Convert.ToString(value, 16);
        } else if (value >= 0 && value < 1048576) {
            text = StringTable2.Lookup(-2076489994) + System.Convert.ToString(value, 16);
        } else if (value >= 0 && value < 16777216) {
            text = StringTable2.Lookup(-2077014211) + System.Convert.ToString(value, 16);
        } else if (value >= 0 && value < 268435456) {
            text = StringTable2.Lookup(-2076847721) + System.Convert.ToString(value, 16);
        } else {
            text = System.Convert.ToString(value, 16) ?? string.Empty;
        }
        if (text.Length > 8) {
            text = text.Substring(text.Length - 8);
        }
        return text;
    }

    /// <summary>
    /// Prints one line per 16 bytes as offset, separator, hex column, separator and text column,
    /// then always prints a final line for the remainder; for 20 bytes that is one full line at
    /// offset 0 and a last line at 0x10 holding 4 bytes and 12 padded cells, and with a remainder
    /// of 0 the last line holds only padding.
    /// </summary>
    public static string HexDump(byte[] data) {
        int bytesPerLine = 16;
        System.Text.StringBuilder result = new System.Text.StringBuilder();
        int fullLines = data.Length / bytesPerLine;
        int remainder = data.Length % bytesPerLine;
        byte[] offsetBuffer = new byte[8];
        int position = 0;
        int line = 0;
        for (; line < fullLines; line++) {
            System.Text.StringBuilder hex = new System.Text.StringBuilder();
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            FillOffset(offsetBuffer, line);
            System.Text.StringBuilder offsetText = new System.Text.StringBuilder(new string(ErrorReporter2.GetChars(offsetBuffer)));
            for (int column = 0; column < bytesPerLine; column++) {
                byte value = data[position++];
                // position is already incremented, so the spacer follows every second byte of a
                // line.
                hex.Append(FormatHexByte(value)).Append(position % 2 == 0 ? StringTable2.Lookup(-2076895500) : string.Empty);
                text.Append(IsDumpChar(value) ? (char)value : '.');
            }
            result.Append(offsetText).Append(StringTable2.Lookup(-2076477179)).Append(hex).Append(StringTable2.Lookup(-2076477134)).Append(text).Append(NewLine);
        }
        System.Text.StringBuilder lastHex = new System.Text.StringBuilder();
        System.Text.StringBuilder lastText = new System.Text.StringBuilder();
        FillOffset(offsetBuffer, line);
        System.Text.StringBuilder lastOffsetText = new System.Text.StringBuilder(System.Text.Encoding.UTF8.GetString(offsetBuffer, 0, offsetBuffer.Length));
        for (int column = 0; column < remainder; column++) {
            byte value = data[position++];
            lastHex.Append(FormatHexByte(value)).Append(position % 2 == 0 ? StringTable2.Lookup(-2076895500) : string.Empty);
            lastText.Append(IsDumpChar(value) ? (char)value : '.');
        }
        for (int column = remainder; column < 16; column++) {
            // Uses column + 1 so padded cells get spacers at the same places real bytes would.
            lastHex.Append(StringTable2.Lookup(-2076937265)).Append((column + 1) % 2 == 0 ? StringTable2.Lookup(-2076895500) : string.Empty);
        }
        result.Append(lastOffsetText).Append(StringTable2.Lookup(-2076477179)).Append(lastHex).Append(StringTable2.Lookup(-2076477134)).Append(lastText).Append(NewLine);
        return result.ToString();
    }

    private static void FillOffset(byte[] buffer, int line) {
        for (int index = 0; index < buffer.Length; index++) {
            buffer[index] = 0;
        }
        byte[] digits = System.Text.Encoding.UTF8.GetBytes(System.Convert.ToString(line * 16, 16));
        int target = buffer.Length - digits.Length;
        for (int index = 0; index < digits.Length; index++) {
            buffer[target] = digits[index];
            target++;
        }
    }

    /// <summary>
    /// Only letters, '$' and '_' are shown as themselves; digits, spaces and punctuation print as
    /// '.'.
    /// </summary>
    private static bool IsDumpChar(byte value) {
        char character = (char)value;
        return char.IsLetter(character) || character == '$' || character == '_';
    }

    /// <summary>
    /// Prefers a single index table stored under TagCode08; otherwise it needs the TagCode12 table
    /// and builds from it plus two more tables and three fixed values, and throws FormatFailure
    /// when neither key yields a table.
    /// </summary>
    public virtual FieldDescriptorBase GetDescriptor() {
        TagRecord record;
        if (table.TryGetValue(TagCode08, out record)) {
            // The cast throws InvalidCastException if the record under this tag is not an
            // IndexTable.
            return FieldDescriptorBase.Create((IndexTable)record);
        }
        IndexTable primary = (IndexTable)table[TagCode12];
        if (primary != null) {
            IndexTable secondary = (IndexTable)table[TagCode13];
            IndexTable tertiary = (IndexTable)table[TagCode14];
            FixedValueRecord first = (FixedValueRecord)table[TagCode09];
            FixedValueRecord second = (FixedValueRecord)table[TagCode10];
            FixedValueRecord third = (FixedValueRecord)table[TagCode11];
            return FieldDescriptorBase.Create(primary, secondary, tertiary, first, second, third);
        }
        throw new FormatFailure(StringTable2.Lookup(-2076477144));
    }

    /// <summary>
    /// Writes header then table, the same order in which Initialize parses them from the bytes.
    /// </summary>
    public virtual void SaveTo(System.IO.Stream stream) {
        GetHeaderBlock().Write(stream);
        GetTableStream().Save(stream);
    }

    /// <summary>
    /// Reversing the bytes before BitConverter on a little-endian platform makes the first
    /// character the high byte, matching ReadInt: "ABCD" reverses to 44 43 42 41 and reads as
    /// 0x41424344. Only the last four encoded bytes of a longer name survive the reversal.
    /// </summary>
    private static int ToTagCode(string name) {
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(name);
        System.Array.Reverse(bytes);
        return System.BitConverter.ToInt32(bytes, 0);
    }

    private sealed partial class TagNameMap : System.Collections.Generic.Dictionary<int, string> {

        /// <summary>
        /// Shared across the class and filled once in the static constructor; it is a separate
        /// dictionary from any TagNameMap instance.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static System.Collections.Generic.Dictionary<int, string> Names;

        static TagNameMap() {
            Names = new System.Collections.Generic.Dictionary<int, string>();
            AddName(1651532643, StringTable2.Lookup(-2076487845));
            AddName(1919251299, StringTable2.Lookup(-2076487866));
            AddName(1667523942, StringTable2.Lookup(-2076487839));
            AddName(1668246642, StringTable2.Lookup(-2076487796));
            AddName(1668112752, StringTable2.Lookup(-2076487763));
            AddName(1785737827, StringTable2.Lookup(-2076487735));
            AddName(1919251300, StringTable2.Lookup(-2076487703));
            AddName(1718909296, StringTable2.Lookup(-2076488180));
            AddName(1768449138, StringTable2.Lookup(-2076488144));
            AddName(1685074537, StringTable2.Lookup(-2076488103));
            AddName(1785737832, StringTable2.Lookup(-2076488071));
            AddName(1783636000, StringTable2.Lookup(-2076488084));
            AddName(1885564018, StringTable2.Lookup(-2076488044));
            AddName(1919251232, StringTable2.Lookup(-2076488006));
            AddName(1970433056, StringTable2.Lookup(-2076488019));
            AddName(1970628964, StringTable2.Lookup(-2076487969));
            AddName(1969843814, StringTable2.Lookup(-2076487992));
            AddName(1969451892, StringTable2.Lookup(-2076487940));
            AddName(2020437024, StringTable2.Lookup(-2076487968));
        }

        public TagNameMap() {
        }
    }
}
