/// <summary>
/// Holds 215 public readonly CodeEntry fields, which the constructor fills with new CodeEntry
/// objects built from an int and a small int, plus a lock flag that callers can read and set. The
/// constructor assigns fields in an order unrelated to their numbering, so a field's number says
/// nothing about its place in the constructor or about its arguments. Once construction ends the
/// entry references cannot change, and the lock flag is the only state in the class that can.
/// </summary>
internal sealed class TagTable
{
    /// <summary>
    /// readonly fixes only the field's reference after construction; whether the CodeEntry it
    /// points to can change depends on CodeEntry itself.
    /// </summary>
    public readonly CodeEntry Entry1;

    public readonly CodeEntry Entry2;

    public readonly CodeEntry Entry3;

    public readonly CodeEntry Entry4;

    public readonly CodeEntry Entry5;

    public readonly CodeEntry Entry6;

    public readonly CodeEntry Entry7;

    public readonly CodeEntry Entry8;

    public readonly CodeEntry Entry9;

    public readonly CodeEntry Entry10;

    public readonly CodeEntry Entry11;

    public readonly CodeEntry Entry12;

    public readonly CodeEntry Entry13;

    public readonly CodeEntry Entry14;

    public readonly CodeEntry Entry15;

    public readonly CodeEntry Entry16;

    public readonly CodeEntry Entry17;

    public readonly CodeEntry Entry18;

    public readonly CodeEntry Entry19;

    public readonly CodeEntry Entry20;

    public readonly CodeEntry Entry21;

    public readonly CodeEntry Entry22;

    public readonly CodeEntry Entry23;

    public readonly CodeEntry Entry24;

    public readonly CodeEntry Entry25;

    public readonly CodeEntry Entry26;

    public readonly CodeEntry Entry27;

    public readonly CodeEntry Entry28;

    public readonly CodeEntry Entry29;

    public readonly CodeEntry Entry30;

    public readonly CodeEntry Entry31;

    public readonly CodeEntry Entry32;

    public readonly CodeEntry Entry33;

    public readonly CodeEntry Entry34;

    public readonly CodeEntry Entry35;

    public readonly CodeEntry Entry36;

    public readonly CodeEntry Entry37;

    public readonly CodeEntry Entry38;

    public readonly CodeEntry Entry39;

    public readonly CodeEntry Entry40;

    public readonly CodeEntry Entry41;

    public readonly CodeEntry Entry42;

    public readonly CodeEntry Entry43;

    public readonly CodeEntry Entry44;

    public readonly CodeEntry Entry45;

    public readonly CodeEntry Entry46;

    public readonly CodeEntry Entry47;

    public readonly CodeEntry Entry48;

    public readonly CodeEntry Entry49;

    public readonly CodeEntry Entry50;

    public readonly CodeEntry Entry51;

    public readonly CodeEntry Entry52;

    public readonly CodeEntry Entry53;

    public readonly CodeEntry Entry54;

    public readonly CodeEntry Entry55;

    public readonly CodeEntry Entry56;

    public readonly CodeEntry Entry57;

    public readonly CodeEntry Entry58;

    public readonly CodeEntry Entry59;

    public readonly CodeEntry Entry60;

    public readonly CodeEntry Entry61;

    public readonly CodeEntry Entry62;

    public readonly CodeEntry Entry63;

    public readonly CodeEntry Entry64;

    public readonly CodeEntry Entry65;

    public readonly CodeEntry Entry66;

    public readonly CodeEntry Entry67;

    public readonly CodeEntry Entry68;

    public readonly CodeEntry Entry69;

    public readonly CodeEntry Entry70;

    public readonly CodeEntry Entry71;

    public readonly CodeEntry Entry72;

    public readonly CodeEntry Entry73;

    public readonly CodeEntry Entry74;

    public readonly CodeEntry Entry75;

    public readonly CodeEntry Entry76;

    public readonly CodeEntry Entry77;

    public readonly CodeEntry Entry78;

    public readonly CodeEntry Entry79;

    public readonly CodeEntry Entry80;

    public readonly CodeEntry Entry81;

    public readonly CodeEntry Entry82;

    public readonly CodeEntry Entry83;

    public readonly CodeEntry Entry84;

