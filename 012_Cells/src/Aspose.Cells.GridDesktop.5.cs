/// <summary>
/// Holds several separate pieces of grid support code. Hyperlinks is a list of Hierarchy items, and
/// each item gets a reference back to the list. ZlibInflater reads a zlib stream one byte at a
/// time. It keeps a numbered state in the Codebook's abcf, checks the two-byte header, an optional
/// preset-dictionary id and the four-byte trailer, and hands block data to its SlidingWindow.
/// EncodedBlock is a BinaryRecord that carries one extra string. LocaleSettings stores replaceable
/// texts, separators and lookup tables that callers query through AnnotationSettings overrides.
/// StreamDecoderBase reads the root node of a stream and turns read or cast failures into
/// PackageException.
/// </summary>
internal sealed class Hyperlinks : System.Collections.CollectionBase {
    /// <summary>
    /// Owner and Context are set only by the constructor, and the attributes hide both from the
    /// debugger view.
    /// </summary>
    [Tracked, System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal Worksheet3 Owner;

    [Tracked, System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal SheetGraphic Context;

    internal Hyperlinks(SheetGraphic a, Worksheet3 b) {
        this.Context = a;
        this.Owner = b;
    }

    /// <summary>
    /// Adds an item built with the false flag and returns its index, which is Count - 1 right after
    /// the add. On an empty list it returns 0.
    /// </summary>
    internal int AppendItem() {
        base.InnerList.Add(new Hierarchy(this, false));
        return base.Count - 1;
    }

    /// <summary>
    /// IndexerName only changes the indexer's metadata name. The getter casts the stored object,
    /// and an index outside 0..Count-1 throws from the inner list.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("cddm"), System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public Hierarchy this[int a] {
        get {
            return (Hierarchy)base.InnerList[a];
        }
    }

    /// <summary>
    /// Appends rather than replaces, so existing items stay. Each source item gets a fresh
    /// Hierarchy owned by this list and filled through atco, so the copies point back to this
    /// collection and not to a.
    /// </summary>
    internal void CopyFrom(Hyperlinks a) {
        for (int i = 0; i < a.Count; i++) {
            Hierarchy v = new Hierarchy(this, false);
            v.atco(a[i]);
            base.InnerList.Add(v);
        }
    }

    /// <summary>
    /// Works like AppendItem, but passes true to the Hierarchy constructor.
    /// </summary>
    public int AppendItemFlagged() {
        base.InnerList.Add(new Hierarchy(this, true));
        return base.Count - 1;
    }
}

internal sealed class ZlibInflater {
    /// <summary>
    /// Drives Inflate. States 0 and 1 read the header, 2 to 5 read a dictionary id, 6 waits for
    /// SetDictionary, and 7 feeds the window. States 8 to 11 read the trailer, 12 means finished
    /// and 13 means error.
    /// </summary>
    internal int State;
    internal int Header;
    /// <summary>
    /// Builds four bytes, most significant first: the dictionary id in states 2 to 5 and the
    /// trailer value in states 8 to 11.
    /// </summary>
    internal long Checksum;
    /// <summary>
    /// Counts how many SyncPattern bytes Sync has matched, so a search can resume across calls.
    /// Error paths set it to 5 or 0.
    /// </summary>
    internal int Marker;
    /// <summary>
    /// Nonzero when Initialize got a negative window size. Reset then starts at state 7, and the
    /// end of the data goes to state 12, which skips both the header and the trailer.
    /// </summary>
    internal int Wrap;
    internal int WindowBits;
    internal SlidingWindow Window;
    /// <summary>
    /// One-element array passed to the window at the end of the data; Inflate later compares the
    /// trailer against its first element.
    /// </summary>
    internal long[] Expected = new long[1];

    /// <summary>
    /// Returns -2 when the Codebook or its abcf is missing. Otherwise it clears the counters abby
    /// and abcc and the abcd string, then restarts at state 0, or at state 7 when Wrap is nonzero.
    /// </summary>
    internal int Reset(Codebook a) {
        if (a == null || a.abcf == null) {
            return -2;
        }
        a.abby = 0L;
        a.abcc = 0L;
        a.abcd = null;
        a.abcf.State = ((a.abcf.Wrap != 0) ? 7 : 0);
        a.abcf.Window.bcmi(a, null);
        return 0;
    }

