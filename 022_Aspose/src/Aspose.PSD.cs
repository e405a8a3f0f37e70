/*
 * Defines a set of unrelated internal types that share one file. TypeKeyTable builds 215 LookupKey
 * values from literal pairs in its constructor. TiffStripRawLoader splits the strip offset and
 * byte-count tag arrays into equal contiguous slices and gives each plane its own
 * TiffStripDecoder. ObjectCache wraps a Dictionary and brackets most operations with one of two
 * SynchronizedCounter call pairs. Read-style members use fru/frv, and mutating members use
 * frw/frx. The remaining types are a JPEG exporter descriptor with a format test, a name-key list
 * whose nested key compares by an upper-cased hash, and effect records that set one default value
 * in their constructors.
 */
using System;

/// <summary>
/// Holds a fixed set of LookupKey instances as readonly fields, so each table instance builds its
/// own keys once and nothing can replace them afterwards.
/// </summary>
internal sealed class TypeKeyTable
{
    /// <summary>
    /// The numeric suffix in each field name does not match the order in which the constructor
    /// assigns them, so look up a key by its field name, not by its position.
    /// </summary>
    public readonly LookupKey LookupKey01;

    public readonly LookupKey LookupKey02;

    public readonly LookupKey LookupKey03;

    public readonly LookupKey LookupKey04;

    public readonly LookupKey LookupKey05;

    public readonly LookupKey LookupKey06;

    public readonly LookupKey LookupKey07;

    public readonly LookupKey LookupKey08;

    public readonly LookupKey LookupKey09;

    public readonly LookupKey LookupKey10;

    public readonly LookupKey LookupKey11;

    public readonly LookupKey LookupKey12;

    public readonly LookupKey LookupKey13;

    public readonly LookupKey LookupKey14;

    public readonly LookupKey LookupKey15;

    public readonly LookupKey LookupKey16;

    public readonly LookupKey LookupKey17;

    public readonly LookupKey LookupKey18;

    public readonly LookupKey LookupKey19;

    public readonly LookupKey LookupKey20;

    public readonly LookupKey LookupKey21;

    public readonly LookupKey LookupKey22;

    public readonly LookupKey LookupKey23;

    public readonly LookupKey LookupKey24;

    public readonly LookupKey LookupKey25;

    public readonly LookupKey LookupKey26;

    public readonly LookupKey LookupKey27;

    public readonly LookupKey LookupKey28;

    public readonly LookupKey LookupKey29;

    public readonly LookupKey LookupKey30;

    public readonly LookupKey LookupKey31;

    public readonly LookupKey LookupKey32;

    public readonly LookupKey LookupKey33;

    public readonly LookupKey LookupKey34;

    public readonly LookupKey LookupKey35;

    public readonly LookupKey LookupKey36;

    public readonly LookupKey LookupKey37;

    public readonly LookupKey LookupKey38;

    public readonly LookupKey LookupKey39;

    public readonly LookupKey LookupKey40;

    public readonly LookupKey LookupKey41;

    public readonly LookupKey LookupKey42;

    public readonly LookupKey LookupKey43;

    public readonly LookupKey LookupKey44;

    public readonly LookupKey LookupKey45;

    public readonly LookupKey LookupKey46;

    public readonly LookupKey LookupKey47;

    public readonly LookupKey LookupKey48;

    public readonly LookupKey LookupKey49;

    public readonly LookupKey LookupKey50;

    public readonly LookupKey LookupKey51;

    public readonly LookupKey LookupKey52;

    public readonly LookupKey LookupKey53;

    public readonly LookupKey LookupKey54;

    public readonly LookupKey LookupKey55;

    public readonly LookupKey LookupKey56;

    public readonly LookupKey LookupKey57;

    public readonly LookupKey LookupKey58;

    public readonly LookupKey LookupKey59;

    public readonly LookupKey LookupKey60;

    public readonly LookupKey LookupKey61;

    public readonly LookupKey LookupKey62;

    public readonly LookupKey LookupKey63;

    public readonly LookupKey LookupKey64;

    public readonly LookupKey LookupKey65;

    public readonly LookupKey LookupKey66;

    public readonly LookupKey LookupKey67;

    public readonly LookupKey LookupKey68;

    public readonly LookupKey LookupKey69;

    public readonly LookupKey LookupKey70;

    public readonly LookupKey LookupKey71;

    public readonly LookupKey LookupKey72;

    public readonly LookupKey LookupKey73;

    public readonly LookupKey LookupKey74;

    public readonly LookupKey LookupKey75;

    public readonly LookupKey LookupKey76;

    public readonly LookupKey LookupKey77;

    public readonly LookupKey LookupKey78;

    public readonly LookupKey LookupKey79;

    public readonly LookupKey LookupKey80;

    public readonly LookupKey LookupKey81;

    public readonly LookupKey LookupKey82;

    public readonly LookupKey LookupKey83;

    public readonly LookupKey LookupKey84;

    public readonly LookupKey LookupKey85;

    public readonly LookupKey LookupKey86;

    public readonly LookupKey LookupKey87;

    public readonly LookupKey LookupKey88;

    public readonly LookupKey LookupKey89;

    public readonly LookupKey LookupKey90;

    public readonly LookupKey LookupKey91;

    public readonly LookupKey LookupKey92;

    public readonly LookupKey LookupKey93;

    public readonly LookupKey LookupKey94;

    public readonly LookupKey LookupKey95;

    public readonly LookupKey LookupKey96;

    public readonly LookupKey LookupKey97;

    public readonly LookupKey LookupKey98;

    public readonly LookupKey LookupKey99;

    public readonly LookupKey LookupKey100;

    public readonly LookupKey LookupKey101;

    public readonly LookupKey LookupKey102;

    public readonly LookupKey LookupKey103;

    public readonly LookupKey LookupKey104;

    public readonly LookupKey LookupKey105;

    public readonly LookupKey LookupKey106;

