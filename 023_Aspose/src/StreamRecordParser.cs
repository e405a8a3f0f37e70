/*
 * Takes string tags through ParseTag and runs the matching handler. Each handler pulls one or more
 * numbers from dfiFd().jiv(), casts them and stores them in fields of the Defaults object given at
 * construction. When emit is true, six handlers also append an encoded integer and one or two
 * marker bytes to an in-memory buffer and raise the writing flag. Each encoded integer is the
 * value plus an offset from the SectionTable. That table must be supplied through SetOffsets
 * before any of those tags arrive.
 */
using System.IO;

internal sealed class StreamRecordParser : IRenderSink, OutputSink
{
    private MemoryStream buffer;
    private System.Collections.ArrayList items;
    private bool writing;
    private bool emitCodes;
    private SectionTable offsets;
    private Defaults target;
    /// <summary>
    /// Every handler writes its parsed values into the defaults object kept here; emit decides
    /// whether the offset-bearing handlers also write to the buffer.
    /// </summary>
    public StreamRecordParser(df source, Defaults defaults, bool emit) : base(source)
    {
        target = defaults;
        buffer = new MemoryStream();
        items = new System.Collections.ArrayList();
        emitCodes = emit;
        Initialize();
    }
    private void Initialize()
    {
    }
    /// <summary>
    /// Dispatches first on the tag's length and then, in most length groups, on one character at a
    /// fixed index (0, 1, 2 or 3, depending on the group). Only then does it compare the full
    /// string against a resource string, so each tag costs a few comparisons at most. A null tag,
    /// an unknown length or a failed final comparison returns without reading anything from
    /// dfiFd().
    /// </summary>
    public override void ParseTag(string d)
    {
        if (d != null)
            switch (d.Length)
            {
                case 7:
                    switch (d[0])
                    {
                        case 'v':
                            if (d == ResourceStrings.GetString(-1405731781))
                            {
                                ReadV();
                                return;
                            }
                            break;
                        case 'c':
                            if (d == ResourceStrings.GetString(-1405743348))
                            {
                                ReadU();
                                return;
                            }
                            break;
                        case 'P':
                            if (d == ResourceStrings.GetString(-1405632645))
                            {
                                ReadNPair();
                                return;
                            }
                            break;
                        case 'U':
                            if (d == ResourceStrings.GetString(-1405634419))
                            {
                                ReadZ();
                                return;
                            }
                            break;
                        case 'F':
                            if (d == ResourceStrings.GetString(-1405634401))
                            {
                                ReadL();
                                return;
                            }
                            break;
                    }
                    break;
                case 6:
                    switch (d[0])
                    {
                        case 'N':
                            if (d == ResourceStrings.GetString(-1405634399))
                            {
                                ReadC();
                                return;
                            }
                            break;
                        case 'W':
                            if (d == ResourceStrings.GetString(-1405634382))
                            {
                                ReadBigB();
                                return;
                            }
                            break;
                    }
                    break;
                case 8:
                    switch (d[2])
                    {
                        case 'l':
                            if (d == ResourceStrings.GetString(-1405634361))
                            {
                                ReadT();
                                return;
                            }
                            break;
                        case 'n':
                            if (d == ResourceStrings.GetString(-1405634346))
                            {
                                ReadBounds();
                                return;
                            }
                            // Both 8-character tags here share the same character at index 2, so
                            // each is compared in turn.
                            if (d == ResourceStrings.GetString(-1405634343))
                            {
                                ReadKUint();
                                return;
                            }
                            break;
                        case 'i':
                            if (d == ResourceStrings.GetString(-1405634328))
                            {
                                ReadTLong();
                                return;
                            }
                            break;
                        case 'c':
                            if (d == ResourceStrings.GetString(-1405634309))
                            {
                                ReadG();
                                return;
                            }
                            break;
                        case 'D':
                            if (d == ResourceStrings.GetString(-1405634550))
                            {
                                ReadLongF();
                                return;
                            }
                            break;
                        case 'S':
                            if (d == ResourceStrings.GetString(-1405634531))
                            {
                                ReadX();
                                return;
                            }
                            break;
                    }
                    break;
                case 10:
                    switch (d[2])
                    {
                        case 'm':
                            if (d == ResourceStrings.GetString(-1405634516))
                            {
                                ReadN();
                                return;
                            }
                            break;
                        case 'n':
                            if (d == ResourceStrings.GetString(-1405634499))
                            {
                                ReadMatrix();
                                return;
                            }
                            break;
                        case 's':
                            if (d == ResourceStrings.GetString(-1405634486))
                            {
                                ReadP();
                                return;
                            }
                            break;
                    }
                    break;
                case 11:
                    switch (d[3])
                    {
                        case 'r':
                            if (d == ResourceStrings.GetString(-1405634450))
                            {
                                ReadE();
                                return;
                            }
                            break;
                        case 'l':
                            if (d == ResourceStrings.GetString(-1405634436))
                            {
                                ReadTLong2();
                                return;
                            }
                            break;
                        case 'o':
                            if (d == ResourceStrings.GetString(-1405634166))
                            {
                                ReadF();
                                return;
                            }
                            break;
                        case 'F':
                            if (d == ResourceStrings.GetString(-1405634152))
                            {
                                ReadH();
                                return;
                            }
                            break;
                    }
                    break;
                case 9:
                    switch (d[0])
                    {
                        case 'C':
                            if (d == ResourceStrings.GetString(-1405634122))
                            {
                                ReadY();
                                return;
                            }
                            break;
                        case 'P':
                            if (d == ResourceStrings.GetString(-1405634106))
                            {
                                ReadVInt();
                                return;
                            }
                            break;
                    }
                    break;
                case 12:
                    switch (d[0])
                    {
                        case 'i':
                            if (d == ResourceStrings.GetString(-1405744993))
                            {
                                ReadFlag();
                                return;
                            }
                            break;
                        case 'B':
                            if (d == ResourceStrings.GetString(-1405634090))
                            {
                                ReadYUint();
                                return;
                            }
                            break;
                    }
                    break;
                case 14:
                    switch (d[1])
                    {
                        case 'h':
                            if (d == ResourceStrings.GetString(-1405634286))
                            {
                                ReadUInt();
                                return;
                            }
                            break;
                        case 'I':
                            if (d == ResourceStrings.GetString(-1405634257))
                            {
                                ReadR();
                                return;
                            }
                            break;
                    }
                    break;
                case 13:
                    switch (d[0])
                    {
                        case 'S':
                            if (d == ResourceStrings.GetString(-1405634248))
                            {
                                ReadJ();
                                return;
                            }
                            break;
                        case 'B':
                            if (d == ResourceStrings.GetString(-1405634220))
                            {
                                ReadNothing();
                                return;
                            }
                            break;
                    }
                    break;
                // Lengths 4, 17, 18, 3 and 15 each have a single candidate, so the character check
                // is skipped and the full comparison decides.
                case 4:
                    if (d == ResourceStrings.GetString(-1405634469))
                    {
                        ReadValueArray();
                        return;
                    }
                    break;
                case 17:
                    if (d == ResourceStrings.GetString(-1405634075))
                    {
                        ReadK();
                        return;
                    }
                    break;
                case 18:
                    if (d == ResourceStrings.GetString(-1405634051))
                    {
                        ReadI();
                        return;
                    }
                    break;
                case 3:
                    if (d == ResourceStrings.GetString(-1405634208))
                    {
                        ReadTriple();
                        return;
                    }
                    break;
                case 15:
                    if (d == ResourceStrings.GetString(-1405634186))
                    {
                        ReadA();
                        return;
                    }
                    break;
            }
    }
    /// <summary>
    /// Each single-value handler reads one double and truncates it toward zero on the cast, so 12.9
    /// becomes 12; the handlers below repeat this with other target fields and integer widths.
    /// </summary>
    public void ReadV()
    {
        double value = dfiFd().jiv();
        target.v = (uint) value;
    }
    public void ReadC()
    {
        double value = dfiFd().jiv();
        target.c = (uint) value;
    }
    public void ReadT()
    {
        double value = dfiFd().jiv();
        target.n = (uint) value;
    }
    public void ReadN()
    {
        double value = dfiFd().jiv();
        target.B = (uint) value;
    }
    public void ReadBigB()
    {
        double value = dfiFd().jiv();
        target.b = (uint) value;
    }
    /// <summary>
    /// The values are stored in reverse of the order they were read: reads 1, 2, 3, 4 build
    /// ProfileInfo(4, 3, 2, 1).
    /// </summary>
    public void ReadBounds()
    {
        double first = dfiFd().jiv();
        double second = dfiFd().jiv();
        double third = dfiFd().jiv();
        double fourth = dfiFd().jiv();
        target.K = new ProfileInfo(fourth, third, second, first);
    }
    public void ReadTLong()
    {
        double value = dfiFd().jiv();
        target.T = (long) value;
    }
    /// <summary>
    /// The count comes from dfiFd().d(), and slots are filled from last to first, so the first
    /// value read ends up at the end; a count of zero leaves an empty array and reads no values.
    /// </summary>
    public void ReadValueArray()
    {
        target.V = new double[dfiFd().d()];
        for (int index = target.V.Length - 1; index >= 0; index--) target.V[index] = dfiFd().jiv();
    }
    /// <summary>
    /// With emitCodes set, the truncated value plus GetOffsets().t goes through
    /// DictionaryReader.EncodeInteger and is appended, followed by the marker byte 0xf. For
    /// example, value 100 with t = 20 encodes 120. If SetOffsets was never called, offsets is null
    /// and the field access throws NullReferenceException.
    /// </summary>
    public void ReadU()
    {
        double value = dfiFd().jiv();
        target.U = (long) value;
        if (emitCodes)
        {
            byte[] encoded = DictionaryReader.EncodeInteger((int) value + GetOffsets().t);
            Buffer().Write(encoded, 0, encoded.Length);
            Buffer().WriteByte(0xf);
            SetWriting(true);
        }
    }
    /// <summary>
    /// Same emission as ReadU, but with offset field c and marker byte 0x10.
    /// </summary>
    public void ReadG()
    {
        double value = dfiFd().jiv();
        target.X = (long) value;
        if (emitCodes)
        {
            byte[] encoded = DictionaryReader.EncodeInteger((int) value + GetOffsets().c);
            Buffer().Write(encoded, 0, encoded.Length);
            Buffer().WriteByte(0x10);
            SetWriting(true);
        }
    }
    /// <summary>
    /// Same emission as ReadU, but with offset field B and marker byte 17.
    /// </summary>
    public void ReadE()
    {
        double value = dfiFd().jiv();
        target.F = (long) value;
        if (emitCodes)
        {
            byte[] encoded = DictionaryReader.EncodeInteger((int) value + GetOffsets().B);
            Buffer().Write(encoded, 0, encoded.Length);
            Buffer().WriteByte(17);
            SetWriting(true);
        }
    }
    /// <summary>
    /// The second value read goes to target.j and the first to target.p; only the first, plus
    /// offset m, is encoded.
    /// </summary>
    public void ReadNPair()
    {
        double first = dfiFd().jiv();
        double second = dfiFd().jiv();
        target.j = (long) second;
        target.p = (uint) first;
        if (emitCodes)
        {
            byte[] encoded = DictionaryReader.EncodeInteger((int) first + GetOffsets().m);
            Buffer().Write(encoded, 0, encoded.Length);
            // Byte 18 is written only here; ReadE writes 17.
            Buffer().WriteByte(18);
            SetWriting(true);
        }
    }
    /// <summary>
    /// Writes target.t, the same field ReadJ writes, so whichever of the two tags arrives last
    /// decides the stored value.
    /// </summary>
    public void ReadY()
    {
        double value = dfiFd().jiv();
        target.t = (uint) value;
    }
    /// <summary>
    /// Convert.ToBoolean yields true for any nonzero value, so 0.5 gives true and only exactly 0
    /// gives false.
    /// </summary>
    public void ReadFlag()
    {
        double value = dfiFd().jiv();
        target.m = System.Convert.ToBoolean(value);
    }
    public void ReadTLong2()
    {
        double value = dfiFd().jiv();
        target.O = (long) value;
    }
    public void ReadK()
    {
        double value = dfiFd().jiv();
        target.u = (long) value;
    }
    public void ReadI()
    {
        double value = dfiFd().jiv();
        target.g = (long) value;
    }
    public void ReadVInt()
    {
        double value = dfiFd().jiv();
        target.e = (int) value;
    }
    public void ReadUInt()
    {
        double value = dfiFd().jiv();
        target.N = (int) value;
    }
    /// <summary>
    /// The six values are stored reversed, so reads 1 through 6 give the array {6, 5, 4, 3, 2, 1}.
    /// </summary>
    public void ReadMatrix()
    {
        double first = dfiFd().jiv();
        double second = dfiFd().jiv();
        double third = dfiFd().jiv();
        double fourth = dfiFd().jiv();
        double fifth = dfiFd().jiv();
        double sixth = dfiFd().jiv();
        target.Y = new ValueDescriptor(new double[6] { sixth, fifth, fourth, third, second, first });
    }
    public void ReadF()
    {
        double value = dfiFd().jiv();
        target.I = (long) value;
    }
    public void ReadJ()
    {
        double value = dfiFd().jiv();
        target.t = (uint) value;
    }
    public void ReadP()
    {
        double value = dfiFd().jiv();
        target.r = (uint) value;
    }
    public void ReadYUint()
    {
        double value = dfiFd().jiv();
        target.s = (uint) value;
    }
    /// <summary>
    /// The tag is recognised, but it reads no operands and changes nothing on target.
    /// </summary>
    public void ReadNothing()
    {
    }
    /// <summary>
    /// The values go to L, i and f in reverse read order, and d is set to true to record that these
    /// three fields were assigned.
    /// </summary>
    public void ReadTriple()
    {
        double first = dfiFd().jiv();
        double second = dfiFd().jiv();
        double third = dfiFd().jiv();
        target.L = (uint) third;
        target.i = (uint) second;
        target.f = (uint) first;
        target.d = true;
    }
    public void ReadR()
    {
        double value = dfiFd().jiv();
        target.Q = (long) value;
    }
    public void ReadA()
    {
        double value = dfiFd().jiv();
        target.a = (long) value;
    }
    public void ReadH()
    {
        double value = dfiFd().jiv();
        target.H = (long) value;
    }
    public void ReadLongF()
    {
        double value = dfiFd().jiv();
        target.w = (long) value;
    }
    public void ReadZ()
    {
        double value = dfiFd().jiv();
        target.z = (long) value;
    }
    /// <summary>
    /// After the encoded value plus offset b, this writes a two-byte marker, 12 then 36; ReadX
    /// differs only in using offset n and second byte 37.
    /// </summary>
    public void ReadL()
    {
        double value = dfiFd().jiv();
        target.l = (long) value;
        if (emitCodes)
        {
            byte[] encoded = DictionaryReader.EncodeInteger((int) value + GetOffsets().b);
            Buffer().Write(encoded, 0, encoded.Length);
            Buffer().WriteByte(12);
            Buffer().WriteByte(36);
            SetWriting(true);
        }
    }
    public void ReadX()
    {
        double value = dfiFd().jiv();
        target.x = (long) value;
        if (emitCodes)
        {
            byte[] encoded = DictionaryReader.EncodeInteger((int) value + GetOffsets().n);
            Buffer().Write(encoded, 0, encoded.Length);
            Buffer().WriteByte(12);
            Buffer().WriteByte(37);
            SetWriting(true);
        }
    }

    public void ReadKUint()
    {
        double value = dfiFd().jiv();
        target.k = (uint) value;
    }
    /// <summary>
    /// Returns the stream object itself, so callers share its contents and position with the
    /// handlers that write to it.
    /// </summary>
    public MemoryStream Buffer()
    {
        return buffer;
    }
    public System.Collections.ArrayList GetItems()
    {
        return items;
    }
    /// <summary>
    /// Set to true by each emitting handler; nothing else in this class sets it, so only SetWriting
    /// can clear it.
    /// </summary>
    public bool IsWriting()
    {
        return writing;
    }
    public void SetWriting(bool d)
    {
        writing = d;
    }
    public SectionTable GetOffsets()
    {
        return offsets;
    }
    /// <summary>
    /// Supplies the offsets added to values before encoding; with emitCodes true, it has to be
    /// called before any emitting tag.
    /// </summary>
    public void SetOffsets(SectionTable d)
    {
        offsets = d;
    }
}