    /// <summary>
    /// Passes the Codebook to the window's bcmi and then drops the window. A second call skips the
    /// window step because Window is already null.
    /// </summary>
    internal int EndStream(Codebook a) {
        if (this.Window != null) {
            this.Window.bcmi(a);
        }
        this.Window = null;
        return 0;
    }

    /// <summary>
    /// A negative b sets Wrap = 1 and uses its absolute value, and only 8 to 15 are accepted. For b
    /// = -15, Wrap becomes 1, WindowBits becomes 15 and the window size is 1 &lt;&lt; 15 = 32768.
    /// Out-of-range values call EndStream and return -2.
    /// </summary>
    internal int Initialize(Codebook a, int b) {
        a.abcd = null;
        this.Window = null;
        this.Wrap = 0;
        if (b < 0) {
            b = -b;
            this.Wrap = 1;
        }
        if (b < 8 || b > 15) {
            this.EndStream(a);
            return -2;
        }
        this.WindowBits = b;
        // The window gets this inflater as its second argument only when a.abcf.Wrap is 0.
        a.abcf.Window = new SlidingWindow(a, a.abcf.Wrap != 0 ? null : this, 1 << b);
        // Reset calls Window.bcmi, so it must run after the window is created.
        this.Reset(a);
        return 0;
    }

