/// <summary>
/// Bundles five independent helpers that share no state and need no call order. KeyTable holds a
/// fixed set of KeyEntry values built once in its constructor, plus one mutable on/off flag.
/// ResourceValues turns string keys into ints by reading a resource stream through
/// EmbeddedResourceHelper. ByteCodec packs a 32-bit unsigned value into four bytes and back, lowest
/// byte first. SecureCharBuffer keeps bytes inside a SecureString, one char per byte shifted up by
/// one, and reads them back through unmanaged memory that is zeroed before it is freed; FrameHeader
/// just holds four values for IHashSource callers.
/// </summary>
internal sealed class KeyTable
{
    /// <summary>
    /// Set in the constructor like the numbered entries, with 11 as its second argument; it is the
    /// one field here without an EntryN name.
    /// </summary>
    public readonly KeyEntry aewh;
    public readonly KeyEntry Entry1;
    public readonly KeyEntry Entry2;
    public readonly KeyEntry Entry3;
    public readonly KeyEntry Entry4;
    public readonly KeyEntry Entry5;
    public readonly KeyEntry Entry6;
    public readonly KeyEntry Entry7;
    public readonly KeyEntry Entry8;
    public readonly KeyEntry Entry9;
    public readonly KeyEntry Entry10;
    public readonly KeyEntry Entry11;
    public readonly KeyEntry Entry12;
    public readonly KeyEntry Entry13;
    public readonly KeyEntry Entry14;
    public readonly KeyEntry Entry15;
    public readonly KeyEntry Entry16;
    public readonly KeyEntry Entry17;
    public readonly KeyEntry Entry18;
    public readonly KeyEntry Entry19;
    public readonly KeyEntry Entry20;
    public readonly KeyEntry Entry21;
    public readonly KeyEntry Entry22;
    public readonly KeyEntry Entry23;
    public readonly KeyEntry Entry24;
    public readonly KeyEntry Entry25;
    public readonly KeyEntry Entry26;
    public readonly KeyEntry Entry27;
    public readonly KeyEntry Entry28;
    public readonly KeyEntry Entry29;
    public readonly KeyEntry Entry30;
    public readonly KeyEntry Entry31;
    public readonly KeyEntry Entry32;
    public readonly KeyEntry Entry33;
    public readonly KeyEntry Entry34;
    public readonly KeyEntry Entry35;
    public readonly KeyEntry Entry36;
    public readonly KeyEntry Entry37;
    public readonly KeyEntry Entry38;
    public readonly KeyEntry Entry39;
    public readonly KeyEntry Entry40;
    public readonly KeyEntry Entry41;
    public readonly KeyEntry Entry42;
    public readonly KeyEntry Entry43;
    public readonly KeyEntry Entry44;
    public readonly KeyEntry Entry45;
    public readonly KeyEntry Entry46;
    public readonly KeyEntry Entry47;
    public readonly KeyEntry Entry48;
    public readonly KeyEntry Entry49;
    public readonly KeyEntry Entry50;
    public readonly KeyEntry Entry51;
    public readonly KeyEntry Entry52;
    public readonly KeyEntry Entry53;
    public readonly KeyEntry Entry54;
    public readonly KeyEntry Entry55;
    public readonly KeyEntry Entry56;
    public readonly KeyEntry Entry57;
    public readonly KeyEntry Entry58;
    public readonly KeyEntry Entry59;
    public readonly KeyEntry Entry60;
    public readonly KeyEntry Entry61;
    public readonly KeyEntry Entry62;
    public readonly KeyEntry Entry63;
    public readonly KeyEntry Entry64;
    public readonly KeyEntry Entry65;
    public readonly KeyEntry Entry66;
    public readonly KeyEntry Entry67;
    public readonly KeyEntry Entry68;
    public readonly KeyEntry Entry69;
    public readonly KeyEntry Entry70;
    public readonly KeyEntry Entry71;
    public readonly KeyEntry Entry72;
    public readonly KeyEntry Entry73;
    public readonly KeyEntry Entry74;
    public readonly KeyEntry Entry75;
    public readonly KeyEntry Entry76;
    public readonly KeyEntry Entry77;
    public readonly KeyEntry Entry78;
    public readonly KeyEntry Entry79;
    public readonly KeyEntry Entry80;
    public readonly KeyEntry Entry81;
    public readonly KeyEntry Entry82;
    public readonly KeyEntry Entry83;
    public readonly KeyEntry Entry84;
    public readonly KeyEntry Entry85;
    public readonly KeyEntry Entry86;
    public readonly KeyEntry Entry87;
    public readonly KeyEntry Entry88;
    public readonly KeyEntry Entry89;
    public readonly KeyEntry Entry90;
    public readonly KeyEntry Entry91;
    public readonly KeyEntry Entry92;
    public readonly KeyEntry Entry93;
    public readonly KeyEntry Entry94;
    public readonly KeyEntry Entry95;
    public readonly KeyEntry Entry96;
    public readonly KeyEntry Entry97;
    public readonly KeyEntry Entry98;
    public readonly KeyEntry Entry99;
    public readonly KeyEntry Entry100;
    public readonly KeyEntry Entry101;
    public readonly KeyEntry Entry102;
    public readonly KeyEntry Entry103;
    public readonly KeyEntry Entry104;
    public readonly KeyEntry Entry105;
    public readonly KeyEntry Entry106;
    public readonly KeyEntry Entry107;
    public readonly KeyEntry Entry108;
    public readonly KeyEntry Entry109;
    public readonly KeyEntry Entry110;
    public readonly KeyEntry Entry111;
    public readonly KeyEntry Entry112;
    public readonly KeyEntry Entry113;
    public readonly KeyEntry Entry114;
    public readonly KeyEntry Entry115;
    public readonly KeyEntry Entry116;
    public readonly KeyEntry Entry117;
    public readonly KeyEntry Entry118;
    public readonly KeyEntry Entry119;
    public readonly KeyEntry Entry120;
    public readonly KeyEntry Entry121;
    public readonly KeyEntry Entry122;
    public readonly KeyEntry Entry123;
    public readonly KeyEntry Entry124;
    public readonly KeyEntry Entry125;
    public readonly KeyEntry Entry126;
    public readonly KeyEntry Entry127;
    public readonly KeyEntry Entry128;
    public readonly KeyEntry Entry129;
    public readonly KeyEntry Entry130;
    public readonly KeyEntry Entry131;
    public readonly KeyEntry Entry132;
    public readonly KeyEntry Entry133;
    public readonly KeyEntry Entry134;
    public readonly KeyEntry Entry135;
    public readonly KeyEntry Entry136;
    public readonly KeyEntry Entry137;
    public readonly KeyEntry Entry138;
    public readonly KeyEntry Entry139;
    public readonly KeyEntry Entry140;
    public readonly KeyEntry Entry141;
    public readonly KeyEntry Entry142;
    public readonly KeyEntry Entry143;
    public readonly KeyEntry Entry144;
    public readonly KeyEntry Entry145;
    public readonly KeyEntry Entry146;
    public readonly KeyEntry Entry147;
    public readonly KeyEntry Entry148;
    public readonly KeyEntry Entry149;
    public readonly KeyEntry Entry150;
    public readonly KeyEntry Entry151;
    public readonly KeyEntry Entry152;
    public readonly KeyEntry Entry153;
    public readonly KeyEntry Entry154;
    public readonly KeyEntry Entry155;
    public readonly KeyEntry Entry156;
    public readonly KeyEntry Entry157;
    public readonly KeyEntry Entry158;
    public readonly KeyEntry Entry159;
    public readonly KeyEntry Entry160;
    public readonly KeyEntry Entry161;
    public readonly KeyEntry Entry162;
    /// <summary>
    /// The only mutable state in the class, placed between Entry162 and Entry163; it starts as
    /// false and changes only through SetEnabled.
    /// </summary>
    private bool enabled;
    public readonly KeyEntry Entry163;
    public readonly KeyEntry Entry164;
    public readonly KeyEntry Entry165;
    public readonly KeyEntry Entry166;
    public readonly KeyEntry Entry167;
    public readonly KeyEntry Entry168;
    public readonly KeyEntry Entry169;
    public readonly KeyEntry Entry170;
    public readonly KeyEntry Entry171;
    public readonly KeyEntry Entry172;
    public readonly KeyEntry Entry173;
    public readonly KeyEntry Entry174;
    public readonly KeyEntry Entry175;
    public readonly KeyEntry Entry176;
    public readonly KeyEntry Entry177;
    public readonly KeyEntry Entry178;
    public readonly KeyEntry Entry179;
    public readonly KeyEntry Entry180;
    public readonly KeyEntry Entry181;
    public readonly KeyEntry Entry182;
    public readonly KeyEntry Entry183;
    public readonly KeyEntry Entry184;
    public readonly KeyEntry Entry185;
    public readonly KeyEntry Entry186;
    public readonly KeyEntry Entry187;
    public readonly KeyEntry Entry188;
    public readonly KeyEntry Entry189;
    public readonly KeyEntry Entry190;
    public readonly KeyEntry Entry191;
    public readonly KeyEntry Entry192;
    public readonly KeyEntry Entry193;
    public readonly KeyEntry Entry194;
    public readonly KeyEntry Entry195;
    public readonly KeyEntry Entry196;
    public readonly KeyEntry Entry197;
    public readonly KeyEntry Entry198;
    public readonly KeyEntry Entry199;
    public readonly KeyEntry Entry200;
    public readonly KeyEntry Entry201;
    public readonly KeyEntry Entry202;
    public readonly KeyEntry Entry203;
    public readonly KeyEntry Entry204;
    public readonly KeyEntry Entry205;
    public readonly KeyEntry Entry206;
    public readonly KeyEntry Entry207;
    public readonly KeyEntry Entry208;
    public readonly KeyEntry Entry209;
    public readonly KeyEntry Entry210;
    public readonly KeyEntry Entry211;
    public readonly KeyEntry Entry212;
    public readonly KeyEntry Entry213;
    public readonly KeyEntry Entry214;
    /// <summary>
    /// Builds each entry from a signed 32-bit number and a small count-like second argument, which
    /// is 11 for most entries and ranges from 0 to 12 here. The assignments do not follow field
    /// order, so checking that a given EntryN is set means searching the body rather than reading
    /// down it. Because the fields are readonly, this constructor is the only place they can be
    /// assigned; any field it leaves out stays null for the life of the object.
    /// </summary>
    public KeyTable() {
        Entry79 = new KeyEntry(-157367118, 11);
        Entry164 = new KeyEntry(-548930132, 11);
        Entry22 = new KeyEntry(1911177467, 11);
        Entry155 = new KeyEntry(334355658, 11);
        Entry145 = new KeyEntry(-11503397, 11);
        Entry188 = new KeyEntry(-1395389001, 11);
        Entry67 = new KeyEntry(-876605879, 11);
        Entry195 = new KeyEntry(1475316142, 11);
        Entry97 = new KeyEntry(-121163502, 11);
        Entry61 = new KeyEntry(-127530977, 11);
        Entry69 = new KeyEntry(-1438638508, 11);
        Entry203 = new KeyEntry(-95185595, 11);
        Entry192 = new KeyEntry(219485852, 11);
        Entry129 = new KeyEntry(1614330272, 11);
        Entry87 = new KeyEntry(1444889371, 2);
        Entry78 = new KeyEntry(1908269332, 11);
        Entry102 = new KeyEntry(-1155286168, 11);
        Entry208 = new KeyEntry(764746433, 11);
        Entry31 = new KeyEntry(-673280577, 11);
        Entry44 = new KeyEntry(973049871, 11);
        Entry14 = new KeyEntry(-105117059, 11);
        Entry204 = new KeyEntry(-1264708624, 1);
        Entry128 = new KeyEntry(-1488731677, 11);
        Entry125 = new KeyEntry(-646781591, 11);
        Entry185 = new KeyEntry(1853632200, 11);
        Entry49 = new KeyEntry(364274387, 11);
        Entry191 = new KeyEntry(-1983679187, 1);
        Entry104 = new KeyEntry(1560539526, 11);
        Entry136 = new KeyEntry(156623678, 1);
        Entry196 = new KeyEntry(-1390413677, 11);
        Entry162 = new KeyEntry(222751204, 11);
        Entry39 = new KeyEntry(1969209627, 2);
        Entry6 = new KeyEntry(-819887466, 9);
        Entry66 = new KeyEntry(2134156239, 11);
        Entry52 = new KeyEntry(1743907331, 11);
        Entry200 = new KeyEntry(-2126825638, 11);
        Entry103 = new KeyEntry(476819874, 11);
        Entry3 = new KeyEntry(971466334, 1);
        Entry18 = new KeyEntry(1191372028, 11);
        Entry37 = new KeyEntry(1759691435, 11);
        Entry46 = new KeyEntry(263455937, 11);
        Entry10 = new KeyEntry(-1612269051, 2);
        Entry167 = new KeyEntry(1431538065, 11);
        Entry159 = new KeyEntry(2075856190, 11);
        Entry63 = new KeyEntry(-1194007546, 11);
        Entry120 = new KeyEntry(-277054454, 11);
        Entry86 = new KeyEntry(1938881080, 11);
        Entry27 = new KeyEntry(1493438838, 2);
        Entry170 = new KeyEntry(752434240, 11);
        Entry33 = new KeyEntry(223935335, 2);
        Entry147 = new KeyEntry(-992090785, 2);
        Entry35 = new KeyEntry(-2045759941, 11);
        Entry210 = new KeyEntry(-1608928836, 1);
        Entry56 = new KeyEntry(1800076859, 4);
        Entry172 = new KeyEntry(-1205408502, 11);
        Entry199 = new KeyEntry(19018223, 11);
        Entry122 = new KeyEntry(-533218235, 11);
        Entry116 = new KeyEntry(601835763, 11);
        Entry124 = new KeyEntry(1611209849, 2);
        Entry130 = new KeyEntry(430536904, 3);
        Entry40 = new KeyEntry(-839526983, 11);
        Entry59 = new KeyEntry(-1045496776, 2);
        Entry131 = new KeyEntry(2054832455, 11);
        Entry60 = new KeyEntry(-1206376562, 11);
        Entry43 = new KeyEntry(-468124812, 1);
        Entry107 = new KeyEntry(1388602636, 11);
        Entry149 = new KeyEntry(-1369150393, 1);
        Entry80 = new KeyEntry(1724458801, 11);
        Entry47 = new KeyEntry(-1105211625, 11);
        Entry146 = new KeyEntry(865464424, 11);
        Entry1 = new KeyEntry(-1773243078, 11);
        Entry143 = new KeyEntry(-1288660425, 11);
        Entry7 = new KeyEntry(-321709508, 6);
        Entry45 = new KeyEntry(1964384998, 2);
        Entry193 = new KeyEntry(299045520, 11);
        Entry139 = new KeyEntry(-2046629554, 11);
        Entry174 = new KeyEntry(-1251247488, 11);
        Entry119 = new KeyEntry(-708111667, 1);
        Entry95 = new KeyEntry(118193507, 11);
        Entry151 = new KeyEntry(344575278, 11);
        Entry190 = new KeyEntry(132515711, 2);
        Entry123 = new KeyEntry(1910823115, 0);
        Entry198 = new KeyEntry(-1931815437, 2);
        Entry161 = new KeyEntry(1162899989, 11);
        Entry65 = new KeyEntry(2139671208, 12);
        Entry96 = new KeyEntry(1700992973, 11);
        Entry133 = new KeyEntry(818752870, 11);
        Entry187 = new KeyEntry(215849453, 11);
        Entry64 = new KeyEntry(1057182817, 3);
        Entry158 = new KeyEntry(-1318697815, 11);
        Entry84 = new KeyEntry(562936633, 11);
        Entry50 = new KeyEntry(1159404428, 12);
        Entry171 = new KeyEntry(-1398018475, 11);
        Entry212 = new KeyEntry(1379612689, 11);
        Entry169 = new KeyEntry(1201394088, 2);
        Entry186 = new KeyEntry(-1672206389, 11);
        Entry106 = new KeyEntry(464872714, 12);
        Entry99 = new KeyEntry(1222253991, 11);
        Entry180 = new KeyEntry(-1109014707, 12);
        Entry182 = new KeyEntry(-1158982756, 2);
        Entry205 = new KeyEntry(-340145290, 11);
        Entry5 = new KeyEntry(-305396293, 1);
        Entry141 = new KeyEntry(1217543886, 11);
        Entry140 = new KeyEntry(-209649727, 6);
        Entry82 = new KeyEntry(-1330736195, 12);
        Entry11 = new KeyEntry(511816430, 11);
        Entry57 = new KeyEntry(672682920, 11);
        Entry19 = new KeyEntry(-706451100, 11);
        Entry53 = new KeyEntry(452804060, 11);
        Entry25 = new KeyEntry(704687434, 11);
        Entry26 = new KeyEntry(-421040667, 11);
        Entry81 = new KeyEntry(346093799, 11);
        Entry16 = new KeyEntry(1876626363, 11);
        Entry9 = new KeyEntry(-1831012033, 11);
        Entry178 = new KeyEntry(2042332781, 2);
        Entry29 = new KeyEntry(-1133572173, 11);
        Entry111 = new KeyEntry(-1507596827, 2);
        Entry115 = new KeyEntry(1425360710, 11);
        Entry110 = new KeyEntry(974684339, 3);
        Entry20 = new KeyEntry(822063579, 0);
        Entry90 = new KeyEntry(-334954134, 11);
        Entry137 = new KeyEntry(-1685505279, 2);
        Entry76 = new KeyEntry(1700294077, 10);
        Entry181 = new KeyEntry(-294343065, 3);
        Entry213 = new KeyEntry(1075532799, 11);
        Entry173 = new KeyEntry(1692480161, 2);
        Entry62 = new KeyEntry(2036003719, 1);
        Entry41 = new KeyEntry(-1024523813, 11);
        Entry117 = new KeyEntry(-619059859, 8);
        Entry48 = new KeyEntry(-1994457644, 11);
        Entry77 = new KeyEntry(1428155880, 11);
        Entry85 = new KeyEntry(-278277420, 11);
        Entry214 = new KeyEntry(130069879, 11);
        Entry42 = new KeyEntry(1977322074, 11);
        Entry2 = new KeyEntry(-299365979, 11);
        Entry156 = new KeyEntry(-1190859894, 11);
        Entry202 = new KeyEntry(-1001987067, 2);
        Entry153 = new KeyEntry(1701238836, 11);
        Entry184 = new KeyEntry(-1345122868, 11);
        Entry8 = new KeyEntry(-2110948079, 11);
        Entry71 = new KeyEntry(-1827572152, 11);
        Entry74 = new KeyEntry(441119372, 11);
        Entry32 = new KeyEntry(-538635799, 3);
        Entry12 = new KeyEntry(1614157457, 2);
        Entry152 = new KeyEntry(175181156, 11);
        Entry30 = new KeyEntry(1038933560, 11);
        Entry94 = new KeyEntry(1756756192, 11);
        Entry15 = new KeyEntry(1279866612, 11);
        Entry138 = new KeyEntry(24203871, 11);
        Entry189 = new KeyEntry(1370809615, 2);
        Entry201 = new KeyEntry(-162494990, 11);
        Entry134 = new KeyEntry(-978263269, 11);
        Entry113 = new KeyEntry(669522009, 2);
        Entry165 = new KeyEntry(1758879206, 2);
        Entry148 = new KeyEntry(179184509, 11);
        Entry54 = new KeyEntry(1249769140, 11);
        Entry142 = new KeyEntry(1001734452, 1);
        Entry23 = new KeyEntry(1420012003, 11);
        Entry21 = new KeyEntry(-424864040, 11);
        Entry194 = new KeyEntry(-175409992, 12);
        Entry209 = new KeyEntry(2063513960, 11);
        Entry55 = new KeyEntry(1350595367, 11);
        Entry13 = new KeyEntry(686727656, 2);
        Entry150 = new KeyEntry(-1957690743, 11);
        Entry179 = new KeyEntry(-1701233284, 11);
        Entry126 = new KeyEntry(-982817421, 2);
        Entry114 = new KeyEntry(-919298788, 11);
        Entry109 = new KeyEntry(-173025605, 11);
        Entry4 = new KeyEntry(112406573, 11);
        Entry144 = new KeyEntry(-571823732, 11);
        Entry58 = new KeyEntry(1136200756, 2);
        Entry70 = new KeyEntry(1964684928, 11);
        Entry34 = new KeyEntry(433345678, 11);
        Entry17 = new KeyEntry(-1879767922, 2);
        Entry73 = new KeyEntry(-889399919, 11);
        Entry176 = new KeyEntry(1550450647, 2);
        Entry92 = new KeyEntry(1614127954, 11);
        Entry24 = new KeyEntry(1936768893, 11);
        Entry68 = new KeyEntry(-30982952, 11);
        Entry160 = new KeyEntry(940308514, 11);
        Entry177 = new KeyEntry(1478901547, 3);
        Entry51 = new KeyEntry(-115804080, 11);
        Entry135 = new KeyEntry(-330834767, 2);
        Entry175 = new KeyEntry(-429706670, 11);
        aewh = new KeyEntry(-1519674333, 11);
        Entry127 = new KeyEntry(-1645346719, 11);
        Entry163 = new KeyEntry(-1213516703, 11);
        Entry132 = new KeyEntry(491541655, 11);
        Entry108 = new KeyEntry(348794613, 11);
        Entry100 = new KeyEntry(164686594, 11);
        Entry75 = new KeyEntry(165866497, 11);
        Entry83 = new KeyEntry(1469301785, 11);
        Entry166 = new KeyEntry(205340464, 11);
        Entry88 = new KeyEntry(183635661, 11);
        Entry93 = new KeyEntry(-377653247, 11);
        Entry118 = new KeyEntry(1066342505, 11);
        Entry207 = new KeyEntry(1960338141, 1);
        Entry98 = new KeyEntry(1913436719, 11);
        Entry168 = new KeyEntry(1009019421, 11);
        Entry183 = new KeyEntry(1748740124, 2);
        Entry72 = new KeyEntry(-1126448451, 11);
        Entry105 = new KeyEntry(-910379751, 1);
        Entry28 = new KeyEntry(573131939, 2);
        Entry101 = new KeyEntry(868481494, 2);
        Entry112 = new KeyEntry(1247818459, 11);
        Entry157 = new KeyEntry(-2064910336, 1);
        Entry121 = new KeyEntry(1919818022, 11);
        Entry154 = new KeyEntry(1548735185, 11);
        Entry206 = new KeyEntry(445394047, 11);
        Entry91 = new KeyEntry(-1019665775, 11);
        Entry211 = new KeyEntry(-1292333602, 11);
        Entry197 = new KeyEntry(-1690110134, 11);
        Entry36 = new KeyEntry(-1087073471, 11);
        Entry89 = new KeyEntry(1904889654, 11);
        Entry38 = new KeyEntry(103493553, 2);
    }

