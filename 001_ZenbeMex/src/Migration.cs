/*
 * Converts enum values of the note and settings types to and from names through fixed name-to-code
 * tables, and finishes a KeccakPermutation subclass by appending a four-bit all-ones suffix before
 * output. EnumParser fills its static tables once, in the static constructor. After that, each
 * Code method maps a name to its integer and each Name method maps an enum value back. ByteBuffer4
 * accepts only sizes 128 or 256 and derives its output length from that size. It finishes either
 * with the bare suffix in PeekChunk or with caller bits placed below the suffix in WritePadding.
 */
using System;
using ZenbeMex;
using ZenbeMex.Notes;
using ZenbeMex.Settings;

/// <summary>
/// All members are static, so instances hold no state. Paired primary and secondary tables give two
/// name sets for the same kind of value.
/// </summary>
internal sealed class EnumParser
{
    /// <summary>
    /// Holds four positions with codes 0 to 3, and endnotePositions uses the same four codes under
    /// its own names.
    /// </summary>
    private static readonly NameCodeTable footnotePositions = new NameCodeTable();
    private static readonly NameCodeTable endnotePositions = new NameCodeTable();
    private static readonly NameCodeTable footnoteRules = new NameCodeTable();
    /// <summary>
    /// Holds only codes 1 and 0, while footnoteRules also has code 2, so this table has no entry
    /// for that value.
    /// </summary>
    private static readonly NameCodeTable footnoteRulesSecondary = new NameCodeTable();
    /// <summary>
    /// Both number style tables hold the same 21 codes, which are not contiguous: 0 to 4, 9 to 11,
    /// 14, 16 to 18 and 24 to 32.
    /// </summary>
    private static readonly NameCodeTable numberStyles = new NameCodeTable();
    private static readonly NameCodeTable numberStylesSecondary = new NameCodeTable();
    private static readonly NameCodeTable justificationModes = new NameCodeTable();
    private static readonly NameCodeTable editorTypes = new NameCodeTable();