    /// <summary>
    /// Loops through State while input remains. Each state that needs a byte returns the current
    /// result when a.abbx is zero, so a later call resumes in the same state. A flush value of 4
    /// turns the progress code into -5, and any other value turns it into 0. The result starts at
    /// -5 and becomes that code once a byte is consumed, so a call with no input returns -5.
    /// </summary>
    internal int Inflate(Codebook a, int b) {
        if (a == null || a.abcf == null || a.abbv == null) {
            return -2;
        }
        b = ((b == 4) ? -5 : 0);
        int result = -5;
        while (true) {
            switch (a.abcf.State) {
                case 0:
                    if (a.abbx == 0) {
                        return result;
                    }
                    result = b;
                    a.abbx--;
                    a.abby += 1L;
                    a.abcf.Header = a.abbv[a.abbw++];
                    // The first header byte must have 8 in its low four bits. Its high four bits
                    // plus 8 may not exceed WindowBits. For 0x78 the low bits are 8 and 7 + 8 =
                    // 15, which is accepted when WindowBits is 15.
                    if ((a.abcf.Header & 15) != 8) {
                        a.abcf.State = 13;
                        a.abcd = StringPool.Lookup(-188455792);
                        a.abcf.Marker = 5;
                        continue;
                    }
                    if ((a.abcf.Header >> 4) + 8 > a.abcf.WindowBits) {
                        a.abcf.State = 13;
                        a.abcd = StringPool.Lookup(-188455053);
                        a.abcf.Marker = 5;
                        continue;
                    }
                    a.abcf.State = 1;
                    continue;
                case 1:
                    if (a.abbx == 0) {
                        return result;
                    }
                    result = b;
                    a.abbx--;
                    a.abby += 1L;
                    int flag = a.abbv[a.abbw++] & 255;
                    // The two header bytes, read as a big-endian 16-bit number, must divide by 31.
                    // For example, 0x78 0x9C gives 30876 = 31 × 996, so it passes.
                    if (((a.abcf.Header << 8) + flag) % 31 != 0) {
                        a.abcf.State = 13;
                        a.abcd = StringPool.Lookup(-188244243);
                        a.abcf.Marker = 5;
                        continue;
                    }
                    // Bit 32 of the second byte announces a four-byte dictionary id. Without that
                    // bit, decoding goes straight to state 7.
                    if ((flag & 32) == 0) {
                        a.abcf.State = 7;
                        continue;
                    }
                    a.abcf.State = 2;
                    continue;
                case 2:
                    if (a.abbx == 0) {
                        return result;
                    }
                    result = b;
                    a.abbx--;
                    a.abby += 1L;
                    // States 2 to 5 build the dictionary id most significant byte first. Each mask
                    // keeps its shifted byte in its own 8 bits of the long.
                    a.abcf.Checksum = (a.abbv[a.abbw++] & 255) << 24 & 4278190080L;
                    a.abcf.State = 3;
                    continue;
                case 3:
                    if (a.abbx == 0) {
                        return result;
                    }
                    result = b;
                    a.abbx--;
                    a.abby += 1L;
                    a.abcf.Checksum += (a.abbv[a.abbw++] & 255) << 16 & 16711680L;
                    a.abcf.State = 4;
                    continue;
                case 4:
                    if (a.abbx == 0) {
                        return result;
                    }
                    result = b;
                    a.abbx--;
                    a.abby += 1L;
                    a.abcf.Checksum += (a.abbv[a.abbw++] & 255) << 8 & 65280L;
                    a.abcf.State = 5;
                    continue;
                case 5:
                    if (a.abbx == 0) {
                        return result;
                    }
                    result = b;
                    a.abbx--;
                    a.abby += 1L;
                    a.abcf.Checksum += a.abbv[a.abbw++] & 255L;
                    // The id is copied to a.abch and 2 is returned, so the caller must call
                    // SetDictionary before decoding can go on.
                    a.abch = a.abcf.Checksum;
                    a.abcf.State = 6;
                    return 2;
                case 6:
                    // Reached only when Inflate is called again while a dictionary is still
                    // needed. This is treated as an error, and the state moves to 13.
                    a.abcf.State = 13;
                    a.abcd = StringPool.Lookup(-188245263);
                    a.abcf.Marker = 0;
                    return -2;
                case 7:
                    // From the window, -3 is a data error, 0 becomes the progress code and 1 marks
                    // the end of the compressed data. Any other value is returned unchanged.
                    result = a.abcf.Window.bcmi(a, result);
                    if (result == -3) {
                        a.abcf.State = 13;
                        a.abcf.Marker = 0;
                        continue;
                    }
                    if (result == 0) {
                        result = b;
                    }
                    if (result != 1) {
                        return result;
                    }
                    result = b;
                    // At the end of the data the window is asked to fill Expected. Raw streams
                    // (Wrap nonzero) stop here at state 12 without a trailer.
                    a.abcf.Window.bcmi(a, a.abcf.Expected);
                    if (a.abcf.Wrap != 0) {
                        a.abcf.State = 12;
                        continue;
                    }
                    a.abcf.State = 8;
                    continue;
                case 8:
                    if (a.abbx == 0) {
                        return result;
                    }
                    result = b;
                    a.abbx--;
                    a.abby += 1L;
                    a.abcf.Checksum = (a.abbv[a.abbw++] & 255) << 24 & 4278190080L;
                    a.abcf.State = 9;
                    continue;
                case 9:
                    if (a.abbx == 0) {
                        return result;
                    }
                    result = b;
                    a.abbx--;
                    a.abby += 1L;
                    a.abcf.Checksum += (a.abbv[a.abbw++] & 255) << 16 & 16711680L;
                    a.abcf.State = 10;
                    continue;
                case 10:
                    if (a.abbx == 0) {
                        return result;
                    }
                    result = b;
                    a.abbx--;
                    a.abby += 1L;
                    a.abcf.Checksum += (a.abbv[a.abbw++] & 255) << 8 & 65280L;
                    a.abcf.State = 11;
                    continue;
                case 11:
                    if (a.abbx == 0) {
                        return result;
                    }
                    result = b;
                    a.abbx--;
                    a.abby += 1L;
                    a.abcf.Checksum += a.abbv[a.abbw++] & 255L;
                    // Both sides are cast to int, so only the low 32 bits are compared. A match
                    // ends in state 12 with 1, and a mismatch goes to state 13.
                    if ((int)a.abcf.Expected[0] == (int)a.abcf.Checksum) {
                        a.abcf.State = 12;
                        return 1;
                    }
                    a.abcf.State = 13;
                    a.abcd = StringPool.Lookup(-188455083);
                    a.abcf.Marker = 5;
                    continue;
                case 12:
                    // States 12 and 13 are terminal. Calls keep returning 1 or -3 until Reset,
                    // Sync or SetDictionary changes State.
                    return 1;
                case 13:
                    return -3;
                default:
                    return -2;
            }
        }
    }