    /// <summary>
    /// Reads the flag only; the KeyEntry fields are not consulted, so the flag and the table are
    /// independent.
    /// </summary>
    public bool GetEnabled()
    {
        return enabled;
    }
    /// <summary>
    /// Overwrites the flag with no check or event, so the last caller wins if several threads set
    /// it.
    /// </summary>
    public void SetEnabled(bool value)
    {
        enabled = value;
    }
}

/// <summary>
/// Each method fetches a fresh helper instance and stream on every call, so nothing is cached
/// between calls and repeated reads of the same value repeat the lookup.
/// </summary>
internal static class ResourceValues
{
    /// <summary>
    /// Passes a fixed key string and a null third argument to afrl, then casts the result to int,
    /// so whatever afrl returns for this key must convert to int or the call throws.
    /// </summary>
    public static int ReadValue1() { return (int)EmbeddedResourceHelper.GetInstance().afrl(EmbeddedResourceHelper.GetResourceStream(), "jXi)<-n-W%", null); }

    /// <summary>
    /// Same pattern as ReadValue1 with its own key; this key differs from the ReadValue6 key only
    /// in its last character, so the two calls look up different entries.
    /// </summary>
    public static int ReadValue2() { return (int)EmbeddedResourceHelper.GetInstance().afrl(EmbeddedResourceHelper.GetResourceStream(), "4=r0=-n-W$", null); }