    public readonly CodeEntry Entry85;

    public readonly CodeEntry Entry86;

    public readonly CodeEntry Entry87;

    public readonly CodeEntry Entry88;

    public readonly CodeEntry Entry89;

    public readonly CodeEntry Entry90;

    public readonly CodeEntry Entry91;

    public readonly CodeEntry Entry92;

    public readonly CodeEntry Entry93;

    public readonly CodeEntry Entry94;

    public readonly CodeEntry Entry95;

    public readonly CodeEntry Entry96;

    public readonly CodeEntry Entry97;

    public readonly CodeEntry Entry98;

    public readonly CodeEntry Entry99;

    public readonly CodeEntry Entry100;

    public readonly CodeEntry Entry101;

    public readonly CodeEntry Entry102;

    public readonly CodeEntry Entry103;

    public readonly CodeEntry Entry104;

    public readonly CodeEntry Entry105;

    public readonly CodeEntry Entry106;

    public readonly CodeEntry Entry107;

    public readonly CodeEntry Entry108;

    public readonly CodeEntry Entry109;

    public readonly CodeEntry Entry110;

    public readonly CodeEntry Entry111;

    public readonly CodeEntry Entry112;

    public readonly CodeEntry Entry113;

    public readonly CodeEntry Entry114;

    public readonly CodeEntry Entry115;

    public readonly CodeEntry Entry116;

    public readonly CodeEntry Entry117;

    public readonly CodeEntry Entry118;

    public readonly CodeEntry Entry119;

    public readonly CodeEntry Entry120;

    public readonly CodeEntry Entry121;

    public readonly CodeEntry Entry122;

    public readonly CodeEntry Entry123;

    public readonly CodeEntry Entry124;

    public readonly CodeEntry Entry125;

    public readonly CodeEntry Entry126;

    public readonly CodeEntry Entry127;

    public readonly CodeEntry Entry128;

    public readonly CodeEntry Entry129;

    public readonly CodeEntry Entry130;

    public readonly CodeEntry Entry131;

    public readonly CodeEntry Entry132;

    public readonly CodeEntry Entry133;

    public readonly CodeEntry Entry134;

    public readonly CodeEntry Entry135;

    public readonly CodeEntry Entry136;

    public readonly CodeEntry Entry137;

    public readonly CodeEntry Entry138;

    public readonly CodeEntry Entry139;

    public readonly CodeEntry Entry140;

    public readonly CodeEntry Entry141;

    public readonly CodeEntry Entry142;

    public readonly CodeEntry Entry143;

    public readonly CodeEntry Entry144;

    public readonly CodeEntry Entry145;

    public readonly CodeEntry Entry146;

    public readonly CodeEntry Entry147;

    public readonly CodeEntry Entry148;

    public readonly CodeEntry Entry149;

    public readonly CodeEntry Entry150;

    public readonly CodeEntry Entry151;

    public readonly CodeEntry Entry152;

    public readonly CodeEntry Entry153;

    public readonly CodeEntry Entry154;

    public readonly CodeEntry Entry155;

    public readonly CodeEntry Entry156;

    public readonly CodeEntry Entry157;

    public readonly CodeEntry Entry158;

    public readonly CodeEntry Entry159;

    public readonly CodeEntry Entry160;

    public readonly CodeEntry Entry161;

    public readonly CodeEntry Entry162;

    public readonly CodeEntry Entry163;

    public readonly CodeEntry Entry164;

    public readonly CodeEntry Entry165;

    public readonly CodeEntry Entry166;

    public readonly CodeEntry Entry167;

    public readonly CodeEntry Entry168;

    public readonly CodeEntry Entry169;

    public readonly CodeEntry Entry170;

    public readonly CodeEntry Entry171;

    public readonly CodeEntry Entry172;

    public readonly CodeEntry Entry173;

    public readonly CodeEntry Entry174;

    public readonly CodeEntry Entry175;

    public readonly CodeEntry Entry176;

    public readonly CodeEntry Entry177;

    public readonly CodeEntry Entry178;

    public readonly CodeEntry Entry179;

    public readonly CodeEntry Entry180;

    public readonly CodeEntry Entry181;

    public readonly CodeEntry Entry182;