    /// <summary>
    /// Accepted only in state 6. The dictionary checksum that a.abci.cbmr computes from a start of
    /// 1 must equal the id read from the header, or -3 is returned. If the dictionary is as long as
    /// the window or longer, only its last window size - 1 bytes are passed on. With WindowBits 15
    /// and c = 40000, num2 = 32767 and num = 7233.
    /// </summary>
    internal int SetDictionary(Codebook a, byte[] b, int c) {
        int num = 0;
        int num2 = c;
        if (a == null || a.abcf == null || a.abcf.State != 6) {
            return -2;
        }
        if (a.abci.cbmr(1L, b, 0, c) != a.abch) {
            return -3;
        }
        a.abch = a.abci.cbmr(0L, null, 0, 0);
        if (num2 >= 1 << a.abcf.WindowBits) {
            num2 = (1 << a.abcf.WindowBits) - 1;
            num = c - num2;
        }
        a.abcf.Window.bcmi(b, num, num2);
        a.abcf.State = 7;
        return 0;
    }

    internal int Sync(Codebook a) {
        if (a == null || a.abcf == null) {
            return -2;
        }
        // Marker is cleared only when entering state 13 here, so a partial match from an earlier
        // Sync call is kept.
        if (a.abcf.State != 13) {
            a.abcf.State = 13;
            a.abcf.Marker = 0;
        }
        int num4 = a.abbx;
        if (num4 == 0) {
            return -5;
        }
        int num6 = a.abbw;
        int num5 = a.abcf.Marker;
        // Scans for the bytes 0, 0, 255, 255, stopping at a full match or at the end of input.
        for (; num4 != 0 && num5 < 4; num4--) {
            if (a.abbv[num6] == ZlibInflater.SyncPattern[num5]) {
                num5++;
            }
            else if (a.abbv[num6] != 0) {
                num5 = 0;
            }
            else {
                num5 = 4 - num5;
            }
            num6++;
        }
        // Scanned bytes are consumed even when no match is found, so the next call continues after
        // them.
        a.abby += (long)(num6 - a.abbw);
        a.abbw = num6;
        a.abbx = num4;
        a.abcf.Marker = num5;
        // An incomplete match returns -3, with Marker holding the partial count for the next call.
        if (num5 != 4) {
            return -3;
        }
        // Reset would zero abby and abcc, so they are saved and restored around it before decoding
        // resumes at state 7.
        long num = a.abby;
        long num2 = a.abcc;
        this.Reset(a);
        a.abby = num;
        a.abcc = num2;
        a.abcf.State = 7;
        return 0;
    }

    /// <summary>
    /// Returns the result of the window's parameterless bcmi, or -2 when the Codebook, its abcf or
    /// the window is missing.
    /// </summary>
    internal int GetChecksum(Codebook a) {
        if (a == null || a.abcf == null || a.abcf.Window == null) {
            return -2;
        }
        return a.abcf.Window.bcmi();
    }

    /// <summary>
    /// Sync matches these bytes in order, and Marker indexes into this array.
    /// </summary>
    private static readonly byte[] SyncPattern = new byte[] { 0, 0, 255, 255 };
}

internal sealed class EncodedBlock : BinaryRecord {
    internal string Detail;