    public readonly LookupKey LookupKey107;

    public readonly LookupKey LookupKey108;

    public readonly LookupKey LookupKey109;

    public readonly LookupKey LookupKey110;

    public readonly LookupKey LookupKey111;

    public readonly LookupKey LookupKey112;

    public readonly LookupKey LookupKey113;

    public readonly LookupKey LookupKey114;

    public readonly LookupKey LookupKey115;

    public readonly LookupKey LookupKey116;

    public readonly LookupKey LookupKey117;

    public readonly LookupKey LookupKey118;

    public readonly LookupKey LookupKey119;

    public readonly LookupKey LookupKey120;

    public readonly LookupKey LookupKey121;

    public readonly LookupKey LookupKey122;

    public readonly LookupKey LookupKey123;

    public readonly LookupKey LookupKey124;

    public readonly LookupKey LookupKey125;

    public readonly LookupKey LookupKey126;

    public readonly LookupKey LookupKey127;

    public readonly LookupKey LookupKey128;

    public readonly LookupKey LookupKey129;

    public readonly LookupKey LookupKey130;

    public readonly LookupKey LookupKey131;

    public readonly LookupKey LookupKey132;

    public readonly LookupKey LookupKey133;

    public readonly LookupKey LookupKey134;

    public readonly LookupKey LookupKey135;

    public readonly LookupKey LookupKey136;

    public readonly LookupKey LookupKey137;

    public readonly LookupKey LookupKey138;

    public readonly LookupKey LookupKey139;

    public readonly LookupKey LookupKey140;

    public readonly LookupKey LookupKey141;

    public readonly LookupKey LookupKey142;

    public readonly LookupKey LookupKey143;

    public readonly LookupKey LookupKey144;

    public readonly LookupKey LookupKey145;

    public readonly LookupKey LookupKey146;

    public readonly LookupKey LookupKey147;

    public readonly LookupKey LookupKey148;

    public readonly LookupKey LookupKey149;

    public readonly LookupKey LookupKey150;

    public readonly LookupKey LookupKey151;

    public readonly LookupKey LookupKey152;

    public readonly LookupKey LookupKey153;

    public readonly LookupKey LookupKey154;

    public readonly LookupKey LookupKey155;

    public readonly LookupKey LookupKey156;

    public readonly LookupKey LookupKey157;

    public readonly LookupKey LookupKey158;

    public readonly LookupKey LookupKey159;

    public readonly LookupKey LookupKey160;

    public readonly LookupKey LookupKey161;

    public readonly LookupKey LookupKey162;

    public readonly LookupKey LookupKey163;

    public readonly LookupKey LookupKey164;

    public readonly LookupKey LookupKey165;

    public readonly LookupKey LookupKey166;

    public readonly LookupKey LookupKey167;

    public readonly LookupKey LookupKey168;

    public readonly LookupKey LookupKey169;

    public readonly LookupKey LookupKey170;

    public readonly LookupKey LookupKey171;

    public readonly LookupKey LookupKey172;

    public readonly LookupKey LookupKey173;

    public readonly LookupKey LookupKey174;

    public readonly LookupKey LookupKey175;

    public readonly LookupKey LookupKey176;

    public readonly LookupKey LookupKey177;

    public readonly LookupKey LookupKey178;

    public readonly LookupKey LookupKey179;

    public readonly LookupKey LookupKey180;

    public readonly LookupKey LookupKey181;

    public readonly LookupKey LookupKey182;

    public readonly LookupKey LookupKey183;

    public readonly LookupKey LookupKey184;

    public readonly LookupKey LookupKey185;

    /// <summary>
    /// This is the only field that is not a LookupKey. The constructor never assigns it, so it
    /// stays false after construction.
    /// </summary>
    private bool reserved;

    public readonly LookupKey LookupKey186;

    public readonly LookupKey LookupKey187;

    public readonly LookupKey LookupKey188;

    public readonly LookupKey LookupKey189;

    public readonly LookupKey LookupKey190;

    public readonly LookupKey LookupKey191;

    public readonly LookupKey LookupKey192;

    public readonly LookupKey LookupKey193;

    public readonly LookupKey LookupKey194;

    public readonly LookupKey LookupKey195;

    public readonly LookupKey LookupKey196;

    public readonly LookupKey LookupKey197;

    public readonly LookupKey LookupKey198;

    public readonly LookupKey LookupKey199;

    public readonly LookupKey LookupKey200;

    public readonly LookupKey LookupKey201;

    public readonly LookupKey LookupKey202;

    public readonly LookupKey LookupKey203;

    public readonly LookupKey LookupKey204;

    public readonly LookupKey LookupKey205;

    public readonly LookupKey LookupKey206;

    public readonly LookupKey LookupKey207;

    public readonly LookupKey LookupKey208;

    public readonly LookupKey LookupKey209;

    public readonly LookupKey LookupKey210;

    public readonly LookupKey LookupKey211;

    public readonly LookupKey LookupKey212;

    public readonly LookupKey LookupKey213;

    public readonly LookupKey LookupKey214;

    public readonly LookupKey LookupKey215;