    public readonly CodeEntry Entry183;

    public readonly CodeEntry Entry184;

    public readonly CodeEntry Entry185;

    public readonly CodeEntry Entry186;

    public readonly CodeEntry Entry187;

    public readonly CodeEntry Entry188;

    public readonly CodeEntry Entry189;

    public readonly CodeEntry Entry190;

    public readonly CodeEntry Entry191;

    public readonly CodeEntry Entry192;

    public readonly CodeEntry Entry193;

    public readonly CodeEntry Entry194;

    public readonly CodeEntry Entry195;

    public readonly CodeEntry Entry196;

    public readonly CodeEntry Entry197;

    public readonly CodeEntry Entry198;

    public readonly CodeEntry Entry199;

    public readonly CodeEntry Entry200;

    public readonly CodeEntry Entry201;

    public readonly CodeEntry Entry202;

    public readonly CodeEntry Entry203;

    public readonly CodeEntry Entry204;

    public readonly CodeEntry Entry205;

    public readonly CodeEntry Entry206;

    public readonly CodeEntry Entry207;

    public readonly CodeEntry Entry208;

    public readonly CodeEntry Entry209;

    public readonly CodeEntry Entry210;

    public readonly CodeEntry Entry211;

    public readonly CodeEntry Entry212;

    /// <summary>
    /// Nothing in the class reads this flag except IsLocked, so setting it does not by itself block
    /// reading or using the entries.
    /// </summary>
    private bool locked;

    /// <summary>
    /// Entry213 to Entry215 are declared after the lock flag; since no field has an initializer,
    /// declaration order has no effect on how the table is built.
    /// </summary>
    public readonly CodeEntry Entry213;

    public readonly CodeEntry Entry214;

    public readonly CodeEntry Entry215;