    /// <summary>
    /// Passes a pooled name and the given record's axty to the base, and keeps b as Detail.
    /// </summary>
    internal EncodedBlock(BinaryRecord a, string b) : base(StringPool.Lookup(-187710988), a.axty) {
        this.Detail = b;
    }
}

internal sealed class LocaleSettings : AnnotationSettings {
    /// <summary>
    /// Each text starts from a pooled string or an error value's text and can be replaced through
    /// its setter. The overrides below return the current values.
    /// </summary>
    private string nameText0 = StringPool.Lookup(-187720007);
    private string nameText1 = StringPool.Lookup(-187813060);
    private string nameText2 = StringPool.Lookup(-187813120);
    private string nameText3 = StringPool.Lookup(-187813098);
    private string nameText4 = StringPool.Lookup(-187813096);
    private string nameText5 = StringPool.Lookup(-187791724);
    /// <summary>
    /// nameText6 starts with the same pooled string as nameText1, and typeText6 likewise repeats
    /// typeText1's start value.
    /// </summary>
    private string nameText6 = StringPool.Lookup(-187813060);
    private string nameText7 = StringPool.Lookup(-188060684);
    private string nameText8 = StringPool.Lookup(-188060677);
    private string nameText9 = StringPool.Lookup(-187812954);
    private string nameText10 = StringPool.Lookup(-187812952);
    private string typeText0 = StringPool.Lookup(-188082754);
    private string typeText1 = StringPool.Lookup(-188040789);
    private string typeText2 = StringPool.Lookup(-188040827);
    private string typeText3 = StringPool.Lookup(-188040815);
    private string typeText4 = StringPool.Lookup(-188041119);
    private string typeText5 = StringPool.Lookup(-188041103);
    private string typeText6 = StringPool.Lookup(-188040789);
    private string typeText7 = StringPool.Lookup(-188041139);
    private string typeText8 = StringPool.Lookup(-188041122);
    private string typeText9 = StringPool.Lookup(-188041174);
    private string typeText10 = StringPool.Lookup(-188041158);
    private string prefix = StringPool.Lookup(-187786922);
    private string suffix = StringPool.Lookup(-187699550);
    private string infix = StringPool.Lookup(-187786972);
    private string header = StringPool.Lookup(-187786962);
    private string footer = StringPool.Lookup(-187786947);
    private string valueErrorText = ErrorValue.aell.Text();
    private string numErrorText = ErrorValue.NumberInvalid.Text();
    private string nullErrorText = ErrorValue.aeli.Text();
    private string refErrorText = ErrorValue.InvalidReference.Text();
    private string divErrorText = ErrorValue.DivByZero.Text();
    private string naErrorText = ErrorValue.NotAvailable.Text();
    private string nameErrorText = ErrorValue.NameUnknown.Text();
    private string trueText = StringPool.Lookup(-187751066);
    private string falseText = StringPool.Lookup(-187751061);
    /// <summary>
    /// The four tables start as null and are created on the first insert. A missing table behaves
    /// like an empty one in every lookup.
    /// </summary>
    private System.Collections.Hashtable reverseNames;
    private System.Collections.Hashtable names;
    private System.Collections.Hashtable reverseAliases;
    private System.Collections.Hashtable aliases;
    /// <summary>
    /// Used only after SetListSeparator sets hasListSeparator; until then ListSeparator reads the
    /// culture instead.
    /// </summary>
    private char listSeparator = ',';
    private bool hasListSeparator;
    private char itemSeparator = ';';
    private char decimalSeparator = ',';
    private System.Collections.Hashtable translations;
    private string cellLabel = StringPool.Lookup(-187787006);
    private string commentLabel = StringPool.Lookup(-187786985);
    private string noteLabel = StringPool.Lookup(-187786779);
    private string replyLabel = StringPool.Lookup(-187786770);

    /// <summary>
    /// Eleven ColumnInfo values each have their own text. Any other value falls back to nameText0,
    /// and SetNameText ignores such values.
    /// </summary>
    public override string GetNameText(ColumnInfo a) {
        switch (a) {
            case ColumnInfo.mode1af:
                return nameText0;
            case ColumnInfo.mode1f:
                return nameText1;
            case ColumnInfo.mode20:
                return nameText2;
            case ColumnInfo.mode21:
                return nameText3;
            case ColumnInfo.mode22:
                return nameText4;
            case ColumnInfo.mode23:
                return nameText5;
            case ColumnInfo.mode24:
                return nameText6;
            case ColumnInfo.mode25:
                return nameText7;
            case ColumnInfo.mode26:
                return nameText8;
            case ColumnInfo.mode27:
                return nameText9;
            case ColumnInfo.mode28:
                return nameText10;
        }
        return nameText0;
    }