    /// <summary>
    /// Each key is built only from two integer literals and does not depend on any other field, so
    /// the order of the assignments below has no effect on the result. A readonly field can only be
    /// set here or in an initializer, so a new key must be assigned in this constructor, or it
    /// stays null.
    /// </summary>
    public TypeKeyTable()
    {
        // The second argument is a small number that takes only a few distinct values across the
        // table, and most entries use 11. Copy the pair of literals exactly when you move or
        // duplicate an entry.
        this.LookupKey34 = new LookupKey(-1572544995, 11);
        this.LookupKey13 = new LookupKey(-1293153834, 11);
        this.LookupKey118 = new LookupKey(1995325782, 11);
        this.LookupKey151 = new LookupKey(-1691845626, 11);
        this.LookupKey117 = new LookupKey(1212871289, 11);
        this.LookupKey31 = new LookupKey(-594967754, 12);
        this.LookupKey22 = new LookupKey(-1013115011, 11);
        this.LookupKey40 = new LookupKey(-1069017928, 11);
        this.LookupKey169 = new LookupKey(-507746533, 2);
        this.LookupKey90 = new LookupKey(-326141589, 11);
        this.LookupKey25 = new LookupKey(-1626586679, 10);
        this.LookupKey195 = new LookupKey(204061631, 11);
        this.LookupKey150 = new LookupKey(271188765, 11);
        this.LookupKey39 = new LookupKey(940542381, 11);
        this.LookupKey77 = new LookupKey(-1480431341, 11);
        this.LookupKey155 = new LookupKey(112184455, 11);
        this.LookupKey17 = new LookupKey(-2147126537, 8);
        this.LookupKey187 = new LookupKey(432511440, 11);
        this.LookupKey215 = new LookupKey(-882324652, 11);
        this.LookupKey23 = new LookupKey(-1492847544, 11);
        this.LookupKey30 = new LookupKey(1054916618, 2);
        this.LookupKey102 = new LookupKey(692707537, 11);
        this.LookupKey18 = new LookupKey(-401061460, 1);
        this.LookupKey45 = new LookupKey(1555437581, 11);
        this.LookupKey184 = new LookupKey(-503430544, 2);
        this.LookupKey147 = new LookupKey(-1451057176, 2);
        this.LookupKey121 = new LookupKey(-1249860978, 11);
        this.LookupKey87 = new LookupKey(-605454234, 3);
        this.LookupKey66 = new LookupKey(-1340543023, 11);
        this.LookupKey167 = new LookupKey(2066867181, 12);
        this.LookupKey200 = new LookupKey(-1472491040, 11);
        this.LookupKey35 = new LookupKey(545947182, 11);
        this.LookupKey115 = new LookupKey(-499218135, 11);
        this.LookupKey194 = new LookupKey(1913300272, 11);
        this.LookupKey206 = new LookupKey(-1215624371, 2);
        this.LookupKey173 = new LookupKey(-354644373, 11);
        this.LookupKey107 = new LookupKey(-1507426720, 11);
        this.LookupKey95 = new LookupKey(-1019529277, 11);
        this.LookupKey178 = new LookupKey(747870586, 11);
        this.LookupKey76 = new LookupKey(-301594832, 2);
        this.LookupKey46 = new LookupKey(-744028392, 11);
        this.LookupKey171 = new LookupKey(-1115364229, 0);
        this.LookupKey201 = new LookupKey(-217500921, 11);
        this.LookupKey33 = new LookupKey(672138713, 11);
        this.LookupKey42 = new LookupKey(-394942870, 11);
        this.LookupKey188 = new LookupKey(1853711974, 2);
        this.LookupKey83 = new LookupKey(-1809925814, 11);
        this.LookupKey204 = new LookupKey(2122983210, 11);
        this.LookupKey37 = new LookupKey(516131219, 11);
        this.LookupKey96 = new LookupKey(-1830690172, 1);
        this.LookupKey105 = new LookupKey(-542395759, 11);
        this.LookupKey156 = new LookupKey(-982464269, 2);
        this.LookupKey190 = new LookupKey(119671049, 11);
        this.LookupKey191 = new LookupKey(1002840589, 11);
        this.LookupKey03 = new LookupKey(-124322272, 1);
        this.LookupKey11 = new LookupKey(670549562, 0);
        this.LookupKey213 = new LookupKey(-960302902, 2);
        this.LookupKey64 = new LookupKey(963532522, 2);
        this.LookupKey125 = new LookupKey(312238870, 11);
        this.LookupKey163 = new LookupKey(-1616218371, 11);
        this.LookupKey192 = new LookupKey(-46226862, 11);
        this.LookupKey28 = new LookupKey(565108295, 11);
        this.LookupKey78 = new LookupKey(-1124278315, 11);
        this.LookupKey20 = new LookupKey(-2117953812, 11);
        this.LookupKey103 = new LookupKey(-1432787702, 1);
        this.LookupKey112 = new LookupKey(1231470936, 11);
        this.LookupKey140 = new LookupKey(-596749890, 3);
        this.LookupKey132 = new LookupKey(-162146965, 11);
        this.LookupKey124 = new LookupKey(775672442, 11);
        this.LookupKey02 = new LookupKey(-945211847, 11);
        this.LookupKey170 = new LookupKey(137253767, 11);
        this.LookupKey81 = new LookupKey(-666243595, 3);
        this.LookupKey100 = new LookupKey(-1583211221, 11);
        this.LookupKey56 = new LookupKey(1558532849, 11);
        this.LookupKey176 = new LookupKey(535729462, 11);
        this.LookupKey196 = new LookupKey(607655501, 2);
        this.LookupKey133 = new LookupKey(-211694829, 11);
        this.LookupKey162 = new LookupKey(1273937976, 11);
        this.LookupKey89 = new LookupKey(686156353, 11);
        this.LookupKey50 = new LookupKey(852234843, 11);
        this.LookupKey175 = new LookupKey(80908832, 11);
        this.LookupKey122 = new LookupKey(1413442710, 11);
        this.LookupKey174 = new LookupKey(1495947802, 11);
        this.LookupKey73 = new LookupKey(-189828255, 11);
        this.LookupKey97 = new LookupKey(1873724740, 1);
        this.LookupKey70 = new LookupKey(-255476023, 11);
        this.LookupKey43 = new LookupKey(1863746995, 11);
        this.LookupKey98 = new LookupKey(1951723968, 2);
        this.LookupKey72 = new LookupKey(1744968062, 11);
        this.LookupKey14 = new LookupKey(1541076035, 11);
        this.LookupKey135 = new LookupKey(-75201251, 11);
        this.LookupKey71 = new LookupKey(-127728959, 2);
        this.LookupKey111 = new LookupKey(7846626, 11);
        this.LookupKey143 = new LookupKey(-1844413827, 11);
        this.LookupKey101 = new LookupKey(400197475, 11);
        this.LookupKey47 = new LookupKey(-675754506, 12);
        this.LookupKey211 = new LookupKey(-287442712, 11);
        this.LookupKey91 = new LookupKey(-723536652, 1);
        this.LookupKey69 = new LookupKey(-1192955297, 11);
        this.LookupKey24 = new LookupKey(-64079532, 11);
        this.LookupKey21 = new LookupKey(-1731909519, 2);
        this.LookupKey26 = new LookupKey(699902427, 11);
        this.LookupKey148 = new LookupKey(3775044, 11);
        this.LookupKey189 = new LookupKey(-1080040233, 11);
        this.LookupKey186 = new LookupKey(-1040796417, 11);
        this.LookupKey208 = new LookupKey(-2143109418, 2);
        this.LookupKey136 = new LookupKey(160377104, 3);
        this.LookupKey63 = new LookupKey(-279989776, 11);
        this.LookupKey49 = new LookupKey(-63422412, 2);
        this.LookupKey185 = new LookupKey(1636116461, 2);
        this.LookupKey129 = new LookupKey(-254890008, 11);
        this.LookupKey79 = new LookupKey(1320375338, 11);
        this.LookupKey07 = new LookupKey(110599226, 11);
        this.LookupKey106 = new LookupKey(-62716560, 11);
        this.LookupKey159 = new LookupKey(-1549114536, 2);
        this.LookupKey36 = new LookupKey(-597568849, 11);
        this.LookupKey160 = new LookupKey(-1629424961, 11);
        this.LookupKey142 = new LookupKey(870836149, 11);
        this.LookupKey209 = new LookupKey(1072256818, 2);
        this.LookupKey38 = new LookupKey(-832464942, 12);
        this.LookupKey210 = new LookupKey(450775161, 2);
        this.LookupKey06 = new LookupKey(-168185804, 11);
        this.LookupKey12 = new LookupKey(1761498249, 11);
        this.LookupKey180 = new LookupKey(-1951169467, 1);
        this.LookupKey58 = new LookupKey(1926580924, 11);
        this.LookupKey74 = new LookupKey(-1616589755, 11);
        this.LookupKey15 = new LookupKey(490405372, 11);
        this.LookupKey141 = new LookupKey(580443931, 11);
        this.LookupKey214 = new LookupKey(1981334451, 11);
        this.LookupKey164 = new LookupKey(-874904948, 3);
        this.LookupKey205 = new LookupKey(-1235555955, 11);
        this.LookupKey179 = new LookupKey(-814235156, 11);
        this.LookupKey114 = new LookupKey(60801447, 2);
        this.LookupKey127 = new LookupKey(1613982352, 11);
        this.LookupKey154 = new LookupKey(-1942230222, 2);
        this.LookupKey123 = new LookupKey(-254124949, 11);
        this.LookupKey153 = new LookupKey(-902507846, 11);
        this.LookupKey04 = new LookupKey(1176216550, 3);
        this.LookupKey41 = new LookupKey(-1184837505, 11);
        this.LookupKey52 = new LookupKey(1204300388, 11);
        this.LookupKey128 = new LookupKey(1006539808, 6);
        this.LookupKey168 = new LookupKey(-432221529, 11);
        this.LookupKey158 = new LookupKey(-528899752, 11);
        this.LookupKey193 = new LookupKey(-237244453, 11);
        this.LookupKey92 = new LookupKey(1953283915, 11);
        this.LookupKey146 = new LookupKey(-619238788, 11);
        this.LookupKey08 = new LookupKey(-427012592, 11);
        this.LookupKey44 = new LookupKey(87981700, 11);
        this.LookupKey05 = new LookupKey(-574054004, 11);
        this.LookupKey54 = new LookupKey(-1646605358, 11);
        this.LookupKey108 = new LookupKey(-1175312445, 2);
        this.LookupKey82 = new LookupKey(-917077264, 11);
        this.LookupKey88 = new LookupKey(-647053525, 11);
        this.LookupKey29 = new LookupKey(-1800631906, 11);
        this.LookupKey94 = new LookupKey(920513035, 11);
        this.LookupKey165 = new LookupKey(-1837895940, 11);
        this.LookupKey99 = new LookupKey(-1965572583, 1);
        this.LookupKey197 = new LookupKey(1317050591, 11);
        this.LookupKey16 = new LookupKey(-309736948, 11);
        this.LookupKey116 = new LookupKey(-1385299325, 1);
        this.LookupKey104 = new LookupKey(-1294231326, 11);
        this.LookupKey86 = new LookupKey(503520573, 11);
        this.LookupKey48 = new LookupKey(-1335522157, 12);
        this.LookupKey172 = new LookupKey(-1567248176, 11);
        this.LookupKey60 = new LookupKey(140579474, 11);
        this.LookupKey182 = new LookupKey(-980364936, 12);
        this.LookupKey207 = new LookupKey(-1915879523, 2);
        this.LookupKey55 = new LookupKey(-645010497, 2);
        this.LookupKey183 = new LookupKey(-1622990068, 2);
        this.LookupKey166 = new LookupKey(-1875028123, 11);
        this.LookupKey67 = new LookupKey(1372915175, 2);
        this.LookupKey131 = new LookupKey(-1208202651, 11);
        this.LookupKey161 = new LookupKey(-1550768343, 1);
        this.LookupKey53 = new LookupKey(890896093, 11);
        this.LookupKey27 = new LookupKey(1917969653, 11);
        this.LookupKey109 = new LookupKey(-1719417007, 2);
        this.LookupKey157 = new LookupKey(489000833, 11);
        this.LookupKey130 = new LookupKey(-1709508121, 11);
        this.LookupKey181 = new LookupKey(908211080, 11);
        this.LookupKey119 = new LookupKey(-718688979, 11);
        this.LookupKey139 = new LookupKey(-1196074770, 2);
        this.LookupKey68 = new LookupKey(-932201484, 11);
        this.LookupKey61 = new LookupKey(410810039, 11);
        this.LookupKey09 = new LookupKey(1918023199, 11);
        this.LookupKey19 = new LookupKey(1587169336, 1);
        this.LookupKey32 = new LookupKey(620134204, 11);
        this.LookupKey126 = new LookupKey(-1739144610, 2);
        this.LookupKey65 = new LookupKey(-666875651, 1);
        this.LookupKey120 = new LookupKey(1302425064, 11);
        this.LookupKey202 = new LookupKey(-747218309, 6);
        this.LookupKey145 = new LookupKey(-454286311, 11);
        this.LookupKey84 = new LookupKey(-635639352, 11);
        this.LookupKey177 = new LookupKey(621074166, 11);
        this.LookupKey198 = new LookupKey(1154583282, 11);
        this.LookupKey138 = new LookupKey(1325686297, 11);
        this.LookupKey212 = new LookupKey(-811998258, 11);
        this.LookupKey110 = new LookupKey(-802912026, 11);
        this.LookupKey59 = new LookupKey(603986217, 1);
        this.LookupKey51 = new LookupKey(1487463425, 11);
        this.LookupKey57 = new LookupKey(1919524523, 11);
        this.LookupKey93 = new LookupKey(-1523629642, 9);
        this.LookupKey80 = new LookupKey(-678698222, 1);
        this.LookupKey85 = new LookupKey(1914610832, 11);
        this.LookupKey137 = new LookupKey(-2077197519, 11);
        this.LookupKey113 = new LookupKey(1199529000, 11);
        this.LookupKey149 = new LookupKey(-1589642135, 4);
        this.LookupKey152 = new LookupKey(999350144, 11);
        this.LookupKey199 = new LookupKey(114624901, 11);
        this.LookupKey75 = new LookupKey(1573432301, 11);
        this.LookupKey62 = new LookupKey(2145129102, 11);
        this.LookupKey01 = new LookupKey(1153635129, 2);
        this.LookupKey203 = new LookupKey(-974619249, 11);
        this.LookupKey134 = new LookupKey(-1326233447, 11);
        this.LookupKey144 = new LookupKey(-448802839, 2);
        this.LookupKey10 = new LookupKey(-1060489830, 11);
    }
}

