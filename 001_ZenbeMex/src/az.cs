/*
 * Turns raw binary input into small typed values. ImageHeader reads two integers from a
 * fixed-layout byte header. FontNameTable.Load reads name records, sorts them into lists by name
 * id and keeps custom-id records for GetName, then narrows each list by platform, encoding and
 * language to one preferred string. SignedRunCodec rewrites a BigNumber2 as signed digits, either
 * from the bits where 3·value and value differ or from windows of bits, and packs digit and
 * position into ints or bytes. Its attach helpers pick a window width from a bit length and
 * register an object on the node's curve under TableTag.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;

/// <summary>
/// Immutable pair of integers; instances come only from Parse, because the constructor is private.
/// </summary>
internal sealed class ImageHeader
{
    private readonly int width;
    private readonly int height;

    private ImageHeader(int imageWidth, int imageHeight)
    {
        width = imageWidth;
        height = imageHeight;
    }

    /// <summary>
    /// Reads in this order: 4 skipped bytes, a 4-character tag, then three little-endian Int32
    /// values (a type, the width and the height). Input shorter than that makes the reader throw
    /// EndOfStreamException.
    /// </summary>
    internal static ImageHeader Parse(byte[] wmfBytes)
    {
        System.IO.BinaryReader br = new System.IO.BinaryReader(new System.IO.MemoryStream(wmfBytes));
        br.BaseStream.Position += 4;

        // A tag that differs from the table string stops parsing with InvalidOperationException
        // before any number is read.
        if (new string(br.ReadChars(4)) != StringTable.GetString(1247604887))
            throw new InvalidOperationException(StringTable.GetString(1247604876));

        int windowsMetafileType = br.ReadInt32();
        int inch = br.ReadInt32();
        int num = br.ReadInt32();

        // For type 2 the height is multiplied by 32768, so a stored 3 becomes 98304. This is
        // unchecked int math, so very large stored values wrap.
        if (windowsMetafileType == 2)
            num *= 32768;

        return new ImageHeader(inch, num);
    }

    internal int Width()
    {
        return width;
    }

    internal int Height()
    {
        return height;
    }
}

/// <summary>
/// Adds no members to DecodeException; both constructors only forward an optional message.
/// </summary>
internal sealed class NamedStyle2 : DecodeException
{
    public NamedStyle2() { }
    public NamedStyle2(string text) : base(text) { }
}

/// <summary>
/// Fixes the base format to ListFormatDefaults.Default, the character ')' and
/// NumberStyle.LowercaseRoman, and holds no state of its own.
/// </summary>
internal sealed class RomanListFormat : NumberFormatBase2
{
    internal RomanListFormat() : base(ListFormatDefaults.Default, ')', NumberStyle.LowercaseRoman) { }
}

/// <summary>
/// Holds what Load produces: the chosen single names, the platform-filtered family and subfamily
/// lists, and the custom-id records that GetName searches. The public constructor leaves every
/// field null, so only a table returned by Load is ready for the getters and GetName.
/// </summary>
internal sealed class FontNameTable
{
    private string familyName;
    private string subfamilyName;
    private string fullName;
    private string postScriptName;
    private string copyright;
    private List<string> familyNames;
    private List<string> subfamilyNames;
    private List<NameTableRecord> nameRecords;

    public FontNameTable() { }

    // Parses the OTF table.
    public static FontNameTable Load(BinaryInput reader)
    {
        // The position before any read is passed to each ReadRecord call together with tableSize.
        // The first UInt16 must be 0, and the record count and tableSize follow it.
        long prePt = reader.Stream.Position;
        if (reader.ReadUInt16() != 0)
            throw new InvalidOperationException(StringTable.GetString(1247145743));

        ushort numTables = reader.ReadUInt16();
        ushort tableSize = reader.ReadUInt16();

        FontNameTable otfTable = new FontNameTable();
        List<NameTableRecord> familyRecords = new List<NameTableRecord>();
        List<NameTableRecord> subfamilyRecords = new List<NameTableRecord>();
        List<NameTableRecord> fullNameRecords = new List<NameTableRecord>();
        List<NameTableRecord> postScriptRecords = new List<NameTableRecord>();
        List<NameTableRecord> versionRecords = new List<NameTableRecord>();
        otfTable.nameRecords = new List<NameTableRecord>();

        // A null from ReadRecord drops that record entirely. Ids other than the five handled here
        // are still kept in nameRecords when HasCustomName is true.
        for (int i = 0; i < numTables; i++)
        {
            NameTableRecord table = NameTableRecord.ReadRecord(reader, prePt, tableSize);
            if (table == null)
                continue;

            switch (table.GetNameId())
            {
                case NameRecordId.FontFamily:
                    familyRecords.Add(table);
                    break;

                case NameRecordId.FontSubfamily:
                    subfamilyRecords.Add(table);
                    break;

                case NameRecordId.FullName:
                    fullNameRecords.Add(table);
                    break;

                case NameRecordId.PostScriptName:
                    postScriptRecords.Add(table);
                    break;

                case NameRecordId.Version:
                    versionRecords.Add(table);
                    break;
            }

            if (table.HasCustomName())
                otfTable.nameRecords.Add(table);
        }

        // Each list goes through SelectName and is stored through the setter on the same line.
        // familyNames and subfamilyNames below take every string of the preferred platform from
        // the family and full-name lists respectively.
        otfTable.SetSubfamilyName(SelectName(familyRecords));
        otfTable.SetFullName(SelectName(subfamilyRecords));
        otfTable.SetPostScriptName(SelectName(fullNameRecords));
        otfTable.SetCopyright(SelectName(postScriptRecords));
        otfTable.SetFamilyName(SelectName(versionRecords));

        otfTable.familyNames = GetNames(familyRecords);
        otfTable.subfamilyNames = GetNames(fullNameRecords);

        if (otfTable.SubfamilyName() == null
            || otfTable.FullName() == null
            || otfTable.PostScriptName() == null)
        {
            throw new InvalidOperationException(StringTable.GetString(1247145698));
        }

        return otfTable;
    }

    /// <summary>
    /// Tries platform 3, then 1, then 0 and returns the strings of the first platform that has any.
    /// Records of other platforms are never returned, so the list can be empty.
    /// </summary>
    private static List<string> GetNames(List<NameTableRecord> nameTables)
    {
        List<string> res = GetNames(nameTables, 3);
        if (res.Count == 0)
            res = GetNames(nameTables, 1);
        if (res.Count == 0)
            res = GetNames(nameTables, 0);
        return res;
    }

    private static List<string> GetNames(List<NameTableRecord> nameTables, int platformId)
    {
        List<string> res = new List<string>();
        foreach (NameTableRecord table in nameTables)
        {
            if (table.GetPlatformId() == platformId)
                res.Add(table.GetValue());
        }
        return res;
    }

    /// <summary>
    /// Uses the same platform order as GetNames. It returns null only when none of platforms 3, 1
    /// and 0 has a record in the list.
    /// </summary>
    private static string SelectName(List<NameTableRecord> nameTables)
    {
        string res = SelectName(nameTables, 3) ?? SelectName(nameTables, 1);
        if (res == null)
            res = SelectName(nameTables, 0);
        return res;
    }

    /// <summary>
    /// The platform only has to be present; the candidate list is every record with a supported
    /// encoding from any platform, or the whole list when none qualifies. Example: with records (3,
    /// enc 3) and (1, enc 0), platform 3 passes the check, SelectSupported keeps only the platform
    /// 1 record, and that record's value is returned.
    /// </summary>
    private static string SelectName(List<NameTableRecord> nameTables, int platformId)
    {
        if (GetNames(nameTables, platformId).Count == 0)
            return null;

        List<NameTableRecord> tables = SelectSupported(nameTables);
        if (tables.Count == 0)
            tables = nameTables;
        return PickByLanguage(tables, platformId);
    }

    private static List<NameTableRecord> SelectSupported(List<NameTableRecord> nameTables)
    {
        List<NameTableRecord> res = new List<NameTableRecord>();
        foreach (NameTableRecord table in nameTables)
        {
            if (IsSupportedEncoding(table.GetPlatformId(), table.GetEncodingId()))
                res.Add(table);
        }
        return res;
    }

    /// <summary>
    /// Only the pair platform 3 with encoding 3 is rejected; every other combination passes,
    /// including unknown platforms.
    /// </summary>
    private static bool IsSupportedEncoding(int platformID, int specificId)
    {
        return platformID != 3 || !(specificId == 3);
    }

    // Find information of the most specific detected language among all tables for the given platform id.
    private static string PickByLanguage(List<NameTableRecord> nameTables, int platformId)
    {
        if (nameTables.Count == 0)
            return null;

        string res = null;
        // Platform 3 searches for language 1033, platform 1 for language 0, and any other platform
        // skips the search. Without a match, the first record's value is returned, so record order
        // in the stream decides the fallback.
        if (platformId == 3)
            res = FindByLanguage(nameTables, 1033);
        else if (platformId == 1)
            res = FindByLanguage(nameTables, 0);
        if (res == null)
            res = nameTables[0].GetValue();

        return res;
    }

    // Searches for information with the given language id.
    private static string FindByLanguage(List<NameTableRecord> nameTables, int language)
    {
        // Returns the first match in list order and does not check the record's platform.
        foreach (NameTableRecord table in nameTables)
        {
            if (table.GetLanguageId() == language)
                return table.GetValue();
        }
        return null;
    }

    /// <summary>
    /// Answers only ids accepted by IsCustomNameId, and only from the kept records. The lookup
    /// prefers platform 3 with language 1033, then platform 1 with language 0, then the first
    /// record with the id in any platform or language.
    /// </summary>
    public string GetName(int nameID)
    {
        if (nameRecords.Count == 0 || !NameTableRecord.IsCustomNameId(nameID))
            return null;

        NameTableRecord record = FindRecord(nameID, 3, 1033);
        if (record != null)
            return record.GetValue();

        record = FindRecord(nameID, 1, 0);
        if (record != null)
            return record.GetValue();

        record = FindRecord(nameID);
        return record == null ? null : record.GetValue();
    }

    // Searches and gets information with the given nameId value, platform id, and the language id.
    private NameTableRecord FindRecord(int nameId, int platform, int language)
    {
        foreach (NameTableRecord table in NameRecords())
        {
            if ((int)table.GetNameId() == nameId && table.GetPlatformId() == platform && table.GetLanguageId() == language)
                return table;
        }
        return null;
    }

    //Searches and gets information with the given nameId value.
    private NameTableRecord FindRecord(int nameId)
    {
        foreach (NameTableRecord table in NameRecords())
        {
            if ((int)table.GetNameId() == nameId)
                return table;
        }
        return null;
    }

    public string FamilyName()
    {
        return familyName;
    }
    private void SetFamilyName(string value)
    {
        familyName = value;
    }

    public string SubfamilyName()
    {
        return this.subfamilyName;
    }
    private void SetSubfamilyName(string value)
    {
        this.subfamilyName = value;
    }

    public string FullName()
    {
        return this.fullName;
    }
    private void SetFullName(string value)
    {
        this.fullName = value;
    }

    public string PostScriptName()
    {
        return this.postScriptName;
    }
    private void SetPostScriptName(string value)
    {
        this.postScriptName = value;
    }

    public string Copyright()
    {
        return this.copyright;
    }
    private void SetCopyright(string value)
    {
        this.copyright = value;
    }

    /// <summary>
    /// These return the stored lists themselves, so a caller that adds to or removes from them
    /// changes the table's contents.
    /// </summary>
    public IList<string> FamilyNames()
    {
        return familyNames;
    }
    public IList<string> SubfamilyNames()
    {
        return subfamilyNames;
    }

    public IList<NameTableRecord> NameRecords()
    {
        return nameRecords;
    }
}

/// <summary>
/// Holds static helpers only. The nested annotation classes keep the arguments given to
/// AttachAnnotation, AttachWithFlag and AttachWithSource.
/// </summary>
internal abstract class SignedRunCodec
{
    protected SignedRunCodec()
    {
    }

    /// <summary>
    /// Every attach and get call stores or looks up the node's entry on its curve under this key,
    /// so they all share one slot.
    /// </summary>
    public static readonly string TableTag = StringTable.GetString(1246135552);

    /// <summary>
    /// Ascending bit-length bounds used by ChooseWidth; each bound at or below the bit length adds
    /// one to a width that starts at 2.
    /// </summary>
    private static readonly int[] WidthThresholds = new[]
    {
        13, 41, 121, 0x151, 0x381, 0x901
    };

    private static readonly int MaxWidth = 16;

    /// <summary>
    /// Does nothing when the node has no curve. The bit length comes from the curve order, or from
    /// the field size plus one when the order is null. The width is ChooseWidth of that plus 3,
    /// capped at 16. Example: a 256-bit order gives ChooseWidth 5, so width 8.
    /// </summary>
    public static void AttachAnnotation(TreeNode4 node)
    {
        CurveContext curve = node.GetCurve();
        if (curve == null)
            return;

        BigNumber2 order = curve.GetOrder();
        int bitLength = order == null ? curve.GetFieldSize() + 1 : order.BitLength();
        int width = Math.Min(MaxWidth, ChooseWidth(bitLength) + 3);
        curve.GetPrecomputed(node, TableTag, new OrderedAnnotation(curve, width));
    }

    /// <summary>
    /// Produces signed digits of -1 or +1 from the bits where 3·value and value differ. Each int
    /// holds the sign in its high 16 bits and the number of zero digits since the previous digit in
    /// its low 16 bits. Example: value 7 gives tripled 21 (10101) and changes 18 (10010); bit 1
    /// yields -1 after 0 zeros, then the closing +1 after 2 zeros, so 7 = 8 - 1.
    /// </summary>
    public static int[] ReadRuns(BigNumber2 value)
    {
        // Bit lengths of 65536 or more are rejected, which keeps every zero count within the low
        // 16 bits.
        if (value.BitLength() >> 16 != 0)
            throw new ArgumentException(StringTable.GetString(1246135538), StringTable.GetString(1246135505));
        if (value.SignValue() == 0)
            return ByteUtil.EmptyInts;

        BigNumber2 tripled = value.ShiftLeft(1).Add(value);
        int bitLength = tripled.BitLength();
        // Sized for at most one digit per two bits, since the bit after each digit is skipped;
        // unused slots are trimmed at the end.
        int[] decodedDeltas = new int[bitLength >> 1];
        BigNumber2 changes = tripled.Xor(value);

        int last = bitLength - 1;
        int decodedCount = 0;
        int count = 0;
        int i;
        // The top bit of tripled is not scanned; it always becomes the +1 appended after the loop.
        for (i = 1; i < last; i++)
        {
            if (!changes.TestBit(i))
            {
                count++;
                continue;
            }

            int sign = value.TestBit(i) ? -1 : 1;
            decodedDeltas[decodedCount++] = (sign << 16) | count;
            count = 1;
            // The bit after a digit is consumed here and covered by the count restarting at 1.
            i++;
        }

        decodedDeltas[decodedCount++] = 1 << 16 | count;
        if (decodedDeltas.Length > decodedCount)
            decodedDeltas = Truncate(decodedDeltas, decodedCount);
        return decodedDeltas;
    }

    /// <summary>
    /// Window form with widths 2 to 16; width 2 delegates to ReadRuns. Bits equal to the carry are
    /// skipped. The low width bits plus the carry then form a digit, which turns negative and sets
    /// the carry when its top window bit is set. Packing matches ReadRuns. Example with width 3 and
    /// value 7: digit 7 - 8 = -1 after 0 zeros, then the carry yields +1 after 2 zeros.
    /// </summary>
    public static int[] ReadRunsOfOrder(int width, BigNumber2 value)
    {
        if (width == 2)
            return ReadRuns(value);
        if ((width < 2) || (width > 16))
            throw new ArgumentException(StringTable.GetString(1246135502), StringTable.GetString(1246135459));
        if (value.BitLength() >> 16 != 0)
            throw new ArgumentException(StringTable.GetString(1246135538), StringTable.GetString(1246135448));
        if (value.SignValue() == 0)
            return ByteUtil.EmptyInts;

        int[] decodedDeltas = new int[(value.BitLength() / width) + 1];

        int deltaBits = 1 << width;
        int deltaMask = deltaBits - 1;
        int deltaSign = deltaBits >> 1;

        bool carry = false;
        int decodedCount = 0;
        int i = 0;
        while (i <= value.BitLength())
        {
            if (value.TestBit(i) == carry)
            {
                i++;
                continue;
            }

            // Shifts the window down to bit 0. Setting i to width afterwards resumes the scan just
            // past this window.
            value = value.ShiftRight(i);

            int digit = value.IntValue() & deltaMask;
            if (carry)
                digit++;
            carry = (digit & deltaSign) != 0;
            if (carry)
                digit -= deltaBits;
            // Two digits i positions apart have i - 1 zeros between them; the first digit's count
            // is its distance from bit 0.
            int zeros = decodedCount > 0 ? i - 1 : i;
            decodedDeltas[decodedCount++] = (digit << 16) | zeros;
            i = width;
        }

        if (decodedDeltas.Length > decodedCount)
            decodedDeltas = Truncate(decodedDeltas, decodedCount);
        return decodedDeltas;
    }

    /// <summary>
    /// Builds digits in -1..1 for x and y together, one byte per bit position from the low end,
    /// with x's digit in the high nibble and y's in the low nibble. Each step reads 3 bits of each
    /// value plus its carry. A digit is nonzero only when that window is odd, takes its sign from
    /// bit 1, and flips when the window would reach 4 while the other value's window ends in binary
    /// 10.
    /// </summary>
    public static byte[] CombineBits(BigNumber2 x, BigNumber2 y)
    {
        byte[] codes = new byte[Math.Max(x.BitLength(), y.BitLength()) + 1];
        BigNumber2 x1 = x, y1 = y;

        int xk = 0, yk = 0;
        int count = 0;
        int k = 0;
        // Runs while either carry is set or either value has bits at or above the current offset.
        // The buffer of max bit length + 1 leaves room for a final carry digit.
        while ((xk | yk) != 0 || (x1.BitLength() > count || y1.BitLength() > count))
        {
            int xb = ((int)((uint)x1.IntValue() >> count) + xk) & 0x7;
            int yb = ((int)((uint)y1.IntValue() >> count) + yk) & 0x7;

            int xs = xb & 1;
            if (xs != 0)
            {
                xs -= xb & 2;
                if ((xb + xs == 4) && ((yb & 3) == 2))
                    xs = -xs;
            }
            int ys = yb & 1;
            if (ys != 0)
            {
                ys -= yb & 2;
                if ((yb + ys == 4) && ((xb & 3) == 2))
                    ys = -ys;
            }

            // compute the carries for next time.
            if ((xk << 1) == (1 + xs))
                xk ^= 1;

            if ((yk << 1) == (1 + ys))
                yk ^= 1;

            // Every 30 positions both values shift down by 30, so the shifted 3-bit windows stay
            // within the 32 bits IntValue returns.
            if ((count = count + 1) == 30)
            {
                count = 0;
                x1 = x1.ShiftRight(30);
                y1 = y1.ShiftRight(30);
            }

            // ys is masked to 4 bits, so -1 is stored as 0xF; an x digit of -1 shifted left and
            // cast to byte gives 0xF0.
            codes[k++] = (byte) ((xs << 4) | (ys & 0xf));
        }

        if (codes.Length > k)
            codes = Truncate(codes, k);
        return codes;
    }

    /// <summary>
    /// Produces the same digits as ReadRuns, laid out densely: byte i holds the digit at bit i (255
    /// for -1, 0 where there is none), and the last byte is the closing +1. Example: value 7 gives
    /// 255, 0, 0, 1.
    /// </summary>
    public static byte[] ReadSignBits(BigNumber2 value)
    {
        if (value.SignValue() == 0)
            return ByteUtil.EmptyBytes;

        BigNumber2 tripled = value.ShiftLeft(1).Add(value);
        int last = tripled.BitLength() - 1;
        byte[] decodedDeltas = new byte[last];
        BigNumber2 changes = tripled.Xor(value);
        for (int i = 1; i < last; i++)
        {
            if (changes.TestBit(i))
            {
                decodedDeltas[i - 1] = (byte) (value.TestBit(i) ? -1 : 1);
                i++;
            }
        }
        decodedDeltas[last - 1] = 1;

        return decodedDeltas;
    }

    /// <summary>
    /// Dense form of ReadRunsOfOrder with widths 2 to 8, so each digit fits a signed byte stored in
    /// two's complement. decodedCount first moves past the zero gap, so every digit byte lands at
    /// that digit's bit position.
    /// </summary>
    public static byte[] ReadSignBitsOfOrder(int width, BigNumber2 value)
    {
        if (width == 2)
            return ReadSignBits(value);
        if (width < 2 || width > 8)
            throw new ArgumentException(StringTable.GetString(1246135445), StringTable.GetString(1246135403));
        if (value.SignValue() == 0)
            return ByteUtil.EmptyBytes;

        byte[] decodedDeltas = new byte[value.BitLength() + 1];
        int deltaBits = 1 << width;
        int deltaMask = deltaBits - 1;
        int deltaSign = deltaBits >> 1;

        bool carry = false;
        int decodedCount = 0;
        int i = 0;
        while (i <= value.BitLength())
        {
            if (value.TestBit(i) == carry)
            {
                i++;
                continue;
            }

            value = value.ShiftRight(i);

            int digit = value.IntValue() & deltaMask;
            if (carry)
                digit++;
            carry = (digit & deltaSign) != 0;
            if (carry)
                digit -= deltaBits;

            decodedCount += decodedCount > 0 ? i - 1 : i;
            decodedDeltas[decodedCount++] = (byte) digit;
            i = width;
        }

        if (decodedDeltas.Length > decodedCount)
            decodedDeltas = Truncate(decodedDeltas, decodedCount);
        return decodedDeltas;
    }

    /// <summary>
    /// Counts the set bits of 3·value XOR value without building arrays. For 7 this is 18 (10010),
    /// which has 2 bits, matching the two digits ReadRuns gives.
    /// </summary>
    public static int SumRuns(BigNumber2 value)
    {
        if (value.SignValue() == 0)
            return 0;

        return value.ShiftLeft(1).Add(value).Xor(value).BitCount();
    }

    /// <summary>
    /// Returns the entry stored under TableTag only when it is a RefCountedItem; any other type
    /// comes back null through AsResult.
    /// </summary>
    public static RefCountedItem GetAnnotation(TreeNode4 node)
    {
        return AsResult(node.GetCurve().GetPrecomputed(node, TableTag));
    }

    public static RefCountedItem AsResult(CountedBase item)
    {
        return item as RefCountedItem;
    }

    public static int ChooseWidth(int bitLength)
    {
        return ChooseWidthBounded(bitLength, WidthThresholds, MaxWidth);
    }

    public static int ChooseWidthWithin(int bitLength, int maxWidth)
    {
        return ChooseWidthBounded(bitLength, WidthThresholds, maxWidth);
    }

    public static int ChooseWidthFrom(int bitLength, int[] thresholds)
    {
        return ChooseWidthBounded(bitLength, thresholds, MaxWidth);
    }

    /// <summary>
    /// Counts the leading thresholds at or below bitLength, stopping at the first larger one, and
    /// returns that count plus 2, clamped between 2 and maxWidth. Example with the default table:
    /// 256 passes 13, 41 and 121 but not 337, giving 5; 10 passes none, giving 2; 5000 passes all
    /// six, giving 8.
    /// </summary>
    public static int ChooseWidthBounded(int bitLength, int[] thresholds, int maxWidth)
    {
        int i = 0;
        for (; i < thresholds.Length; i++)
        {
            if (bitLength < thresholds[i])
                break;
        }

        return Math.Max(2, Math.Min(maxWidth, i + 2));
    }

    /// <summary>
    /// Unlike AttachAnnotation, these two require a curve on the node and cast the stored entry, so
    /// an entry of another type throws InvalidCastException.
    /// </summary>
    public static RefCountedItem AttachWithFlag(TreeNode4 node, int width, bool flag)
    {
        return (RefCountedItem) node.GetCurve().GetPrecomputed(node, TableTag, new FlaggedAnnotation(node, width, flag));
    }

    public static RefCountedItem AttachWithSource(TreeNode4 node, IFilterStep filter, RefCountedItem source, bool flag)
    {
        return (RefCountedItem) node.GetCurve().GetPrecomputed(node, TableTag, new SourcedAnnotation(node, filter, source, flag));
    }

    /// <summary>
    /// Copies the first count elements into a new array; callers use it to drop unused trailing
    /// slots.
    /// </summary>
    private static byte[] Truncate(byte[] src, int count)
    {
        byte[] copy = new byte[count];
        Array.Copy(src, 0, copy, 0, copy.Length);
        return copy;
    }

    private static int[] Truncate(int[] src, int count)
    {
        int[] copy = new int[count];
        Array.Copy(src, 0, copy, 0, copy.Length);
        return copy;
    }

    /// <summary>
    /// The nested classes below only keep their constructor arguments.
    /// </summary>
    private sealed class OrderedAnnotation : ResolverCallback
    {
        private readonly CurveContext curve;
        private readonly int width;

        internal OrderedAnnotation(CurveContext curve, int width)
        {
            this.curve = curve;
            this.width = width;
        }
    }

    private sealed class FlaggedAnnotation : ResolverCallback
    {
        private readonly TreeNode4 node;
        private readonly int width;
        private readonly bool flag;

        internal FlaggedAnnotation(TreeNode4 node, int width, bool flag)
        {
            this.node = node;
            this.width = width;
            this.flag = flag;
        }
    }

    private sealed class SourcedAnnotation : ResolverCallback
    {
        private readonly TreeNode4 node;
        private readonly IFilterStep filter;
        private readonly RefCountedItem source;
        private readonly bool flag;

        internal SourcedAnnotation(TreeNode4 node, IFilterStep filter, RefCountedItem source, bool flag)
        {
            this.node = node;
            this.filter = filter;
            this.source = source;
            this.flag = flag;
        }
    }
}