    public void SetNameText(ColumnInfo a, string b) {
        switch (a) {
            case ColumnInfo.mode1af:
                this.nameText0 = b;
                break;
            case ColumnInfo.mode1f:
                this.nameText1 = b;
                break;
            case ColumnInfo.mode20:
                this.nameText2 = b;
                break;
            case ColumnInfo.mode21:
                this.nameText3 = b;
                break;
            case ColumnInfo.mode22:
                this.nameText4 = b;
                break;
            case ColumnInfo.mode23:
                this.nameText5 = b;
                break;
            case ColumnInfo.mode24:
                this.nameText6 = b;
                break;
            case ColumnInfo.mode25:
                this.nameText7 = b;
                break;
            case ColumnInfo.mode26:
                this.nameText8 = b;
                break;
            case ColumnInfo.mode27:
                this.nameText9 = b;
                break;
            case ColumnInfo.mode28:
                this.nameText10 = b;
                break;
        }
    }

    /// <summary>
    /// Uses the same eleven cases as GetNameText. Other values return typeText0, and SetTypeText
    /// ignores them.
    /// </summary>
    public override string GetTypeText(ColumnInfo a) {
        switch (a) {
            case ColumnInfo.mode1af:
                return typeText0;
            case ColumnInfo.mode1f:
                return typeText1;
            case ColumnInfo.mode20:
                return typeText2;
            case ColumnInfo.mode21:
                return typeText3;
            case ColumnInfo.mode22:
                return typeText4;
            case ColumnInfo.mode23:
                return typeText5;
            case ColumnInfo.mode24:
                return typeText6;
            case ColumnInfo.mode25:
                return typeText7;
            case ColumnInfo.mode26:
                return typeText8;
            case ColumnInfo.mode27:
                return typeText9;
            case ColumnInfo.mode28:
                return typeText10;
        }
        return typeText0;
    }

    public void SetTypeText(ColumnInfo a, string b) {
        switch (a) {
            case ColumnInfo.mode1af:
                this.typeText0 = b;
                break;
            case ColumnInfo.mode1f:
                this.typeText1 = b;
                break;
            case ColumnInfo.mode20:
                this.typeText2 = b;
                break;
            case ColumnInfo.mode21:
                this.typeText3 = b;
                break;
            case ColumnInfo.mode22:
                this.typeText4 = b;
                break;
            case ColumnInfo.mode23:
                this.typeText5 = b;
                break;
            case ColumnInfo.mode24:
                this.typeText6 = b;
                break;
            case ColumnInfo.mode25:
                this.typeText7 = b;
                break;
            case ColumnInfo.mode26:
                this.typeText8 = b;
                break;
            case ColumnInfo.mode27:
                this.typeText9 = b;
                break;
            case ColumnInfo.mode28:
                this.typeText10 = b;
                break;
        }
    }

    public override string GetPrefix() {
        return prefix;
    }

    public void SetPrefix(string a) {
        this.prefix = a;
    }

    public override string GetSuffix() {
        return suffix;
    }

    public void SetSuffix(string a) {
        this.suffix = a;
    }

    public override string GetInfix() {
        return infix;
    }

    public void SetInfix(string a) {
        this.infix = a;
    }

    public override string GetHeader() {
        return header;
    }

    public void SetHeader(string a) {
        this.header = a;
    }

    public override string GetFooter() {
        return footer;
    }

    public void SetFooter(string a) {
        this.footer = a;
    }

    /// <summary>
    /// Parses a into an error value and maps its code to a stored text: 0 null, 7 division, 15
    /// value, 23 reference, 29 name, 36 number, 42 not available. Any other code returns a
    /// unchanged.
    /// </summary>
    public override string LocalizeKey(string a) {
        byte b = ErrorValue.Parse(a).Code();
        switch (b) {
            case 0:
                return nullErrorText;
            case 7:
                return divErrorText;
            case 15:
                return valueErrorText;
            case 36:
                return numErrorText;
            case 23:
                return refErrorText;
            case 42:
                return naErrorText;
            case 29:
                return this.nameErrorText;
        }
        return a;
    }