/// <summary>
/// Prepares raw strip reading for a TIFF frame. The frame's strip offsets and byte counts are split
/// into one contiguous run per plane, and each run goes to its own decoder. The frame, the bounds
/// and the derived row and scanline sizes are fixed at construction.
/// </summary>
internal sealed class TiffStripRawLoader : StripReaderBase
{
    /// <summary>
    /// The same frame object is also passed to the base class constructor, so both levels refer to
    /// one instance.
    /// </summary>
    private readonly TiffPredictorBase frame;

    private readonly Aspose.PSD.Rectangle bounds;

    private readonly TiffStripDecoder[] decoders;

    /// <summary>
    /// Comes from frame.xfp() and is passed unchanged to every per-plane decoder, so all planes
    /// share one rows-per-strip value.
    /// </summary>
    private readonly int rowsPerStrip;

    /// <summary>
    /// Byte length of one row, rounded up to whole bytes (see the constructor for a worked
    /// example).
    /// </summary>
    private readonly int scanlineSize;

    private int stripIndex;

    private int rowIndex;

    private bool flag;

    private TiffSaverBase saver;

    private ImageSourceBase4 imageSource;

    /// <summary>
    /// Validates that both tag arrays divide evenly by the plane count before any decoder is built.
    /// A failure throws TiffImageException and leaves the decoders array unassigned.
    /// </summary>
    public TiffStripRawLoader(TiffPredictorBase frame, Aspose.PSD.FileFormats.Tiff.FileManagement.TiffStreamReader reader, Aspose.PSD.RawDataSettings settings, Aspose.PSD.IPartialRawDataLoader loader, Aspose.PSD.Rectangle bounds) : 
    base(reader, settings, loader, frame)
    {
        this.frame = frame;
        this.bounds = bounds;
        // This first read of the two tag arrays is only used for the length checks and for
        // stripsPerPlane. The loop below reads the arrays again for each slice.
        uint[] offsets = frame.aghm().abaf(Aspose.PSD.FileFormats.Tiff.Enums.TiffTags.StripOffsets);
        uint[] byteCounts = frame.aghm().abaf(Aspose.PSD.FileFormats.Tiff.Enums.TiffTags.StripByteCounts);
        // Read once here and reused for every plane.
        rowsPerStrip = frame.xfp();
        int bitsPerPixel = mwq().hzu;
        // Adding 7 before the integer division rounds the bit count up to whole bytes. For
        // example, 10 * 12 bits = 120 bits gives (120 + 7) / 8 = 15 bytes, and 3 * 1 bit gives (3
        // + 7) / 8 = 1 byte, so a partial byte still counts as a full one.
        scanlineSize = (this.frame.aghl() * bitsPerPixel + 7) / 8;
        // stripsPerPlane is computed before the divisibility checks. A plane count of zero
        // therefore makes this division throw DivideByZeroException before either check runs.
        // Example: 6 offsets and 3 planes give 2 strips per plane.
        int planeCount = mwq().hzv, stripsPerPlane = offsets.Length / planeCount;
        // An uneven split such as 7 offsets over 3 planes would leave strips that belong to no
        // plane, so it is rejected. The message is formatted with the array length and
        // SamplesPerPixel.
        if (offsets.Length % planeCount != 0)
        {
            throw new Aspose.PSD.CoreExceptions.ImageFormats.TiffImageException(string.Format(StringTable.szd(1625559376), (object) offsets.Length, (object) frame.aghm().SamplesPerPixel));
        }

        // This check is the same as the one above, but for byte counts. Both slices below use the
        // stripsPerPlane value derived from the offsets, so the byte-count array must be at least
        // as long as the offsets array, or Array.Copy throws ArgumentException.
        if (byteCounts.Length % planeCount != 0)
        {
            throw new Aspose.PSD.CoreExceptions.ImageFormats.TiffImageException(string.Format(StringTable.szd(1625559324), (object) byteCounts.Length, (object) frame.aghm().SamplesPerPixel));
        }

        // One decoder per plane. Index p of this array always corresponds to plane p of the
        // slicing below.
        decoders = new TiffStripDecoder[planeCount];
        for (int plane = 0; plane < planeCount; plane++)
        {
            // New arrays are allocated on every pass, so each decoder receives its own offset and
            // byte-count arrays, and no two planes share an array instance.
            offsets = new uint[stripsPerPlane];
            byteCounts = new uint[stripsPerPlane];
            // Plane p takes the entries from index p * stripsPerPlane up to, but not including, (p
            // + 1) * stripsPerPlane. With 6 offsets over 3 planes, plane 1 gets indices 2 and 3.
            System.Array.Copy(frame.aghm().abaf(Aspose.PSD.FileFormats.Tiff.Enums.TiffTags.StripOffsets), plane * stripsPerPlane, offsets, 0, stripsPerPlane);
            System.Array.Copy(frame.aghm().abaf(Aspose.PSD.FileFormats.Tiff.Enums.TiffTags.StripByteCounts), plane * stripsPerPlane, byteCounts, 0, stripsPerPlane);
            // Each decoder gets the shared reader, the values returned by frame.aghm() and
            // frame.xfm(), its own slice and the common rowsPerStrip.
            decoders[plane] = new TiffStripDecoder(reader, frame.aghm(), frame.xfm(), offsets, byteCounts, rowsPerStrip);
        }
    }