    public static int ReadValue3() { return (int)EmbeddedResourceHelper.GetInstance().afrl(EmbeddedResourceHelper.GetResourceStream(), "@kB;d-n-W$", null); }

    public static int ReadValue4() { return (int)EmbeddedResourceHelper.GetInstance().afrl(EmbeddedResourceHelper.GetResourceStream(), "\\h,Nf-n-W$", null); }

    public static int ReadValue5() { return (int)EmbeddedResourceHelper.GetInstance().afrl(EmbeddedResourceHelper.GetResourceStream(), "r@KWT-n-W$", null); }

    /// <summary>
    /// Uses the same pattern with a key that shares its first nine characters with the ReadValue2
    /// key; editing either string can silently point the method at a different entry.
    /// </summary>
    public static int ReadValue6() { return (int)EmbeddedResourceHelper.GetInstance().afrl(EmbeddedResourceHelper.GetResourceStream(), "4=r0=-n-W#", null); }
}

internal sealed class ByteCodec
{
    /// <summary>
    /// Writes lowest byte first: value 0x12345678 at offset 0 gives buffer[0]=0x78, buffer[1]=0x56,
    /// buffer[2]=0x34, buffer[3]=0x12. The caller must leave four bytes free from offset, or an
    /// IndexOutOfRangeException is thrown after the earlier bytes have already been written.
    /// </summary>
    internal static void WriteUInt32LittleEndian(uint value, byte[] buffer, int offset)
    {
        buffer[offset] = (byte)value;
        buffer[offset + 1] = (byte)(value >> 8);
        buffer[offset + 2] = (byte)(value >> 16);
        buffer[offset + 3] = (byte)(value >> 24);
    }
    /// <summary>
    /// Inverse of WriteUInt32LittleEndian, so writing then reading at the same offset returns the
    /// original value; the same four-byte bounds rule applies.
    /// </summary>
    internal static uint ReadUInt32LittleEndian(byte[] buffer, int offset)
    {
        // Each byte is promoted to int before shifting, so a top byte of 0x80 or more sets the int
        // sign bit; bytes 00 00 00 80 give int -2147483648.
        int value = buffer[offset]
            | (buffer[offset + 1] << 8)
            | (buffer[offset + 2] << 16)
            | (buffer[offset + 3] << 24);
        // The cast keeps the bit pattern, so the negative int from the example above becomes
        // 2147483648 as a uint.
        return (uint)value;
    }
}