    public override string BooleanText(bool a) {
        return a ? this.trueText : this.falseText;
    }

    public void SetBooleanText(bool a, string b) {
        if (a) {
            trueText = b;
        } else {
            falseText = b;
        }
    }

    public override string ReverseLookupName(string a) {
        object b;
        // Reads the names table that AddNameMapping fills forward. A missing table or entry
        // returns a unchanged.
        return (names != null && (b = names[a]) != null) ? ((string)b) : a;
    }

    /// <summary>
    /// Stores names[a] = b and, when c is true, also reverseNames[b] = a. If a and b are equal
    /// ignoring case, the entry is removed instead: a from names and, with c, b from reverseNames.
    /// This way identity mappings are never stored.
    /// </summary>
    public void AddNameMapping(string a, string b, bool c) {
        if (StringHelpers.EqualsIgnoreCase(a, b)) {
            if (names != null) {
                names.Remove(a);
                if (c && reverseNames != null) {
                    reverseNames.Remove(b);
                }
            }
        } else {
            if (names == null) {
                names = CollectionFactory2.befw();
            }
            names[a] = b;
            if (c) {
                if (reverseNames == null) {
                    reverseNames = CollectionFactory2.befw();
                }
                reverseNames[b] = a;
            }
        }
    }

    public override string ReverseLookupAlias(string a) {
        object b;
        // Reads reverseNames and returns a unchanged when there is no entry.
        return (reverseNames != null && (b = reverseNames[a]) != null) ? ((string)b) : a;
    }

    /// <summary>
    /// Mirrors AddNameMapping. It stores reverseNames[a] = b and, with c, names[b] = a. A
    /// case-insensitive match removes a from reverseNames and, with c, b from names.
    /// </summary>
    public void AddReverseNameMapping(string a, string b, bool c) {
        if (StringHelpers.EqualsIgnoreCase(b, a)) {
            if (reverseNames != null) {
                reverseNames.Remove(a);
                if (c && names != null) {
                    names.Remove(b);
                }
            }
        } else {
            if (reverseNames == null) {
                reverseNames = CollectionFactory2.befw();
            }
            reverseNames[a] = b;
            if (c) {
                if (names == null) {
                    names = CollectionFactory2.befw();
                }
                names[b] = a;
            }
        }
    }

    public override string LookupAlias(string a) {
        object b;
        // Reads aliases and returns a unchanged when there is no entry.
        return (aliases != null && (b = aliases[a]) != null) ? ((string)b) : a;
    }

    /// <summary>
    /// Works like AddNameMapping on aliases and reverseAliases. A case-insensitive match removes
    /// the pair instead of storing it.
    /// </summary>
    public void AddAliasMapping(string a, string b, bool c) {
        if (StringHelpers.EqualsIgnoreCase(a, b)) {
            if (aliases != null) {
                aliases.Remove(a);
                if (c && reverseAliases != null) {
                    reverseAliases.Remove(b);
                }
            }
        } else {
            if (aliases == null) {
                aliases = CollectionFactory2.befw();
            }
            aliases[a] = b;
            if (c) {
                if (reverseAliases == null) {
                    reverseAliases = CollectionFactory2.befw();
                }
                reverseAliases[b] = a;
            }
        }
    }

    public override string LookupReverseAlias(string a) {
        object b;
        return (reverseAliases != null && (b = reverseAliases[a]) != null) ? ((string)b) : a;
    }