    /// <summary>
    /// Pairs a first and a last strip index. Both are zero until assigned, because the constructor
    /// sets nothing.
    /// </summary>
    private sealed class StripRange
    {
        public int firstStripIndex;

        public int lastStripIndex;

        public StripRange()
        {
        }
    }
}

internal sealed partial class CodecInput : System.IDisposable
{
    private System.IO.Stream stream;

    private byte[] buffer;

    private byte[] secondaryBuffer;

    private ulong firstTotal;

    private ulong secondTotal;

    private uint bufferOffset;

    private long streamOffset;

    private uint bufferLength;

    private InflateContext context;

    /// <summary>
    /// Forwards disposal to the object returned by aefi() and does nothing when that is null.
    /// aefi() is called twice, once for the test and once for the call.
    /// </summary>
    public void Dispose()
    {
        if (this.aefi() != null)
        {
            this.aefi().Dispose();
        }
    }
}

/// <summary>
/// Implements IDictionary over a private Dictionary. Each lookup and change runs between a pair of
/// calls on a SynchronizedCounter, with the closing call placed in a finally block so that it runs
/// even when the dictionary throws.
/// </summary>
internal sealed class ObjectCache<TKey, TValue> : System.Collections.Generic.IDictionary<TKey, TValue>, System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<TKey, TValue>>, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<TKey, TValue>>, System.Collections.IEnumerable
{
    /// <summary>
    /// The only storage. Every public member reads from or writes to this one dictionary, and it is
    /// never replaced because it is readonly.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<TKey, TValue> items = new System.Collections.Generic.Dictionary<TKey, TValue>();