    /// <summary>
    /// Runs once before any static member is used, so every lookup sees full tables. A new enum
    /// member needs a matching Add here, or it has no entry in the tables.
    /// </summary>
    static EnumParser()
    {
        footnotePositions.Add(StringTable2.Lookup(-2076651394), 0);
        footnotePositions.Add(StringTable2.Lookup(-2076651410), 3);
        footnotePositions.Add(StringTable2.Lookup(-2076651368), 2);
        footnotePositions.Add(StringTable2.Lookup(-2076651381), 1);
        endnotePositions.Add(StringTable2.Lookup(-2076651386), 0);
        endnotePositions.Add(StringTable2.Lookup(-2076651339), 3);
        endnotePositions.Add(StringTable2.Lookup(-2076651354), 2);
        endnotePositions.Add(StringTable2.Lookup(-2076651312), 1);
        footnoteRules.Add(StringTable2.Lookup(-2076651326), 2);
        footnoteRules.Add(StringTable2.Lookup(-2076651278), 1);
        footnoteRules.Add(StringTable2.Lookup(-2076651296), 0);
        footnoteRulesSecondary.Add(StringTable2.Lookup(-2076650730), 1);
        footnoteRulesSecondary.Add(StringTable2.Lookup(-2076650693), 0);
        numberStyles.Add(StringTable2.Lookup(-2076650712), 0);
        numberStyles.Add(StringTable2.Lookup(-2076650662), 1);
        numberStyles.Add(StringTable2.Lookup(-2076650677), 2);
        numberStyles.Add(StringTable2.Lookup(-2076650684), 3);
        numberStyles.Add(StringTable2.Lookup(-2076650635), 4);
        numberStyles.Add(StringTable2.Lookup(-2076650650), 9);
        numberStyles.Add(StringTable2.Lookup(-2076650601), 25);
        numberStyles.Add(StringTable2.Lookup(-2076650620), 18);
        numberStyles.Add(StringTable2.Lookup(-2076650572), 10);
        numberStyles.Add(StringTable2.Lookup(-2076650533), 11);
        numberStyles.Add(StringTable2.Lookup(-2076650551), 16);
        numberStyles.Add(StringTable2.Lookup(-2076650497), 17);
        numberStyles.Add(StringTable2.Lookup(-2076650515), 14);
        numberStyles.Add(StringTable2.Lookup(-2076650979), 24);
        numberStyles.Add(StringTable2.Lookup(-2076651005), 26);
        numberStyles.Add(StringTable2.Lookup(-2076650958), 27);
        numberStyles.Add(StringTable2.Lookup(-2076650976), 28);
        numberStyles.Add(StringTable2.Lookup(-2076650922), 29);
        numberStyles.Add(StringTable2.Lookup(-2076650940), 30);
        numberStyles.Add(StringTable2.Lookup(-2076650902), 31);
        numberStyles.Add(StringTable2.Lookup(-2076650849), 32);
        numberStylesSecondary.Add(StringTable2.Lookup(-2076650868), 0);
        numberStylesSecondary.Add(StringTable2.Lookup(-2076650819), 1);
        numberStylesSecondary.Add(StringTable2.Lookup(-2076650835), 2);
        numberStylesSecondary.Add(StringTable2.Lookup(-2076650787), 3);
        numberStylesSecondary.Add(StringTable2.Lookup(-2076650803), 4);
        numberStylesSecondary.Add(StringTable2.Lookup(-2076650755), 9);
        numberStylesSecondary.Add(StringTable2.Lookup(-2076650771), 25);
        numberStylesSecondary.Add(StringTable2.Lookup(-2076650223), 18);
        numberStylesSecondary.Add(StringTable2.Lookup(-2076650240), 10);
        numberStylesSecondary.Add(StringTable2.Lookup(-2076650186), 11);
        numberStylesSecondary.Add(StringTable2.Lookup(-2076650149), 16);
        numberStylesSecondary.Add(StringTable2.Lookup(-2076650168), 17);
        numberStylesSecondary.Add(StringTable2.Lookup(-2076650115), 14);
        numberStylesSecondary.Add(StringTable2.Lookup(-2076650132), 24);
        numberStylesSecondary.Add(StringTable2.Lookup(-2076650095), 26);
        numberStylesSecondary.Add(StringTable2.Lookup(-2076650105), 27);
        numberStylesSecondary.Add(StringTable2.Lookup(-2076650060), 28);
        numberStylesSecondary.Add(StringTable2.Lookup(-2076650023), 29);
        numberStylesSecondary.Add(StringTable2.Lookup(-2076650034), 30);
        numberStylesSecondary.Add(StringTable2.Lookup(-2076649997), 31);
        numberStylesSecondary.Add(StringTable2.Lookup(-2076650009), 32);
        justificationModes.Add(StringTable2.Lookup(-2076650485), 0);
        justificationModes.Add(StringTable2.Lookup(-2076650492), 1);
        // No name is given code 0, and this first entry, for code 6, is also the fallback that
        // EditorTypeName returns.
        editorTypes.Add(StringTable2.Lookup(-2076650453), 6);
        editorTypes.Add(StringTable2.Lookup(-2076650464), 1);
        editorTypes.Add(StringTable2.Lookup(-2076650403), 2);
        editorTypes.Add(StringTable2.Lookup(-2076650422), 3);
        editorTypes.Add(StringTable2.Lookup(-2076650425), 4);
        editorTypes.Add(StringTable2.Lookup(-2076650372), 5);
        editorTypes.Add(StringTable2.Lookup(-2076650391), 7);
    }
    public EnumParser()
    {
    }
    internal static int FootnotePositionCode(string d)
    {
        return footnotePositions.GetCode(d);
    }
    /// <summary>
    /// Unboxes the object as FootnotePosition before the lookup, so null yields null, and a value
    /// of an unrelated type throws InvalidCastException.
    /// </summary>
    internal static string FootnotePositionName(object d)
    {
        return d == null ? null : footnotePositions.GetName((int)(FootnotePosition) d);
    }
    internal static int EndnotePositionCode(string d)
    {
        return endnotePositions.GetCode(d);
    }
    internal static string EndnotePositionName(object d)
    {
        return d == null ? null : endnotePositions.GetName((int)(EndnotePosition) d);
    }
    internal static int FootnoteRuleCode(string d)
    {
        return footnoteRules.GetCode(d);
    }
    internal static string FootnoteRuleName(object d)
    {
        return d == null ? null : footnoteRules.GetName((int)(FootnoteNumberingRule) d);
    }
    internal static int FootnoteRuleSecondaryCode(string d)
    {
        return footnoteRulesSecondary.GetCode(d);
    }
    /// <summary>
    /// Casts to FootnoteNumberingRule like FootnoteRuleName does, but looks the value up in the
    /// two-entry secondary table.
    /// </summary>
    internal static string FootnoteRuleSecondaryName(object d)
    {
        return d == null ? null : footnoteRulesSecondary.GetName((int)(FootnoteNumberingRule) d);
    }
    internal static int NumberStyleCode(string d)
    {
        return numberStyles.GetCode(d);
    }
    internal static string NumberStyleName(object d)
    {
        return d == null ? null : numberStyles.GetName((int)(NumberStyle) d);
    }
    internal static int NumberStyleSecondaryCode(string d)
    {
        return numberStylesSecondary.GetCode(d);
    }
    internal static string NumberStyleSecondaryName(object d)
    {
        return d == null ? null : numberStylesSecondary.GetName((int)(NumberStyle) d);
    }
    internal static int JustificationCode(string d)
    {
        return justificationModes.GetCode(d);
    }
    /// <summary>
    /// Takes the enum directly, so unlike the object overloads it has no null case.
    /// </summary>
    internal static string JustificationName(JustificationMode d)
    {
        return justificationModes.GetName((int)d);
    }
    internal static int EditorTypeCode(string d)
    {
        return editorTypes.GetCode(d);
    }
    /// <summary>
    /// Uses GetNameOr with the name registered for code 6 as the default, so an EditorType of 0,
    /// which has no entry, gets that same name.
    /// </summary>
    internal static string EditorTypeName(EditorType d)
    {
        return editorTypes.GetNameOr((int)d, StringTable2.Lookup(-2076650453));
    }
}