/// <summary>
/// Stores byte i as char i of a SecureString, so reads and writes are indexed by byte position and
/// the count of chars equals the count of bytes.
/// </summary>
internal sealed class SecureCharBuffer : IByteReader, System.IDisposable
{
    /// <summary>
    /// Holds the encoded bytes; it becomes null after Dispose, so every other member fails with a
    /// NullReferenceException once the buffer is disposed.
    /// </summary>
    private System.Security.SecureString chars = new System.Security.SecureString();
    public SecureCharBuffer()
    {}

    [System.Runtime.CompilerServices.SpecialName]
    public int Position()
    {
        // The number of stored bytes, including any zero padding added by PeekByteAt when it
        // writes past the end.
        return chars.Length;
    }
    /// <summary>
    /// Returns a fresh, empty buffer; the bytes stored in this one are not carried over, so
    /// Position() on the result is 0.
    /// </summary>
    public IByteReader Clone()
    {
        return new SecureCharBuffer();
    }
    /// <summary>
    /// Valid indexes run from 0 to Position() minus 1; anything else throws before unmanaged memory
    /// is touched, so nothing needs freeing on that path.
    /// </summary>
    public void ReadByteAt(int index, out byte value)
    {
        if (index < 0 || index >= Position())
        {
            throw new System.ArgumentOutOfRangeException();
        }

        System.IntPtr pointer = System.IntPtr.Zero;
        char character = '\0';

        try
        {
            // Copies the whole string to unmanaged UTF-16 memory on each call, so one read costs
            // time in proportion to the buffer length, not just one char.
            pointer = System.Runtime.InteropServices.Marshal.SecureStringToGlobalAllocUnicode(chars);
            // Each UTF-16 char takes two bytes, so the char for byte index 3 starts at byte offset
            // 6 of the unmanaged copy.
            character = (char)System.Runtime.InteropServices.Marshal.ReadInt16(pointer, index * 2);
            value = DecodeByte(character, index);
        }
        finally
        {
            // Runs even when the copy or the read throws; the local char is passed by reference to
            // ev.agft before the unmanaged block is released.
            ev.agft(ref character);

            // The pointer stays Zero if SecureStringToGlobalAllocUnicode threw, so this test keeps
            // the free call from running on memory that was never allocated.
            if (pointer != System.IntPtr.Zero)
            {
                // Zeroes the unmanaged copy before freeing it, so the decoded contents do not stay
                // in memory after the call returns.
                System.Runtime.InteropServices.Marshal.ZeroFreeGlobalAllocUnicode(pointer);
            }
        }
    }
    /// <summary>
    /// Stores value at index, though the name suggests a read: an index below the current length
    /// overwrites that char, an index equal to it appends, and a larger index first pads the gap
    /// with encoded zeros. Example: with length 2 and index 4, the loop appends zero at 2 and at 3,
    /// then appends value at 4, leaving length 5. A negative index reaches SetAt, which throws
    /// ArgumentOutOfRangeException. value is taken by ref but never changed.
    /// </summary>
    public void PeekByteAt(int index, ref byte value)
    {
        // length counts chars as the loop appends them, so it matches chars.Length on each pass
        // without querying the string again.
        for (int length = chars.Length; ; length++)
        {
            if (length > index)
            {
                chars.SetAt(index, EncodeByte(value, index));
                break;
            }
            else if (length == index)
            {
                chars.AppendChar(EncodeByte(value, length));
                break;
            }
            else
            {
                // Padding chars are encoded zeros, so ReadByteAt returns 0 for any gap that
                // PeekByteAt filled.
                chars.AppendChar(EncodeByte(0, length));
            }
        }
    }
    /// <summary>
    /// Adds one so byte values 0 to 255 become chars 1 to 256; char 0 is never stored, and 256
    /// still fits because the result is 16 bits wide.
    /// </summary>
    private static char EncodeByte(byte value, int index)
    {
        return (char)(ushort)(value + 1);
    }
    /// <summary>
    /// Reverses EncodeByte: char 1 gives 0 and char 256 gives 255; a char above 256 would wrap when
    /// truncated to a byte.
    /// </summary>
    private static byte DecodeByte(char value, int index)
    {
        return (byte)(value - 1);
    }
    /// <summary>
    /// Empties the string in place, so Position() returns 0 and the next PeekByteAt starts writing
    /// from index 0.
    /// </summary>
    public void Rewind()
    {
        chars.Clear();
    }
    /// <summary>
    /// Releases the SecureString and drops the reference; the instance must not be used afterwards,
    /// and that includes a second call to Dispose.
    /// </summary>
    public void Dispose()
    {
        chars.Dispose();
        chars = null;
    }
}