    /// <summary>
    /// Owned by this instance alone. The read-style members call fru before and frv after, and the
    /// mutating members call frw before and frx after, so any change to one member's pairing must
    /// keep its opening and closing calls matched.
    /// </summary>
    private readonly SynchronizedCounter sync = new SynchronizedCounter();

    public ObjectCache()
    {
    }

    /// <summary>
    /// Returns the inner count directly, without a SynchronizedCounter call pair.
    /// </summary>
    public int Count
    {
        get
        {
            return items.Count;
        }
    }

    public bool IsReadOnly
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Keys and Values are returned straight from the inner dictionary, which exposes them as
    /// collections backed by that dictionary rather than as separate copies.
    /// </summary>
    public System.Collections.Generic.ICollection<TKey> Keys
    {
        get
        {
            return items.Keys;
        }
    }

    public System.Collections.Generic.ICollection<TValue> Values
    {
        get
        {
            return items.Values;
        }
    }

    /// <summary>
    /// The getter follows Dictionary semantics and throws KeyNotFoundException for an absent key.
    /// Use TryGetValue when absence is expected.
    /// </summary>
    public TValue this[TKey key]
    {
        get
        {
            // The frv call in the finally block runs even if the lookup throws, so the pair stays
            // balanced on a missing key.
            sync.fru();
            try
            {
                return items[key];
            }
            finally
            {
                sync.frv();
            }
        }

        // The setter adds the key when it is absent and overwrites the value when it is present,
        // so unlike Add it never throws for a duplicate key.
        set
        {
            sync.frw();
            try
            {
                items[key] = value;
            }
            finally
            {
                sync.frx();
            }
        }
    }

