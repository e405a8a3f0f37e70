/*
 * Holds four unrelated helpers. ItemCatalog is a fixed table of 215 read-only descriptors plus a
 * ready flag. SortKey is a pair of unsigned values ordered only by the second. OffsetTable maps
 * consecutive offset ranges to stored values, with a binary search over those ranges.
 * EncodedBlockRewriter copies a node's input stream to its output until a marker is found. At that
 * point it builds a filtered copy of the node's font data, passes each byte through a keystream
 * cipher, and writes the result as one length-prefixed segment in place of the original section.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// Groups a fixed set of Descriptor instances built once in the constructor, along with a flag that
/// callers set and read through SetReady and IsReady.
/// </summary>
internal sealed class ItemCatalog
{
    /// <summary>
    /// Each Descriptor field is readonly, so the constructor is the only place it can be assigned;
    /// afterwards the catalog exposes the instances directly as public fields.
    /// </summary>
    public readonly Descriptor Descriptor001;
    public readonly Descriptor Descriptor002;
    public readonly Descriptor Descriptor003;
    public readonly Descriptor Descriptor004;
    public readonly Descriptor Descriptor005;
    public readonly Descriptor Descriptor006;
    public readonly Descriptor Descriptor007;
    public readonly Descriptor Descriptor008;
    public readonly Descriptor Descriptor009;
    public readonly Descriptor Descriptor010;
    public readonly Descriptor Descriptor011;
    public readonly Descriptor Descriptor012;
    public readonly Descriptor Descriptor013;
    public readonly Descriptor Descriptor014;
    public readonly Descriptor Descriptor015;
    public readonly Descriptor Descriptor016;
    public readonly Descriptor Descriptor017;
    public readonly Descriptor Descriptor018;
    public readonly Descriptor Descriptor019;
    public readonly Descriptor Descriptor020;
    public readonly Descriptor Descriptor021;
    public readonly Descriptor Descriptor022;
    public readonly Descriptor Descriptor023;
    public readonly Descriptor Descriptor024;
    public readonly Descriptor Descriptor025;
    public readonly Descriptor Descriptor026;
    public readonly Descriptor Descriptor027;
    public readonly Descriptor Descriptor028;
    public readonly Descriptor Descriptor029;
    public readonly Descriptor Descriptor030;
    public readonly Descriptor Descriptor031;
    public readonly Descriptor Descriptor032;
    public readonly Descriptor Descriptor033;
    public readonly Descriptor Descriptor034;
    public readonly Descriptor Descriptor035;
    public readonly Descriptor Descriptor036;
    public readonly Descriptor Descriptor037;
    public readonly Descriptor Descriptor038;
    public readonly Descriptor Descriptor039;
    public readonly Descriptor Descriptor040;
    public readonly Descriptor Descriptor041;
    public readonly Descriptor Descriptor042;
    public readonly Descriptor Descriptor043;
    public readonly Descriptor Descriptor044;
    public readonly Descriptor Descriptor045;
    public readonly Descriptor Descriptor046;
    public readonly Descriptor Descriptor047;
    public readonly Descriptor Descriptor048;
    public readonly Descriptor Descriptor049;
    public readonly Descriptor Descriptor050;
    public readonly Descriptor Descriptor051;
    public readonly Descriptor Descriptor052;
    public readonly Descriptor Descriptor053;
    public readonly Descriptor Descriptor054;
    public readonly Descriptor Descriptor055;
    public readonly Descriptor Descriptor056;
    public readonly Descriptor Descriptor057;
    /// <summary>
    /// Readiness flag kept apart from the descriptors. The constructor leaves it unset, so IsReady
    /// returns false until SetReady(true) is called.
    /// </summary>
    bool ready;
    public readonly Descriptor Descriptor058;
    public readonly Descriptor Descriptor059;
    public readonly Descriptor Descriptor060;
    public readonly Descriptor Descriptor061;
    public readonly Descriptor Descriptor062;
    public readonly Descriptor Descriptor063;
    public readonly Descriptor Descriptor064;
    public readonly Descriptor Descriptor065;
    public readonly Descriptor Descriptor066;
    public readonly Descriptor Descriptor067;
    public readonly Descriptor Descriptor068;
    public readonly Descriptor Descriptor069;
    public readonly Descriptor Descriptor070;
    public readonly Descriptor Descriptor071;
    public readonly Descriptor Descriptor072;
    public readonly Descriptor Descriptor073;
    public readonly Descriptor Descriptor074;
    public readonly Descriptor Descriptor075;
    public readonly Descriptor Descriptor076;
    public readonly Descriptor Descriptor077;
    public readonly Descriptor Descriptor078;
    public readonly Descriptor Descriptor079;
    public readonly Descriptor Descriptor080;
    public readonly Descriptor Descriptor081;
    public readonly Descriptor Descriptor082;
    public readonly Descriptor Descriptor083;
    public readonly Descriptor Descriptor084;
    public readonly Descriptor Descriptor085;
    public readonly Descriptor Descriptor086;
    public readonly Descriptor Descriptor087;
    public readonly Descriptor Descriptor088;
    public readonly Descriptor Descriptor089;
    public readonly Descriptor Descriptor090;
    public readonly Descriptor Descriptor091;
    public readonly Descriptor Descriptor092;
    public readonly Descriptor Descriptor093;
    public readonly Descriptor Descriptor094;
    public readonly Descriptor Descriptor095;
    public readonly Descriptor Descriptor096;
    public readonly Descriptor Descriptor097;
    public readonly Descriptor Descriptor098;
    public readonly Descriptor Descriptor099;
    public readonly Descriptor Descriptor100;
    public readonly Descriptor Descriptor101;
    public readonly Descriptor Descriptor102;
    public readonly Descriptor Descriptor103;
    public readonly Descriptor Descriptor104;
    public readonly Descriptor Descriptor105;
    public readonly Descriptor Descriptor106;
    public readonly Descriptor Descriptor107;
    public readonly Descriptor Descriptor108;
    public readonly Descriptor Descriptor109;
    public readonly Descriptor Descriptor110;
    public readonly Descriptor Descriptor111;
    public readonly Descriptor Descriptor112;
    public readonly Descriptor Descriptor113;
    public readonly Descriptor Descriptor114;
    public readonly Descriptor Descriptor115;
    public readonly Descriptor Descriptor116;
    public readonly Descriptor Descriptor117;
    public readonly Descriptor Descriptor118;
    public readonly Descriptor Descriptor119;
    public readonly Descriptor Descriptor120;
    public readonly Descriptor Descriptor121;
    public readonly Descriptor Descriptor122;
    public readonly Descriptor Descriptor123;
    public readonly Descriptor Descriptor124;
    public readonly Descriptor Descriptor125;
    public readonly Descriptor Descriptor126;
    public readonly Descriptor Descriptor127;
    public readonly Descriptor Descriptor128;
    public readonly Descriptor Descriptor129;
    public readonly Descriptor Descriptor130;
    public readonly Descriptor Descriptor131;
    public readonly Descriptor Descriptor132;
    public readonly Descriptor Descriptor133;
    public readonly Descriptor Descriptor134;
    public readonly Descriptor Descriptor135;
    public readonly Descriptor Descriptor136;
    public readonly Descriptor Descriptor137;
    public readonly Descriptor Descriptor138;
    public readonly Descriptor Descriptor139;
    public readonly Descriptor Descriptor140;
    public readonly Descriptor Descriptor141;
    public readonly Descriptor Descriptor142;
    public readonly Descriptor Descriptor143;
    public readonly Descriptor Descriptor144;
    public readonly Descriptor Descriptor145;
    public readonly Descriptor Descriptor146;
    public readonly Descriptor Descriptor147;
    public readonly Descriptor Descriptor148;
    public readonly Descriptor Descriptor149;
    public readonly Descriptor Descriptor150;
    public readonly Descriptor Descriptor151;
    public readonly Descriptor Descriptor152;
    public readonly Descriptor Descriptor153;
    public readonly Descriptor Descriptor154;
    public readonly Descriptor Descriptor155;
    public readonly Descriptor Descriptor156;
    public readonly Descriptor Descriptor157;
    public readonly Descriptor Descriptor158;
    public readonly Descriptor Descriptor159;
    public readonly Descriptor Descriptor160;
    public readonly Descriptor Descriptor161;
    public readonly Descriptor Descriptor162;
    public readonly Descriptor Descriptor163;
    public readonly Descriptor Descriptor164;
    public readonly Descriptor Descriptor165;
    public readonly Descriptor Descriptor166;
    public readonly Descriptor Descriptor167;
    public readonly Descriptor Descriptor168;
    public readonly Descriptor Descriptor169;
    public readonly Descriptor Descriptor170;
    public readonly Descriptor Descriptor171;
    public readonly Descriptor Descriptor172;
    public readonly Descriptor Descriptor173;
    public readonly Descriptor Descriptor174;
    public readonly Descriptor Descriptor175;
    public readonly Descriptor Descriptor176;
    public readonly Descriptor Descriptor177;
    public readonly Descriptor Descriptor178;
    public readonly Descriptor Descriptor179;
    public readonly Descriptor Descriptor180;
    public readonly Descriptor Descriptor181;
    public readonly Descriptor Descriptor182;
    public readonly Descriptor Descriptor183;
    public readonly Descriptor Descriptor184;
    public readonly Descriptor Descriptor185;
    public readonly Descriptor Descriptor186;
    public readonly Descriptor Descriptor187;
    public readonly Descriptor Descriptor188;
    public readonly Descriptor Descriptor189;
    public readonly Descriptor Descriptor190;
    public readonly Descriptor Descriptor191;
    public readonly Descriptor Descriptor192;
    public readonly Descriptor Descriptor193;
    public readonly Descriptor Descriptor194;
    public readonly Descriptor Descriptor195;
    public readonly Descriptor Descriptor196;
    public readonly Descriptor Descriptor197;
    public readonly Descriptor Descriptor198;
    public readonly Descriptor Descriptor199;
    public readonly Descriptor Descriptor200;
    public readonly Descriptor Descriptor201;
    public readonly Descriptor Descriptor202;
    public readonly Descriptor Descriptor203;
    public readonly Descriptor Descriptor204;
    public readonly Descriptor Descriptor205;
    public readonly Descriptor Descriptor206;
    public readonly Descriptor Descriptor207;
    public readonly Descriptor Descriptor208;
    public readonly Descriptor Descriptor209;
    public readonly Descriptor Descriptor210;
    public readonly Descriptor Descriptor211;
    public readonly Descriptor Descriptor212;
    public readonly Descriptor Descriptor213;
    public readonly Descriptor Descriptor214;
    public readonly Descriptor Descriptor215;
    /// <summary>
    /// Builds every descriptor from a signed 32-bit number and a small second argument. In the
    /// shown calls that second argument ranges from 0 to 12, and 11 is by far the most common
    /// value.
    /// </summary>
    public ItemCatalog()
    {
        // Assignments follow their own order, not the numbering of the fields; a new descriptor
        // must be added both as a field and as an assignment here, or it stays null.
        Descriptor170 = new Descriptor(-494275762, 11);
        Descriptor141 = new Descriptor(-678344586, 11);
        Descriptor068 = new Descriptor(546002901, 11);
        Descriptor072 = new Descriptor(1671653842, 11);
        Descriptor115 = new Descriptor(-454034259, 11);
        Descriptor040 = new Descriptor(-665338035, 11);
        Descriptor179 = new Descriptor(1932173334, 11);
        Descriptor030 = new Descriptor(941749877, 2);
        Descriptor207 = new Descriptor(-1648178524, 11);
        Descriptor205 = new Descriptor(-1337613742, 2);
        Descriptor055 = new Descriptor(-950684162, 11);
        Descriptor119 = new Descriptor(-159234829, 11);
        Descriptor081 = new Descriptor(-1675671440, 11);
        Descriptor046 = new Descriptor(-210250454, 11);
        Descriptor094 = new Descriptor(728090818, 11);
        Descriptor004 = new Descriptor(-781770576, 11);
        Descriptor035 = new Descriptor(1563908813, 11);
        Descriptor196 = new Descriptor(-2122436821, 11);
        Descriptor162 = new Descriptor(1595594369, 11);
        Descriptor149 = new Descriptor(-1633685566, 2);
        Descriptor186 = new Descriptor(-136771301, 11);
        Descriptor123 = new Descriptor(-1823206135, 11);
        Descriptor034 = new Descriptor(-1531320055, 11);
        Descriptor005 = new Descriptor(-1854196679, 11);
        Descriptor050 = new Descriptor(1229150221, 11);
        Descriptor087 = new Descriptor(798334917, 12);
        Descriptor036 = new Descriptor(-1379105446, 11);
        Descriptor026 = new Descriptor(542323863, 11);
        Descriptor212 = new Descriptor(580361822, 11);
        Descriptor176 = new Descriptor(795180757, 11);
        Descriptor131 = new Descriptor(1388480193, 11);
        Descriptor028 = new Descriptor(-1837803799, 11);
        Descriptor001 = new Descriptor(-949112359, 2);
        Descriptor039 = new Descriptor(-1598130884, 11);
        Descriptor153 = new Descriptor(-89970423, 11);
        Descriptor154 = new Descriptor(793347984, 11);
        Descriptor007 = new Descriptor(-1488520421, 2);
        Descriptor113 = new Descriptor(993114170, 11);
        Descriptor157 = new Descriptor(860508220, 2);
        Descriptor077 = new Descriptor(-834705938, 9);
        Descriptor102 = new Descriptor(-1422337216, 11);
        Descriptor051 = new Descriptor(-1617823288, 11);
        Descriptor088 = new Descriptor(-1958440948, 3);
        Descriptor192 = new Descriptor(-1930491057, 2);
        Descriptor160 = new Descriptor(1120828155, 2);
        Descriptor152 = new Descriptor(-1638077968, 11);
        Descriptor137 = new Descriptor(-571039718, 1);
        Descriptor188 = new Descriptor(-336685534, 11);
        Descriptor199 = new Descriptor(-1545931611, 12);
        Descriptor023 = new Descriptor(-1054294363, 11);
        Descriptor019 = new Descriptor(-1455384582, 11);
        Descriptor090 = new Descriptor(473986284, 2);
        Descriptor165 = new Descriptor(1808405410, 6);
        Descriptor073 = new Descriptor(288419585, 11);
        Descriptor185 = new Descriptor(1288937549, 11);
        Descriptor191 = new Descriptor(107262516, 11);
        Descriptor071 = new Descriptor(-68008783, 11);
        Descriptor198 = new Descriptor(-817227642, 11);
        Descriptor203 = new Descriptor(778190900, 11);
        Descriptor085 = new Descriptor(-2125793660, 11);
        Descriptor095 = new Descriptor(797677241, 11);
        Descriptor101 = new Descriptor(1058198465, 1);
        Descriptor173 = new Descriptor(-2110848766, 0);
        Descriptor174 = new Descriptor(-737684472, 11);
        Descriptor167 = new Descriptor(-419143099, 11);
        Descriptor096 = new Descriptor(-1777602309, 1);
        Descriptor189 = new Descriptor(-170585505, 11);
        Descriptor166 = new Descriptor(-985182517, 1);
        Descriptor042 = new Descriptor(1455606233, 11);
        Descriptor139 = new Descriptor(-895812442, 2);
        Descriptor204 = new Descriptor(-1812387320, 11);
        Descriptor147 = new Descriptor(368564722, 11);
        Descriptor144 = new Descriptor(1255643639, 11);
        Descriptor127 = new Descriptor(122641675, 0);
        Descriptor215 = new Descriptor(-1826267713, 2);
        Descriptor150 = new Descriptor(1197875225, 11);
        Descriptor209 = new Descriptor(1255725433, 11);
        Descriptor093 = new Descriptor(1689749763, 11);
        Descriptor098 = new Descriptor(-545720329, 11);
        Descriptor106 = new Descriptor(-923765899, 2);
        Descriptor146 = new Descriptor(-1749785863, 11);
        Descriptor200 = new Descriptor(1823270677, 11);
        Descriptor132 = new Descriptor(861457032, 11);
        Descriptor044 = new Descriptor(240349515, 11);
        Descriptor091 = new Descriptor(-420231971, 11);
        Descriptor169 = new Descriptor(449730133, 11);
        Descriptor067 = new Descriptor(-862621010, 11);
        Descriptor012 = new Descriptor(-333578284, 2);
        Descriptor129 = new Descriptor(-1578469713, 11);
        Descriptor053 = new Descriptor(-774221849, 11);
        Descriptor121 = new Descriptor(529113045, 11);
        Descriptor089 = new Descriptor(-166045540, 2);
        Descriptor017 = new Descriptor(-184558048, 11);
        Descriptor006 = new Descriptor(-1296219184, 11);
        Descriptor118 = new Descriptor(-1638192068, 11);
        Descriptor122 = new Descriptor(-100865362, 11);
        Descriptor059 = new Descriptor(941856150, 2);
        Descriptor187 = new Descriptor(623008140, 8);
        Descriptor213 = new Descriptor(1353272105, 11);
        Descriptor190 = new Descriptor(-1114902112, 11);
        Descriptor130 = new Descriptor(76871967, 11);
        Descriptor116 = new Descriptor(806233542, 11);
        Descriptor016 = new Descriptor(-1339780778, 3);
        Descriptor182 = new Descriptor(1680898175, 11);
        Descriptor024 = new Descriptor(7503002, 11);
        Descriptor086 = new Descriptor(413978127, 11);
        Descriptor063 = new Descriptor(-711417023, 11);
        Descriptor180 = new Descriptor(-956190977, 11);
        Descriptor110 = new Descriptor(-1200741841, 11);
        Descriptor107 = new Descriptor(511132021, 2);
        Descriptor032 = new Descriptor(283762203, 11);
        Descriptor074 = new Descriptor(1614829612, 11);
        Descriptor049 = new Descriptor(-1017857135, 3);
        Descriptor062 = new Descriptor(1073837462, 12);
        Descriptor066 = new Descriptor(-730284708, 11);
        Descriptor069 = new Descriptor(1532796587, 1);
        Descriptor018 = new Descriptor(554817128, 1);
        Descriptor193 = new Descriptor(-130571311, 11);
        Descriptor008 = new Descriptor(2050580909, 2);
        Descriptor078 = new Descriptor(-1341696252, 11);
        Descriptor014 = new Descriptor(502438033, 11);
        Descriptor175 = new Descriptor(858757552, 11);
        Descriptor171 = new Descriptor(692618455, 11);
        Descriptor195 = new Descriptor(140533150, 11);
        Descriptor064 = new Descriptor(1915236781, 11);
        Descriptor206 = new Descriptor(-275915126, 2);
        Descriptor047 = new Descriptor(-634041930, 11);
        Descriptor159 = new Descriptor(487696843, 2);
        Descriptor172 = new Descriptor(-1196167783, 11);
        Descriptor092 = new Descriptor(-276896744, 2);
        Descriptor178 = new Descriptor(-1430219806, 11);
        Descriptor076 = new Descriptor(-1745971721, 11);
        Descriptor097 = new Descriptor(159631786, 4);
        Descriptor140 = new Descriptor(-604205758, 11);
        Descriptor177 = new Descriptor(-1666647385, 12);
        Descriptor104 = new Descriptor(1830958735, 2);
        Descriptor060 = new Descriptor(-220457733, 11);
        Descriptor031 = new Descriptor(-1730033277, 11);
        Descriptor013 = new Descriptor(-1399518696, 11);
        Descriptor183 = new Descriptor(149810802, 1);
        Descriptor052 = new Descriptor(-1106779312, 2);
        Descriptor133 = new Descriptor(1374070160, 11);
        Descriptor084 = new Descriptor(-123828896, 11);
        Descriptor124 = new Descriptor(1639419950, 11);
        Descriptor151 = new Descriptor(775999655, 2);
        Descriptor011 = new Descriptor(984763323, 1);
        Descriptor080 = new Descriptor(1067011767, 2);
        Descriptor075 = new Descriptor(1446338602, 1);
        Descriptor120 = new Descriptor(689050800, 11);
        Descriptor015 = new Descriptor(956073528, 2);
        Descriptor002 = new Descriptor(1836491130, 11);
        Descriptor197 = new Descriptor(307530587, 11);
        Descriptor184 = new Descriptor(-1630149214, 11);
        Descriptor100 = new Descriptor(-1105215373, 11);
        Descriptor136 = new Descriptor(-1922453194, 2);
        Descriptor161 = new Descriptor(-510932075, 1);
        Descriptor022 = new Descriptor(-155178267, 11);
        Descriptor126 = new Descriptor(-1132060739, 2);
        Descriptor211 = new Descriptor(-1945235053, 11);
        Descriptor143 = new Descriptor(-242294498, 11);
        Descriptor003 = new Descriptor(41414156, 11);
        Descriptor070 = new Descriptor(2142343679, 11);
        Descriptor142 = new Descriptor(-1217151689, 11);
        Descriptor125 = new Descriptor(-69991825, 3);
        Descriptor099 = new Descriptor(-518685837, 11);
        Descriptor043 = new Descriptor(-1185023663, 11);
        Descriptor045 = new Descriptor(1229413282, 11);
        Descriptor208 = new Descriptor(-1782701514, 11);
        Descriptor065 = new Descriptor(262299595, 11);
        Descriptor038 = new Descriptor(-954325373, 11);
        Descriptor156 = new Descriptor(1554487040, 11);
        Descriptor202 = new Descriptor(-1095384262, 11);
        Descriptor105 = new Descriptor(-1371228691, 11);
        Descriptor163 = new Descriptor(-527928349, 11);
        Descriptor056 = new Descriptor(-2078916482, 11);
        Descriptor029 = new Descriptor(420347137, 11);
        Descriptor048 = new Descriptor(-1011995562, 11);
        Descriptor148 = new Descriptor(-1086064724, 11);
        Descriptor201 = new Descriptor(-1942044677, 10);
        Descriptor109 = new Descriptor(-1228045900, 11);
        Descriptor058 = new Descriptor(-1617332628, 11);
        Descriptor128 = new Descriptor(-1750030896, 11);
        Descriptor041 = new Descriptor(1498823400, 2);
        Descriptor111 = new Descriptor(-1460877545, 12);
        Descriptor181 = new Descriptor(1070419587, 11);
        Descriptor020 = new Descriptor(-1513649736, 1);
        Descriptor025 = new Descriptor(1009034252, 11);
        Descriptor112 = new Descriptor(-637708920, 11);
        Descriptor009 = new Descriptor(-1721861273, 2);
        Descriptor103 = new Descriptor(1328131752, 11);
        Descriptor138 = new Descriptor(-75045218, 11);
        Descriptor168 = new Descriptor(-360204681, 11);
        Descriptor083 = new Descriptor(-120963586, 11);
        Descriptor061 = new Descriptor(-408089064, 11);
        Descriptor054 = new Descriptor(-1703359220, 1);
        Descriptor134 = new Descriptor(-2026930569, 11);
        Descriptor145 = new Descriptor(-1731848356, 11);
        Descriptor037 = new Descriptor(76279664, 11);
        Descriptor027 = new Descriptor(-1708980274, 11);
        Descriptor194 = new Descriptor(-1440486088, 11);
        Descriptor114 = new Descriptor(2009100618, 3);
        Descriptor210 = new Descriptor(1288325016, 2);
        Descriptor164 = new Descriptor(263761438, 6);
        Descriptor135 = new Descriptor(-1697581415, 11);
        Descriptor033 = new Descriptor(-1219333855, 3);
        Descriptor117 = new Descriptor(1857134584, 1);
        Descriptor021 = new Descriptor(20204060, 2);
        Descriptor057 = new Descriptor(774944750, 11);
        Descriptor158 = new Descriptor(-7265791, 11);
        Descriptor108 = new Descriptor(-1620900234, 12);
        Descriptor082 = new Descriptor(1071622570, 2);
        Descriptor214 = new Descriptor(-149394069, 11);
        Descriptor155 = new Descriptor(264625625, 11);
        Descriptor010 = new Descriptor(-1733898549, 11);
        Descriptor079 = new Descriptor(1024041411, 1);
    }

    /// <summary>
    /// Reports the flag last stored by SetReady; nothing in the class changes it on its own.
    /// </summary>
    public bool IsReady() { return ready; }

    /// <summary>
    /// Stores the flag as given with no validation; later calls overwrite earlier ones.
    /// </summary>
    public void SetReady(bool value) { ready = value; }
}

/// <summary>
/// Pairs two unsigned values but orders instances by the secondary value alone. Two keys with equal
/// secondary values compare as equal even when their primary values differ.
/// </summary>
internal sealed class SortKey : IComparable<SortKey>
{
    /// <summary>
    /// Carried along for callers; it plays no part in CompareTo, so sorting never looks at it.
    /// </summary>
    private uint primaryValue;
    /// <summary>
    /// The sole ordering field; comparisons are unsigned, so 0xFFFFFFFF sorts after 1.
    /// </summary>
    private uint secondaryValue;

    public uint PrimaryValue()
    {
        return primaryValue;
    }

    public void SetPrimaryValue(uint value)
    {
        primaryValue = value;
    }

    public uint SecondaryValue()
    {
        return secondaryValue;
    }

    public void SetSecondaryValue(uint value)
    {
        secondaryValue = value;
    }


    /// <summary>
    /// Delegates to uint.CompareTo on the secondary values, so keys (primary 5, secondary 2) and
    /// (primary 1, secondary 9) give a negative result. Passing null throws a
    /// NullReferenceException when other.SecondaryValue() is called.
    /// </summary>
    public int CompareTo(SortKey other)
    {
        return this.SecondaryValue().CompareTo(other.SecondaryValue());
    }
}

/// <summary>
/// Keeps a list of boundary offsets next to a list of values. When built through
/// AddOffsetWithValue, value i covers the half-open range from offset i up to offset i + 1. For
/// example, offsets {0, 10, 20} with values {A, B} put A over 0-9 and B over 10-19.
/// </summary>
internal sealed class OffsetTable
{
    /// <summary>
    /// Boundary offsets, one more than the number of values once the table has been seeded. The
    /// code indexes this list with j5iFv() - 1 as its last slot.
    /// </summary>
    private readonly IntegerList offsets = new IntegerList();
    /// <summary>
    /// Values stored in step with offsets; the index returned by Add is the index used by
    /// GetValueAt and RemoveOffsetAt.
    /// </summary>
    private readonly IList values = new List<object>();

    /// <summary>
    /// Reads slot 0 directly, with no check for an empty table.
    /// </summary>
    public int FirstOffset()
    {
        return offsets[0];
    }

    /// <summary>
    /// Returns 0 for an empty table instead of indexing, so callers cannot tell an empty table from
    /// one whose last boundary is 0.
    /// </summary>
    public int LastOffset()
    {
        if (offsets.j5iFv() > 0)
            return offsets[offsets.j5iFv() - 1];
        return 0;
    }

    /// <summary>
    /// Overwrites the last boundary in place, for example to extend the range of the final value,
    /// without adding a value.
    /// </summary>
    public void SetLastOffset(int offset)
    {
        offsets[offsets.j5iFv() - 1] = offset;
    }

    /// <summary>
    /// Counts boundaries, not values; in a seeded table this is ValueCount() + 1.
    /// </summary>
    public int OffsetCount()
    {
        return offsets.j5iFv();
    }

    public int ValueCount()
    {
        return values.Count;
    }

    /// <summary>
    /// On the first call it pushes firstOffset as the opening boundary, then appends offset as the
    /// closing boundary of the new value. Later calls ignore firstOffset. Starting empty, (0, 10,
    /// A) then (99, 20, B) gives offsets {0, 10, 20}.
    /// </summary>
    public int AddOffsetWithValue(int firstOffset, int offset, object value)
    {
        // Seeding only when the table is empty is what gives the one-extra-boundary layout that
        // Search relies on.
        if (offsets.j5iFv() == 0)
        {
            offsets.j5iFv(firstOffset);
        }

        return this.AddValue(offset, value);
    }

    /// <summary>
    /// Appends a boundary and a value together and returns the new value's index. It does not seed
    /// an opening boundary, so used alone on an empty table it leaves boundaries and values the
    /// same length.
    /// </summary>
    public int AddValue(int offset, object value)
    {
        offsets.j5iFv(offset);
        return values.Add(value);
    }

    /// <summary>
    /// Adds a boundary with no value, which shifts the relation between boundary count and value
    /// count.
    /// </summary>
    public void AppendOffset(int offset)
    {
        offsets.j5iFv(offset);
    }

    /// <summary>
    /// Removes the same index from both lists, so the boundary removed is the start of the value
    /// removed. The following value's start moves down to take its place.
    /// </summary>
    public void RemoveOffsetAt(int index)
    {
        offsets.j5iFt(index);
        values.RemoveAt(index);
    }

    /// <summary>
    /// Empties both lists, after which AddOffsetWithValue will seed a new opening boundary.
    /// </summary>
    public void Clear()
    {
        offsets.j5iFd();
        values.Clear();
    }

    /// <summary>
    /// Finds the range holding the offset, accepting positions inside a range rather than only its
    /// start.
    /// </summary>
    public int FindPreviousIndex(int offset)
    {
        // With exact false, Search returns the range index for any offset inside a range, and a
        // negative value only when the offset lies outside every range.
        int h = this.Search(offset, false);
        // Any negative result, whether the offset is below the first boundary or at or past the
        // last, falls back to the last range, index count - 2.
        if (h < 0)
        {
            // With fewer than two boundaries there is no range to fall back to, so the call throws
            // InvalidOperationException.
            if (offsets.j5iFv() > 1)
            {
                h = offsets.j5iFv() - 2;
            }
            else
            {
                throw new InvalidOperationException(ResourceStrings.GetString(-1405616656));
            }
        }
        return h;
    }

    /// <summary>
    /// Matches only offsets that sit exactly on a range start. With offsets {0, 10, 20}, 10 gives
    /// 1, while 15 gives ~1 = -2.
    /// </summary>
    public int FindExactIndex(int offset)
    {
        return this.Search(offset, true);
    }

    /// <summary>
    /// Passes straight to j5iFc on the boundary list and returns its int result unchanged.
    /// </summary>
    public int ContainsOffset(int offset)
    {
        return offsets.j5iFc(offset);
    }

    /// <summary>
    /// Same as FindExactIndex, but a negative result becomes an InvalidOperationException, so the
    /// returned index is always a valid range index.
    /// </summary>
    public int FindIndexOrThrow(int offset)
    {
        int h = this.FindExactIndex(offset);
        if (h < 0)
        {
            throw new InvalidOperationException(ResourceStrings.GetString(-1405616656));
        }
        else
        {
            return h;
        }
    }

    /// <summary>
    /// Linear scan for the first boundary at or above the offset; the cursor gets both that
    /// boundary's index and its value.
    /// </summary>
    public RangeCursor GetCursorAt(int offset)
    {
        for (int h = 0; h < offsets.j5iFv(); h++)
        {
            // Unlike Search, this compares against single boundaries rather than ranges, so an
            // offset equal to a boundary selects that boundary itself.
            if (offsets[h] >= offset)
            {
                return new RangeCursor(this, h, offsets[h]);
            }
        }
        // When no boundary is large enough, int.MaxValue stands for both index and offset; the
        // caller has to check for it before indexing.
        return new RangeCursor(this, int.MaxValue, int.MaxValue);
    }

    /// <summary>
    /// Direct indexed access to a boundary, with no range check of its own.
    /// </summary>
    public int GetOffsetAt(int index)
    {
        return offsets[index];
    }

    /// <summary>
    /// Writes a boundary in place. Search assumes boundaries are ascending, so a value out of order
    /// breaks later lookups.
    /// </summary>
    public void SetOffsetAt(int index, int offset)
    {
        offsets[index] = offset;
    }

    public object GetValueAt(int index)
    {
        return values[index];
    }

    public override string ToString()
    {
        return offsets.ToString();
    }

    /// <summary>
    /// Binary search over the ranges between adjacent boundaries. It returns the range index on a
    /// hit and the bitwise complement of the insertion point otherwise.
    /// </summary>
    int Search(int offset, bool exact)
    {
        int low = 0;
        // Starts from the last boundary index; the next line lowers it again so that offsets[mid +
        // 1] always exists.
        int high = offsets.j5iFv() - 1;
        // After this, high is count - 2, the last range index. For fewer than two boundaries high
        // is negative, the loop never runs and the result is ~0 = -1.
        high--;
        while (low <= high)
        {
            // Midpoint by shift; low and high stay small non-negative indices, so the sum cannot
            // overflow.
            int mid = (low + high) >> 1;
            int start = offsets[mid];
            // End of the range is exclusive, so an offset equal to it belongs to the next range.
            int end = offsets[mid + 1];
            // Offset below this range: search the lower half. With offsets {0, 10, 20}, offset -5
            // ends with ~0 = -1.
            if (offset < start)
            {
                high = mid - 1;
            }
            else
            {
                // Offset at or past this range's end: search the upper half. With offsets {0, 10,
                // 20}, offset 25 ends with ~2 = -3.
                if (offset >= end)
                {
                    low = mid + 1;
                }
                else
                {
                    // Offset is inside the range; a hit on its start is returned whether or not an
                    // exact match was requested.
                    if (offset == start)
                    {
                        return mid;
                    }

                    // Inexact lookups accept any offset inside the range. With offsets {0, 10,
                    // 20}, 15 returns 1.
                    if (!exact)
                    {
                        return mid;
                    }

                    // An exact lookup that lands strictly inside a range reports a miss, using the
                    // complement of low as the insertion point.
                    return ~low;
                }
            }
        }
        // Search space exhausted: low is where the offset would be inserted, complemented so that
        // the result is always negative.
        return ~low;
    }
}

/// <summary>
/// Rewrites a stream by copying it through until a marker, then substituting one binary segment
/// built from the node's font data. Only entries matching the node's keywords are kept, and each
/// byte is passed through a keystream cipher.
/// </summary>
internal sealed class EncodedBlockRewriter : StreamProcessor
{
    /// <summary>
    /// Does nothing unless source is a ResolvingNode. When the marker never occurs in the input,
    /// the output is a plain byte-for-byte copy.
    /// </summary>
    public override void Process()
    {
        // The pattern check guards the cast below; other sources produce no output at all.
        if (source is ResolvingNode)
        {
            ResolvingNode asp = (ResolvingNode)source;
            // Calls d with AccessKinds.v on the hooks only when mhq reports false for that value,
            // so a repeated call does not invoke d twice.
            if (!asp.GetHooks().mhq(AccessKinds.v))
            {
                asp.GetHooks().d(AccessKinds.v);
            }

            // Reads from the first element returned by ino(); the whole stream is then loaded into
            // memory.
            Stream input = source.GeiFd().ino()[0].ked().MWiFd();
            byte[] data;
            // Disposing the BinaryReader also closes input. The length cast to int limits this
            // path to streams under 2 GB.
            using (BinaryReader reader = new BinaryReader(input))
            {
                data = reader.ReadBytes((int) input.Length);
            }
            // Collects the filtered font data; it is written through bws1 and read back with
            // ToArray after that writer is disposed, which MemoryStream permits.
            MemoryStream mem = new MemoryStream();
            // All output goes through bw to inputStream, and disposing bw at the end of the block
            // also closes that stream.
            using (BinaryWriter bw = new BinaryWriter(inputStream))
            {
                // Byte patterns used for matching are read from resource strings by id and
                // converted as ASCII, so any non-ASCII character would turn into '?'.
                var key = Encoding.ASCII.GetBytes(ResourceStrings.GetString(-1405644596));
                var start0 = Encoding.ASCII.GetBytes(ResourceStrings.GetString(-1405644572));
                var start22 = Encoding.ASCII.GetBytes(ResourceStrings.GetString(-1405648686));
                var start23 = Encoding.ASCII.GetBytes(ResourceStrings.GetString(-1405648678));
                var end0 = Encoding.ASCII.GetBytes(ResourceStrings.GetString(-1405644557));
                var end1 = Encoding.ASCII.GetBytes(ResourceStrings.GetString(-1405644557));
                var end2 = Encoding.ASCII.GetBytes(ResourceStrings.GetString(-1405648651));
                var end3 = Encoding.ASCII.GetBytes(ResourceStrings.GetString(-1405644551));
                var comment = Encoding.ASCII.GetBytes(ResourceStrings.GetString(-1405644786));
                var ws = Encoding.ASCII.GetBytes(ResourceStrings.GetString(-1405644777));
                var tab = Encoding.ASCII.GetBytes(ResourceStrings.GetString(-1405644771));
                var lf = Encoding.ASCII.GetBytes(ResourceStrings.GetString(-1405644765));
                var cr = Encoding.ASCII.GetBytes(ResourceStrings.GetString(-1405644759));
                var semicolon = Encoding.ASCII.GetBytes(ResourceStrings.GetString(-1405644737));

                // Two-byte header pattern looked for six bytes before the resume point, so that a
                // header just before it is copied out again rather than dropped.
                var x = new byte[] { 0x80, 0x1 };
                // Scratch buffer for one entry being considered. An entry plus its trailing bytes
                // must fit in 65535 bytes or the indexing throws IndexOutOfRangeException.
                byte[] binbuf = new byte[65535];
                // Source for the replacement segment: the font data of the node's hooks, obtained
                // through a cast to FontDescriptor.
                byte[] bin = ((FontDescriptor)(object)asp.GetHooks()).GetFontData().d();
                int i;
                // i is declared outside the loop because the marker branch moves it forward by
                // hand before writing out the remainder.
                for (i = 0; i < data.Length; i++)
                {
                    // Every byte is copied before the marker test, so the first byte of the marker
                    // is already in the output when a match is found.
                    bw.Write(data[i]);

                    // The last byte is excluded from matching so that the marker branch always has
                    // at least one following byte to work with.
                    if (i != data.Length - 1 && ByteText.MatchesAt(data, i, key))
                    {
                        // Writes the remaining marker bytes. Together with the byte already
                        // written, the whole marker appears once in the output.
                        bw.Write(data, i + 1, key.Length - 1);
                        // i now points just past the marker, at the start of the section that will
                        // be replaced.
                        i += key.Length;

                        // Copies up to two following bytes that match start22 or start23, so the
                        // marker's line ending survives in the output.
                        for (int j = 0; j < 2; j++)
                        {
                            if (ByteText.MatchesAt(data, i, start22) || ByteText.MatchesAt(data, i, start23))
                            {
                                bw.Write(data[i]);
                                i++;
                            }
                        }

                        // Builds the filtered copy of the font data in mem; bytes before the
                        // start0 pattern pass through unchanged.
                        using (BinaryWriter bws1 = new BinaryWriter(mem))
                        {
                            // Once the start0 branch has run, the inner loops have moved j to the
                            // end of bin, so this loop stops after one filtered block.
                            for (int j = 0; j < bin.Length; j++)
                            {
                                // At start0, the header up to the first start22 or start23 byte is
                                // kept whole before filtering begins.
                                if (ByteText.MatchesAt(bin, j, start0))
                                {
                                    // Copies the start0 line byte by byte; if neither pattern
                                    // appears afterwards, j runs past bin and the match helper
                                    // decides what happens.
                                    while (!ByteText.MatchesAt(bin, j, start22) && !ByteText.MatchesAt(bin, j, start23))
                                    {
                                        bws1.Write(bin[j]);
                                        j++;
                                    }

                                    // Keeps up to two line-ending bytes after the header, which
                                    // allows for a two-byte pair.
                                    for (int k = 0; k < 2; k++)
                                    {
                                        if (ByteText.MatchesAt(bin, j, start22) || ByteText.MatchesAt(bin, j, start23))
                                        {
                                            bws1.Write(bin[j]);
                                            j++;
                                        }
                                    }

                                    // Filtering loop: bytes that do not start an end0, end1 or
                                    // end2 pattern are skipped by the final else, so only kept
                                    // entries and the tail reach mem.
                                    while (j < bin.Length)
                                    {
                                        StringBuilder sz = new StringBuilder();
                                        // At end0 or end1 the rest of bin is copied as is and
                                        // filtering stops; the added length brings j to
                                        // bin.Length.
                                        if (ByteText.MatchesAt(bin, j, end0) || ByteText.MatchesAt(bin, j, end1))
                                        {
                                            bws1.Write(bin, j, bin.Length - j);
                                            j += bin.Length - j;
                                            break;
                                        }
                                        else if (ByteText.MatchesAt(bin, j, end2))
                                        {
                                            // Starts an entry at end2. Its bytes go into binbuf
                                            // and also, one char per byte, into sz for the keyword
                                            // test.
                                            int off = 0;
                                            // Collects the entry's leading text up to end3 or a
                                            // comment pattern; only this text is checked against
                                            // the keywords.
                                            for (; !ByteText.MatchesAt(bin, j, end3) && !ByteText.MatchesAt(bin, j, comment); j++)
                                            {
                                                binbuf[off++] = bin[j];
                                                sz.Append((char)bin[j]);
                                            }

                                            // sk decides whether the entry is kept. An entry whose
                                            // text contains none of the node's keywords is read
                                            // past but not written.
                                            bool sk = RecData(sz.ToString(), asp.GetEntries());
                                            // Walks to the next space, tab, line feed or carriage
                                            // return, copying bytes only when the entry is kept.
                                            for (; !ByteText.MatchesAt(bin, j, ws) && !ByteText.MatchesAt(bin, j, tab)
                                                                     && !ByteText.MatchesAt(bin, j, lf) && !ByteText.MatchesAt(bin, j, cr); j++)
                                            {
                                                if (sk)
                                                {
                                                    binbuf[off++] = bin[j];
                                                }
                                            }

                                            // Copies the delimiter and the two bytes after it,
                                            // three bytes in all; j + 2 must still lie inside bin.
                                            if (sk)
                                            {
                                                binbuf[off++] = bin[j];
                                                binbuf[off++] = bin[j + 1];
                                                binbuf[off++] = bin[j + 2];
                                            }

                                            // Steps past those three bytes whether or not the
                                            // entry is kept, so skipped entries advance by the
                                            // same amount as kept ones.
                                            j += 3;
                                            // Consumes up to two line-ending bytes after the
                                            // entry, copying them only for a kept entry.
                                            for (int k = 0; k < 2; k++)
                                            {
                                                if (ByteText.MatchesAt(bin, j, start22) || ByteText.MatchesAt(bin, j, start23))
                                                {
                                                    if (sk)
                                                    {
                                                        binbuf[off++] = bin[j];
                                                    }

                                                    j++;
                                                }
                                            }

                                            // A kept entry is written to mem in one go from
                                            // binbuf; for a skipped entry, binbuf is reused by the
                                            // next entry.
                                            if (sk)
                                            {
                                                bws1.Write(binbuf, 0, off);
                                            }
                                        }
                                        else
                                        {
                                            // Bytes between entries that start no recognised
                                            // pattern are dropped one at a time.
                                            j++;
                                        }
                                    }
                                }
                                else
                                {
                                    // Before start0 is found, bytes are copied unchanged.
                                    bws1.Write(bin[j]);
                                }
                            }
                        }

                        // Stores the filtered bytes through d on the object from DZiFd(); the
                        // following lines read them back through the same accessor.
                        asp.DZiFd().d(mem.ToArray());
                        // A fresh cipher with the default variant, so the keystream starts from
                        // its initial state for this segment.
                        KeystreamCipher ofs = new KeystreamCipher(default(KeystreamCipher.CipherVariant));
                        byte[] rentdata = new byte[asp.DZiFd().d().Length];
                        // Decrypt is applied byte by byte in order, so the keystream position
                        // follows j and the output keeps the same length.
                        for (int j = 0; j < asp.DZiFd().d().Length; j++)
                        {
                            rentdata[j] = ofs.Decrypt(asp.DZiFd().d()[j]);
                        }

                        // Writes a 0x80 marker and a type byte of 0x02 as the segment header.
                        bw.Write((byte) 0x80);
                        bw.Write((byte) 0x2);
                        // Length written as four little-endian bytes. For 300 bytes (0x12C) this
                        // gives 0x2C, 0x01, 0x00, 0x00.
                        bw.Write((byte) rentdata.Length);
                        bw.Write((byte) (rentdata.Length >> 8));
                        bw.Write((byte) (rentdata.Length >> 16));
                        bw.Write((byte) (rentdata.Length >> 24));
                        bw.Write(rentdata);

                        // Skips the original section up to the first semicolon pattern, or stops
                        // at the last byte if none is found.
                        while (i != data.Length - 1 && !ByteText.MatchesAt(data, i, semicolon))
                        {
                            i++;
                        }

                        // When a 0x80 0x01 header sits six bytes before this point, which is the
                        // size of a marker, type and four-byte length, i steps back so that header
                        // is copied with the tail.
                        if (ByteText.MatchesAt(data, i - 6, x))
                        {
                            i -= 6;
                        }

                        // Copies the remaining input unchanged. Returning here means only the
                        // first marker occurrence is rewritten.
                        bw.Write(data, i, data.Length - i);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true as soon as any keyword occurs within str, and false for an empty keyword list.
    /// </summary>
    static bool RecData(string str, KeywordList keywords)
    {
        foreach (string sz in keywords)
        {
            // A substring test with string.IndexOf(string), which compares using the current
            // culture; an empty keyword matches any text, because IndexOf returns 0 for it.
            if (str.IndexOf(sz) != -1)
            {
                return true;
            }
        }

        // No keyword occurs in str, so the caller skips the entry.
        return false;
    }
}