/// <summary>
/// Takes a size of 128 or 256, which is stored as bitLength and sets the output length in bytes
/// through GetPosition.
/// </summary>
internal class ByteBuffer4 : KeccakPermutation, IByteStreamReader, IByteStream
{
    // Creates a new instance of this class.
    public ByteBuffer4() : this(128) { }
    // Creates a new instance of this class.
    public ByteBuffer4(int length) : base(ValidLength(length)) { }
    // Creates a new instance of this class.
    public ByteBuffer4(ByteBuffer4 source) : base((KeccakPermutation)source) { }

    /// <summary>
    /// Runs inside the constructor chain before the base constructor. Any other size, such as 512,
    /// throws ArgumentException carrying the value, and nothing is built.
    /// </summary>
    private static int ValidLength(int length)
    {
        if (length == 128 || length == 256) return length;
        else throw new ArgumentException(length.ToString() + StringTable2.Lookup(-2078003139), StringTable2.Lookup(-2078003106));
    }

    /// <summary>
    /// Appends the size to a fixed prefix, so a 256 instance yields that prefix followed by 256.
    /// </summary>
    public override string GetText()
    {
        return StringTable2.Lookup(-2078003125) + this.bitLength.ToString();
    }

    /// <summary>
    /// Returns a quarter of the bit size as a byte count: 128 &gt;&gt; 2 = 32 and 256 &gt;&gt; 2 =
    /// 64, which is twice the size in bits divided by eight.
    /// </summary>
    public override int GetPosition()
    {
        return this.bitLength >> 2;
    }

    /// <summary>
    /// Fills GetPosition() bytes from offset, so the buffer needs 32 or 64 bytes free after it.
    /// </summary>
    public override int ReadInto(byte[] bytes, int offset)
    {
        return ReadChunk(bytes, offset, GetPosition());
    }

    /// <summary>
    /// Does the same work as PeekChunk and then calls Flush. PeekChunk alone skips the Flush, so
    /// later calls continue from the same state.
    /// </summary>
    public virtual int ReadChunk(byte[] bytes, int offset, int length)
    {
        ArgumentChecks.CheckBounds(bytes, offset, length, StringTable2.Lookup(-2078000707));
        int result = PeekChunk(bytes, offset, length);
        this.Flush();
        return result;
    }

    public virtual int PeekChunk(byte[] bytes, int offset, int length)
    {
        ArgumentChecks.CheckBounds(bytes, offset, length, StringTable2.Lookup(-2078000707));
        // Adds the suffix only while finalized is false, so repeated PeekChunk calls do not append
        // it twice.
        if (!this.finalized)
        {
            // Appends four one-bits, with 15 taken as a 4-bit field.
            this.AbsorbBitField(15, 4);
        }
        // Takes the length in bytes and passes it as bits, so 64 bytes become 512. The long
        // multiply keeps large lengths from overflowing int.
        this.AbsorbBitsFrom(bytes, offset, length * 8L);
        return length;
    }

    /// <summary>
    /// Forwards up to seven caller bits to WritePadding, with GetPosition as the output length.
    /// </summary>
    protected override int FinishWithPartial(byte[] bytes, int offset, byte bits, int bitCount)
    {
        return WritePadding(bytes, offset, GetPosition(), bits, bitCount);
    }

    protected virtual int WritePadding(byte[] bytes, int offset, int length, byte x,
        int numBits)
    {
        // Allows only 0 to 7 partial bits, so together with the four suffix bits at most 11 bits
        // are absorbed before output.
        if (numBits < 0 || numBits > 7) throw new ArgumentException(StringTable2.Lookup(-2078002853), StringTable2.Lookup(-2078003129));

        // Keeps the low numBits of x and puts the four one-bits just above them. With numBits 3
        // and x 5, 5 | 15 << 3 gives 125, which is seven bits in all.
        int bitsToSource = x & (1 << numBits) - 1 | 15 << numBits;
        int bitsLeft = numBits + 4;

        // A full byte is reached only when numBits is 4 or more. With numBits 5 and x 0, the value
        // 480 absorbs its low byte 224 and leaves one bit, of value 1.
        if (bitsLeft >= 8)
        {
            this.AbsorbByte((byte) bitsToSource);
            bitsLeft -= 8;
            bitsToSource >>= 8;
        }

        // When numBits is 4, the byte step uses exactly eight bits and nothing is left for this
        // call.
        if (bitsLeft > 0)
        {
            this.AbsorbBitField(bitsToSource, bitsLeft);
        }
        // Puts the output after the padding bits, and Flush then runs as in ReadChunk. Unlike
        // PeekChunk, this path does not check finalized, so the suffix is always added here.
        this.AbsorbBitsFrom(bytes, offset, length * 8L);
        this.Flush();

        return length;
    }

    /// <summary>
    /// Goes through the copy constructor, which passes this to the base copy constructor, so the
    /// clone keeps the ByteBuffer4 overrides.
    /// </summary>
    public override INodeCloner Copy()
    {
        return new ByteBuffer4(this);
    }
}