    /// <summary>
    /// Each call creates a new set of CodeEntry objects with new, so two TagTable instances never
    /// share entries.
    /// </summary>
    public TagTable()
    {
        // The assignments run in a fixed order unrelated to the field numbers: Entry52 is set
        // first, and Entry1 is set near the end with (-2025610910, 1). Writing this. or leaving it
        // off makes no difference.
        this.Entry52 = new CodeEntry( 1566088155, 11);
        // The second argument is 11 in most calls; the others use 0, 1, 2, 3, 4, 6, 8, 9, 10 or
        // 12.
        this.Entry35 = new CodeEntry( 504566082, 11);
        this.Entry120 = new CodeEntry( 1620161003, 11);
        this.Entry202 = new CodeEntry( 534243445, 11);
        this.Entry186 = new CodeEntry( 382201940, 1);
        this.Entry29 = new CodeEntry( -2019795016, 2);
        this.Entry64 = new CodeEntry( 1456275494, 2);
        this.Entry169 = new CodeEntry( 1046081808, 11);
        this.Entry82 = new CodeEntry( -1182997393, 2);
        Entry104 = new CodeEntry( -1642792076, 11);
        this.Entry162 = new CodeEntry( -1300123564, 11);
        this.Entry66 = new CodeEntry( 1640659264, 11);
        this.Entry33 = new CodeEntry( -1351645569, 11);
        Entry124 = new CodeEntry( 166180959, 11);
        this.Entry173 = new CodeEntry( 2088121753, 11);
        this.Entry215 = new CodeEntry( -1199125850, 11);
        Entry193 = new CodeEntry( -1473854097, 11);
        this.Entry44 = new CodeEntry( 1991154556, 12);
        this.Entry203 = new CodeEntry( -804199096, 11);
        this.Entry88 = new CodeEntry( 721415450, 2);
        Entry18 = new CodeEntry( 570964688, 11);
        this.Entry6 = new CodeEntry( 183493392, 2);
        this.Entry129 = new CodeEntry( -721393550, 11);
        Entry182 = new CodeEntry( 1887667819, 11);
        this.Entry63 = new CodeEntry( 362046719, 11);
        this.Entry37 = new CodeEntry( 371888091, 12);
        Entry163 = new CodeEntry( -1263960823, 1);
        Entry211 = new CodeEntry( -172965329, 11);
        this.Entry126 = new CodeEntry( -1726486809, 2);
        this.Entry117 = new CodeEntry( -131420336, 11);
        this.Entry62 = new CodeEntry( -688575620, 11);
        this.Entry24 = new CodeEntry( 1028804716, 1);
        this.Entry7 = new CodeEntry( 1540577553, 2);
        this.Entry12 = new CodeEntry( 212598697, 9);
        this.Entry80 = new CodeEntry( -1535308986, 2);
        Entry205 = new CodeEntry( 808430404, 11);
        this.Entry9 = new CodeEntry( 1720147200, 11);
        this.Entry157 = new CodeEntry( 2052992012, 11);
        this.Entry23 = new CodeEntry( -1234108530, 11);
        this.Entry178 = new CodeEntry( 1383326189, 11);
        this.Entry99 = new CodeEntry( -859539051, 2);
        this.Entry131 = new CodeEntry( 1473351145, 2);
        this.Entry127 = new CodeEntry( -1755532770, 11);
        this.Entry160 = new CodeEntry( -1868216812, 2);
        this.Entry183 = new CodeEntry( 325857975, 11);
        this.Entry208 = new CodeEntry( 1524161815, 1);
        this.Entry167 = new CodeEntry( 913317479, 11);
        this.Entry106 = new CodeEntry( 276623025, 11);
        this.Entry212 = new CodeEntry( 151202895, 11);
        Entry180 = new CodeEntry( 978961139, 1);
        this.Entry71 = new CodeEntry( 2142773087, 11);
        Entry181 = new CodeEntry( -1779717142, 11);
        Entry149 = new CodeEntry( 794359133, 1);
        this.Entry31 = new CodeEntry( -633583724, 11);
        this.Entry107 = new CodeEntry( -823283250, 11);
        this.Entry53 = new CodeEntry( -1196216891, 11);
        this.Entry98 = new CodeEntry( -181691819, 11);
        this.Entry36 = new CodeEntry( 1914232466, 11);
        this.Entry138 = new CodeEntry( -247708641, 11);
        this.Entry174 = new CodeEntry( 1063033750, 11);
        Entry194 = new CodeEntry( -880638140, 11);
        this.Entry147 = new CodeEntry( 1909945690, 11);
        this.Entry179 = new CodeEntry( 364372517, 11);
        this.Entry5 = new CodeEntry( 1527602976, 6);
        this.Entry119 = new CodeEntry( -1905502064, 0);
        this.Entry185 = new CodeEntry( -1562595718, 11);
        this.Entry89 = new CodeEntry( 683225952, 12);
        this.Entry45 = new CodeEntry( 1119748230, 8);
        Entry112 = new CodeEntry( 1902534492, 11);
        Entry56 = new CodeEntry( -1672800279, 0);
        this.Entry76 = new CodeEntry( -1011753349, 11);
        this.Entry159 = new CodeEntry( -674911033, 11);
        Entry150 = new CodeEntry( 196607679, 2);
        Entry42 = new CodeEntry( 2001190423, 11);
        Entry48 = new CodeEntry( 837091017, 11);
        this.Entry58 = new CodeEntry( 1794518355, 11);
        this.Entry43 = new CodeEntry( -1563585510, 11);
        Entry86 = new CodeEntry( -1102300400, 11);
        this.Entry28 = new CodeEntry( 395012520, 11);
        this.Entry214 = new CodeEntry( -595571974, 11);
        this.Entry14 = new CodeEntry( 1973238147, 11);
        Entry32 = new CodeEntry( 1132808566, 11);
        this.Entry85 = new CodeEntry( -509108122, 11);
        this.Entry164 = new CodeEntry( -1544173439, 2);
        this.Entry156 = new CodeEntry( 1146055150, 2);
        Entry101 = new CodeEntry( 2001750470, 11);
        this.Entry134 = new CodeEntry( 1949322964, 2);
        this.Entry207 = new CodeEntry( -772197611, 12);
        this.Entry165 = new CodeEntry( -1597672491, 11);
        Entry15 = new CodeEntry( 1688943759, 11);
        this.Entry198 = new CodeEntry( 1719937352, 11);
        Entry200 = new CodeEntry( 1356456934, 11);
        this.Entry161 = new CodeEntry( 1319035177, 11);
        this.Entry148 = new CodeEntry( 1011632227, 11);
        this.Entry20 = new CodeEntry( -210361335, 11);
        this.Entry125 = new CodeEntry( -2040351033, 2);
        this.Entry187 = new CodeEntry( 743799642, 3);
        this.Entry172 = new CodeEntry( 1070222556, 11);
        this.Entry188 = new CodeEntry( -939639699, 11);
        this.Entry151 = new CodeEntry( -1569215276, 2);
        this.Entry196 = new CodeEntry( 219955538, 11);
        Entry118 = new CodeEntry( 197813171, 3);
        this.Entry103 = new CodeEntry( -949448443, 11);
        Entry13 = new CodeEntry( 1606080603, 11);
        this.Entry189 = new CodeEntry( -1101106294, 11);
        this.Entry121 = new CodeEntry( -1340443775, 2);
        this.Entry145 = new CodeEntry( 183361964, 2);
        this.Entry54 = new CodeEntry( -39897389, 11);
        this.Entry195 = new CodeEntry( 1487026026, 1);
        Entry49 = new CodeEntry( -868660954, 3);
        Entry59 = new CodeEntry( -344798389, 2);
        this.Entry146 = new CodeEntry( 2044069840, 11);
        Entry153 = new CodeEntry( -1272840183, 11);
        this.Entry11 = new CodeEntry( 927767230, 11);
        Entry210 = new CodeEntry( -707366280, 12);
        this.Entry17 = new CodeEntry( 1885694011, 11);
        this.Entry47 = new CodeEntry( 1523697319, 11);
        Entry90 = new CodeEntry( -189775985, 2);
        this.Entry143 = new CodeEntry( 638523369, 11);
        this.Entry158 = new CodeEntry( 119902977, 11);
        this.Entry46 = new CodeEntry( 1713256449, 11);
        this.Entry197 = new CodeEntry( -2014205723, 11);
        this.Entry144 = new CodeEntry( 324022495, 11);
        this.Entry109 = new CodeEntry( -1352993453, 1);
        this.Entry108 = new CodeEntry( 315383275, 11);
        this.Entry67 = new CodeEntry( 2041560908, 11);
        Entry92 = new CodeEntry( 141944083, 11);
        this.Entry57 = new CodeEntry( -791986943, 11);
        this.Entry141 = new CodeEntry( -1161567416, 11);
        this.Entry111 = new CodeEntry( -1794637329, 11);
        Entry113 = new CodeEntry( 2097051333, 11);
        this.Entry72 = new CodeEntry( 881809425, 3);
        Entry77 = new CodeEntry( 1297386460, 11);
        this.Entry74 = new CodeEntry( 2049853351, 11);
        this.Entry140 = new CodeEntry( 708190076, 11);
        this.Entry68 = new CodeEntry( -1869278417, 11);
        Entry122 = new CodeEntry( -1580189004, 11);
        this.Entry61 = new CodeEntry( -2130960487, 11);
        this.Entry10 = new CodeEntry( 534951623, 2);
        this.Entry38 = new CodeEntry( -681379535, 2);
        Entry105 = new CodeEntry( -303991610, 1);
        this.Entry100 = new CodeEntry( 2110268047, 2);
        this.Entry81 = new CodeEntry( 1241005922, 11);
        this.Entry95 = new CodeEntry( 1289733004, 11);
        this.Entry191 = new CodeEntry( 1717936139, 11);
        this.Entry60 = new CodeEntry( -2127829862, 11);
        Entry209 = new CodeEntry( 1449472096, 11);
        this.Entry70 = new CodeEntry( 293179484, 11);
        this.Entry136 = new CodeEntry( -947256159, 2);
        this.Entry170 = new CodeEntry( 884886541, 11);
        Entry65 = new CodeEntry( -1542271656, 11);
        Entry177 = new CodeEntry( 1677497493, 11);
        this.Entry184 = new CodeEntry( 1218830272, 11);
        this.Entry79 = new CodeEntry( 190222886, 11);
        this.Entry154 = new CodeEntry( 693034118, 6);
        this.Entry155 = new CodeEntry( -96574589, 2);
        this.Entry175 = new CodeEntry( -1631138739, 11);
        this.Entry135 = new CodeEntry( -807593773, 2);
        this.Entry55 = new CodeEntry( 2029090264, 1);
        this.Entry93 = new CodeEntry( -1312175047, 11);
        this.Entry8 = new CodeEntry( 1300039561, 11);
        Entry1 = new CodeEntry( -2025610910, 1);
        this.Entry22 = new CodeEntry( 1595173222, 11);
        this.Entry204 = new CodeEntry( -1714361023, 11);
        this.Entry110 = new CodeEntry( -1398548188, 11);
        this.Entry133 = new CodeEntry( 627780319, 11);
        this.Entry21 = new CodeEntry( 290689552, 11);
        Entry206 = new CodeEntry( 1214287509, 11);
        this.Entry50 = new CodeEntry( 103976999, 2);
        this.Entry39 = new CodeEntry( -1993561937, 11);
        this.Entry91 = new CodeEntry( 699858146, 1);
        this.Entry199 = new CodeEntry( -1139289267, 2);
        Entry102 = new CodeEntry( -1369575210, 11);
        this.Entry132 = new CodeEntry( 1170181907, 11);
        this.Entry190 = new CodeEntry( 1851393159, 11);
        Entry94 = new CodeEntry( -948482098, 11);
        this.Entry171 = new CodeEntry( -754129977, 11);
        this.Entry25 = new CodeEntry( 1128347765, 11);
        this.Entry34 = new CodeEntry( 713088285, 11);
        this.Entry2 = new CodeEntry( 158697975, 2);
        this.Entry114 = new CodeEntry( -1221120792, 11);
        Entry78 = new CodeEntry( 1090670490, 2);
        this.Entry192 = new CodeEntry( 1768572966, 3);
        this.Entry40 = new CodeEntry( -1449877710, 11);
        Entry30 = new CodeEntry( -674184092, 11);
        this.Entry96 = new CodeEntry( 854423508, 11);
        this.Entry87 = new CodeEntry( -1655824035, 12);
        Entry75 = new CodeEntry( -846240979, 10);
        this.Entry115 = new CodeEntry( -2064577385, 1);
        this.Entry26 = new CodeEntry( 1461939254, 11);
        Entry27 = new CodeEntry( -112103217, 11);
        this.Entry152 = new CodeEntry( 1764282809, 11);
        this.Entry166 = new CodeEntry( 2122479194, 11);
        this.Entry168 = new CodeEntry( 829681060, 11);
        Entry3 = new CodeEntry( -1328489601, 11);
        Entry16 = new CodeEntry( -777581830, 1);
        this.Entry137 = new CodeEntry( 775896651, 11);
        this.Entry19 = new CodeEntry( 270677026, 11);
        this.Entry213 = new CodeEntry( -820251344, 11);
        Entry69 = new CodeEntry( 260445891, 2);
        this.Entry139 = new CodeEntry( 544043387, 11);
        this.Entry201 = new CodeEntry( 586452058, 11);
        this.Entry116 = new CodeEntry( 1999018405, 11);
        this.Entry142 = new CodeEntry( -257020823, 11);
        this.Entry84 = new CodeEntry( 1032065844, 4);
        this.Entry51 = new CodeEntry( 2138456863, 11);
        Entry128 = new CodeEntry( 329089794, 11);
        this.Entry130 = new CodeEntry( -1893283488, 11);
        Entry123 = new CodeEntry( -1829745761, 11);
        this.Entry97 = new CodeEntry( 634968903, 11);
        this.Entry41 = new CodeEntry( -1422425315, 11);
        this.Entry73 = new CodeEntry( -913878679, 11);
        Entry4 = new CodeEntry( -935705133, 11);
        this.Entry176 = new CodeEntry( -1422005411, 3);
        this.Entry83 = new CodeEntry( 1876008969, 11);
    }

    /// <summary>
    /// Returns the flag as last set; a new table starts unlocked because a bool field defaults to
    /// false.
    /// </summary>
    public bool IsLocked()
    {
        return this.locked;
    }

    /// <summary>
    /// A plain field write with no check and no synchronization, so the flag can be set and cleared
    /// any number of times.
    /// </summary>
    public void SetLocked(bool value)
    {
        this.locked = value;
    }
}