    /// <summary>
    /// Mirror of AddAliasMapping. It fills reverseAliases[a] = b and, with c, aliases[b] = a.
    /// </summary>
    public void AddReverseAliasMapping(string a, string b, bool c) {
        if (StringHelpers.EqualsIgnoreCase(b, a)) {
            if (reverseAliases != null) {
                reverseAliases.Remove(a);
                if (c && aliases != null) {
                    aliases.Remove(b);
                }
            }
        } else {
            if (reverseAliases == null) {
                reverseAliases = CollectionFactory2.befw();
            }
            reverseAliases[a] = b;
            if (c) {
                if (aliases == null) {
                    aliases = CollectionFactory2.befw();
                }
                aliases[b] = a;
            }
        }
    }

    public override char ListSeparator() {
        // Without an explicit value, returns the first character of the list separator from the
        // TextInfo of base.yon().
        return hasListSeparator ? listSeparator : base.yon().TextInfo.ListSeparator[0];
    }

    public void SetListSeparator(char a) {
        this.listSeparator = a;
        this.hasListSeparator = true;
    }

    /// <summary>
    /// Unlike ListSeparator, the item and decimal separators have no culture fallback. They return
    /// ';' and ',' until set.
    /// </summary>
    public override char ItemSeparator() {
        return this.itemSeparator;
    }

    public void SetItemSeparator(char a) {
        this.itemSeparator = a;
    }

    public override char DecimalSeparator() {
        return this.decimalSeparator;
    }

    public void SetDecimalSeparator(char a) {
        this.decimalSeparator = a;
    }

    public override string Translate(string a) {
        object b;
        return (translations != null && (b = translations[a]) != null) ? ((string)b) : a;
    }

    /// <summary>
    /// Stores a translation unless b equals a ignoring case. In that case any entry for a is
    /// removed, so Translate returns a as is.
    /// </summary>
    public void AddTranslation(string a, string b) {
        if (StringHelpers.EqualsIgnoreCase(b, a)) {
            if (translations != null) {
                translations.Remove(a);
            }
        } else {
            if (translations == null) {
                translations = CollectionFactory2.befw();
            }
            translations[a] = b;
        }
    }

    /// <summary>
    /// Unlisted kinds throw FormulaException, with the kind's name appended to a pooled message.
    /// SetAnnotationLabel ignores such kinds.
    /// </summary>
    public override string GetAnnotationLabel(AnnotationKind a) {
        switch (a) {
            case AnnotationKind.Cell:
                return this.cellLabel;
            case AnnotationKind.Comment:
                return this.commentLabel;
            case AnnotationKind.Note:
                return this.noteLabel;
            case AnnotationKind.Reply:
                return this.replyLabel;
        }
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187786766) + a.ToString());
    }

    public void SetAnnotationLabel(AnnotationKind a, string b) {
        switch (a) {
            case AnnotationKind.Cell:
                this.cellLabel = b;
                break;
            case AnnotationKind.Comment:
                this.commentLabel = b;
                break;
            case AnnotationKind.Note:
                this.noteLabel = b;
                break;
            case AnnotationKind.Reply:
                this.replyLabel = b;
                break;
        }
    }
}

internal class StreamDecoderBase {
    protected TreeHandleCache Decoder;
    protected System.IO.Stream BaseStream;

    /// <summary>
    /// A null stream throws ArgumentNullException. The root node is read through ContentLocator and
    /// cast to ItemSource2, so a different node type raises InvalidCastException. That and
    /// IOException both become PackageException with the original exception as inner.
    /// </summary>
    protected StreamDecoderBase(System.IO.Stream a) {
        if (a == null) {
            throw new System.ArgumentNullException(StringPool.Lookup(-188285475));
        }
        this.BaseStream = a;
        try {
            ContentLocator locator = new ContentLocator(a);
            this.Decoder = new TreeHandleCache((ItemSource2)(object)locator.ReadNode());
        }
        catch (System.IO.IOException ex) {
            throw new PackageException(StringPool.Lookup(-188285530), ex);
        }
        catch (System.InvalidCastException ex2) {
            throw new PackageException(StringPool.Lookup(-188285565), ex2);
        }
    }

    /// <summary>
    /// Closes only BaseStream through StreamUtil and leaves Decoder as it is.
    /// </summary>
    public void Close() {
        StreamUtil.CloseStream(this.BaseStream);
    }
}