    public System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<TKey, TValue>> GetEnumerator()
    {
        sync.fru();
        try
        {
            return new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<TKey, TValue>>(items).GetEnumerator();
        }
        finally
        {
            sync.frv();
        }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Unpacks the pair and adds it with the same rules as Add(key, value), so a duplicate key
    /// throws ArgumentException.
    /// </summary>
    public void Add(System.Collections.Generic.KeyValuePair<TKey, TValue> item)
    {
        sync.frw();
        try
        {
            items.Add(item.Key, item.Value);
        }
        finally
        {
            sync.frx();
        }
    }

    public void Clear()
    {
        sync.frw();
        try
        {
            items.Clear();
        }
        finally
        {
            sync.frx();
        }
    }

    /// <summary>
    /// Matches only when the key exists and the stored value equals item.Value by object.Equals. A
    /// pair with a known key but a different value returns false.
    /// </summary>
    public bool Contains(System.Collections.Generic.KeyValuePair<TKey, TValue> item)
    {
        sync.frw();
        try
        {
            return items.ContainsKey(item.Key) && object.Equals(items[item.Key], item.Value);
        }
        finally
        {
            sync.frx();
        }
    }

    /// <summary>
    /// Copies the pairs in the inner dictionary's enumeration order, starting at index, while the
    /// fru/frv pair is held.
    /// </summary>
    public void CopyTo(System.Collections.Generic.KeyValuePair<TKey, TValue>[] array, int index)
    {
        sync.fru();
        try
        {
            // Rejects an array whose remaining room is too small before anything is written. For
            // example, length 5, index 3 and 3 items give 5 - 3 = 2 < 3, so it throws and nothing
            // is copied.
            if (array.Length - index < items.Count)
            {
                throw new System.ArgumentOutOfRangeException(StringTable.szd(1625684658));
            }

            // index is advanced in place, so after the loop it points one slot past the last pair
            // written.
            foreach (System.Collections.Generic.KeyValuePair<TKey, TValue> pair in items)
            {
                array[index++] = pair;
            }
        }
        finally
        {
            sync.frv();
        }
    }

    /// <summary>
    /// Removes the entry only when both the key and the value match. A pair whose value differs
    /// from the stored one leaves the entry in place and returns false.
    /// </summary>
    public bool Remove(System.Collections.Generic.KeyValuePair<TKey, TValue> item)
    {
        sync.frw();
        try
        {
            // The value test and the removal happen between the same frw/frx calls, so the entry
            // being removed is the one that was just compared.
            if (!items.ContainsKey(item.Key) || !object.Equals(items[item.Key], item.Value))
            {
                return false;
            }

            return items.Remove(item.Key);
        }
        finally
        {
            sync.frx();
        }
    }

    public bool ContainsKey(TKey key)
    {
        sync.fru();
        try
        {
            return items.ContainsKey(key);
        }
        finally
        {
            sync.frv();
        }
    }

    /// <summary>
    /// Follows Dictionary.Add, which throws ArgumentException for a duplicate key. TryAdd depends
    /// on that exception.
    /// </summary>
    public void Add(TKey key, TValue value)
    {
        sync.frw();
        try
        {
            items.Add(key, value);
        }
        finally
        {
            sync.frx();
        }
    }

    /// <summary>
    /// Returns false, not throwing, when the key is absent.
    /// </summary>
    public bool Remove(TKey key)
    {
        sync.frw();
        try
        {
            return items.Remove(key);
        }
        finally
        {
            sync.frx();
        }
    }

    /// <summary>
    /// On a miss this returns false and value gets the default of TValue.
    /// </summary>
    public bool TryGetValue(TKey key, out TValue value)
    {
        sync.fru();
        try
        {
            return items.TryGetValue(key, out value);
        }
        finally
        {
            sync.frv();
        }
    }

    /// <summary>
    /// Turns the exceptions from Add into a false result. A duplicate key returns false and leaves
    /// the existing value unchanged. A null key makes Dictionary throw ArgumentNullException, which
    /// derives from ArgumentException, so it also returns false instead of throwing.
    /// </summary>
    public bool TryAdd(TKey key, TValue value)
    {
        try
        {
            Add(key, value);
            return true;
        }
        catch (System.ArgumentException)
        {
            // Add has already run its frx call in its own finally block before the exception
            // reaches here, so no SynchronizedCounter call is left unmatched.
            return false;
        }
    }
}

/// <summary>
/// Adds no state or behaviour of its own. The image and the ARGB32 loader are passed to the base
/// class unchanged.
/// </summary>
internal sealed class Argb32RasterLoader : RasterImagePixelSource
{
    public Argb32RasterLoader(Aspose.PSD.RasterImage image, Aspose.PSD.IRasterImageArgb32PixelLoader loader) : 
    base(image, loader)
    {
    }
}

/// <summary>
/// A plain record whose constructor sets nothing, so every number and offset starts at zero and the
/// arrays and lists start as null until they are assigned.
/// </summary>
internal sealed class TiffDirectoryInfo
{
    private int firstNumber;

    private int secondNumber;

    private int thirdNumber;

    private int fourthNumber;

    private uint firstOffset;

    private uint secondOffset;

    /// <summary>
    /// Null after construction. Check for null before indexing or enumerating it.
    /// </summary>
    private TiffTagEntry[] entries;

    private uint nextOffset;

    private System.Collections.Generic.IList<int> integerValues;

    private System.Collections.Generic.IList<float> floatValues;

    private uint thirdOffset;

    private int fifthNumber;

    public TiffDirectoryInfo()
    {
    }
}

/// <summary>
/// Tells the caller whether a JPEG export can be made for an image and options pair, and creates
/// the exporter object.
/// </summary>
internal sealed class JpegExporterDescriptor : Aspose.PSD.IImageExporterDescriptor, Aspose.PSD.IImageDescriptor
{
    public JpegExporterDescriptor()
    {
    }

    public Aspose.PSD.FileFormat SupportedFormat
    {
        get
        {
            // A constant, so every instance reports the same format.
            return Aspose.PSD.FileFormat.Jpeg;
        }
    }

    /// <summary>
    /// Both conditions must hold: the options must be JpegOptions, and the image must be either a
    /// RasterImage or a non-raster image whose FileFormat is Svg or Ai.
    /// </summary>
    public bool CanExport(Aspose.PSD.Image image, Aspose.PSD.ImageOptionsBase options)
    {
        // Null options fail the type test, so the result is false. A null image is neither a
        // RasterImage nor passes the null guard, so it also gives false. For example, a raster
        // image with JpegOptions gives true, and an Svg image with PngOptions gives false.
        return options is Aspose.PSD.ImageOptions.JpegOptions && (image is Aspose.PSD.RasterImage || (image != null && (image.FileFormat == Aspose.PSD.FileFormat.Svg || image.FileFormat == Aspose.PSD.FileFormat.Ai)));
    }