/// <summary>
/// Every field starts at its default (0, null, 0, 0) until its setter runs; no setter checks its
/// value, so consumers must handle a null digest or a zero size themselves.
/// </summary>
internal sealed class FrameHeader : IHashSource
{
    private int hashSize;
    private byte[] digest;
    private long byteCount;
    private int flags;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetHashSize()
    {
        return hashSize;
    }
    /// <summary>
    /// Accepts any int, including zero or negative, and does not check it against the digest
    /// length.
    /// </summary>
    public void SetHashSize(int value)
    {
        hashSize = value;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public byte[] GetDigest()
    {
        return digest;
    }
    /// <summary>
    /// Keeps the array reference it is given rather than a copy, so changes the caller later makes
    /// to that array show through GetDigest.
    /// </summary>
    public void SetDigest(byte[] value)
    {
        digest = value;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public long GetByteCount()
    {
        return byteCount;
    }
    /// <summary>
    /// A long, so counts beyond int range can be held.
    /// </summary>
    public void SetByteCount(long value)
    {
        byteCount = value;
    }
    public int GetFlags()
    {
        return flags;
    }
    /// <summary>
    /// Stored as given; this class applies no meaning to individual bits.
    /// </summary>
    public void SetFlags(int value)
    {
        flags = value;
    }
}