    /// <summary>
    /// Returns a new object on every call, so callers never share exporter state through this
    /// descriptor.
    /// </summary>
    public Aspose.PSD.IImageExporter CreateInstance()
    {
        return new ReservedLayerRecord();
    }
}

internal sealed partial class NameKeyCollection : System.Collections.ICollection, System.Collections.IEnumerable
{
    /// <summary>
    /// The list owns the keys, and Count reports its length directly.
    /// </summary>
    private System.Collections.Generic.List<NameKeyCollection.CaseInsensitiveKey> keys = new System.Collections.Generic.List<NameKeyCollection.CaseInsensitiveKey>();

    public NameKeyCollection()
    {
    }

    public int Count
    {
        get
        {
            return keys.Count;
        }
    }

    private sealed partial class CaseInsensitiveKey
    {
        private ResourceKey2 resourceKey;

        private readonly string name;

        /// <summary>
        /// -1 marks a hash that has not been computed yet. If a computed hash is itself -1, it is
        /// recomputed on every call, but the result does not change.
        /// </summary>
        private int hashCode = -1;

        /// <summary>
        /// nux(key) runs before name is assigned.
        /// </summary>
        public CaseInsensitiveKey(string name, ResourceKey2 key)
        {
            this.nux(key);
            this.name = name;
        }

        /// <summary>
        /// A null argument or an argument of another type is never equal. The same reference is
        /// always equal. Otherwise equality is decided by comparing hash codes only.
        /// </summary>
        public override bool Equals(object obj)
        {
            NameKeyCollection.CaseInsensitiveKey other = obj as NameKeyCollection.CaseInsensitiveKey;
            if (other == null)
            {
                return false;
            }

            // This short-cut avoids computing either hash when an instance is compared with
            // itself.
            if (System.Object.ReferenceEquals(this, other))
            {
                return true;
            }

            // Because both sides hash the upper-cased text, "ab" and "AB" give the same hash and
            // compare equal.
            return GetHashCode() == other.GetHashCode();
        }

        /// <summary>
        /// Computes the hash lazily on first use and caches it in hashCode, so later calls skip
        /// both nux() and the upper-casing.
        /// </summary>
        public override int GetHashCode()
        {
            if (hashCode == -1)
            {
                // ToUpper uses the current culture, so the cached value reflects the culture in
                // effect on the first call. String hash codes in .NET differ between processes, so
                // the cached value must not be stored or sent outside the process.
                hashCode = this.nux().ToUpper().GetHashCode();
            }

            return hashCode;
        }
    }
}

internal sealed class PlaceholderOne3
{
    public PlaceholderOne3()
    {
    }
}

internal sealed class StringCacheHelper
{
    public StringCacheHelper()
    {
    }

    /// <summary>
    /// These three fields are static, so every instance shares them. The instance constructor sets
    /// nothing.
    /// </summary>
    private static readonly object syncRoot = new object();

    /// <summary>
    /// Keys are typed as object, so lookups use each key's own Equals and GetHashCode.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<object, string> cache = new System.Collections.Generic.Dictionary<object, string>();

    /// <summary>
    /// Created once when the type is initialized and shared by all instances.
    /// </summary>
    private static System.Random random = new System.Random();
}

internal sealed class PlaceholderTwo3
{
    public PlaceholderTwo3()
    {
    }
}

internal sealed partial class BevelEmbossRecord : LayerEffectBase2
{
    /// <summary>
    /// Every field keeps its default until assigned, except size, which the constructor sets.
    /// </summary>
    private byte[] firstData;

    private byte[] secondData;

    private float size;

    private bool firstFlag;

    private Aspose.PSD.FileFormats.Core.Blending.BlendMode highlightBlendMode;

    private Aspose.PSD.Color highlightColor;

    private Aspose.PSD.FileFormats.Core.Blending.BlendMode shadowBlendMode;

    private Aspose.PSD.Color shadowColor;

    /// <summary>
    /// Opacities are stored as bytes, so each is limited to the range 0 to 255.
    /// </summary>
    private byte highlightOpacity;

    private byte shadowOpacity;

    private bool secondFlag;

    private bool thirdFlag;

    private bool fourthFlag;

    private double firstValue;

    private double secondValue;

    private double thirdValue;

    private double fourthValue;

    private bool fifthFlag;

    private double fifthValue;

    private LayerContour contour;

    private BevelStyle style;

    private LayerTechnique technique;

    private bool sixthFlag;

    private bool seventhFlag;

    private double sixthValue;

    private bool eighthFlag;

    private bool ninthFlag;

    private bool tenthFlag;

    private double seventhValue;

    private double eighthValue;

    /// <summary>
    /// Passes the descriptor and the BevelEmboss effect type to the base class, then sets size and
    /// calls nwg.
    /// </summary>
    public BevelEmbossRecord(Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure descriptor) : 
    base(descriptor, Aspose.PSD.FileFormats.Psd.Layers.LayerEffects.LayerEffectsTypes.BevelEmboss)
    {
        // size is set before nwg runs, so 3 is the value in place during that call, and it stays
        // unless something assigns a different value.
        size = 3f;
        // Passes this instance and faf, cast to OSTypeStructure, to nwg. The base class
        // constructor has already finished when this line runs.
        nwg((Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure) faf, this);
    }
}

internal sealed class SimpleEffect : PixelConverterBase
{
    public SimpleEffect()
    {
    }
}

/// <summary>
/// Adds no fields of its own. The constructor only applies one value after the base class setup.
/// </summary>
internal sealed class ScaleEffect : ScalingRendererBase
{
    public ScaleEffect()
    : base()
    {
        // The base constructor runs first, so ivf(3d) is applied after the base initialization and
        // is not overwritten by it.
        this.ivf(3d);
    }
}

internal sealed class PlaceholderThree2
{
    public PlaceholderThree2()
    {
    }
}
