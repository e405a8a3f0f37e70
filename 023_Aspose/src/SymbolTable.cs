/// <summary>
/// Builds a fixed set of Token objects, one per public readonly field, each from a signed Int32
/// literal and a small integer passed to Token's constructor, and keeps a boolean switch exposed
/// through a pair of Enabled methods. Callers construct the table and then read the fields
/// directly. Nothing in the class looks up, iterates or compares the tokens, so any meaning of the
/// literals lives in Token and in the code that reads these fields. Each new SymbolTable creates
/// its own Token instances, and the flag starts false and changes only when Enabled(bool) is
/// called.
/// </summary>
internal sealed class SymbolTable
{
    /// <summary>
    /// The fields are numbered Symbol0 through Symbol214 and have no initializers, so the
    /// constructor is what fills them. Because they are readonly, no other method can reassign one
    /// afterwards. Callers reach a token by field name, so renumbering or removing a field breaks
    /// those callers at compile time rather than at run time.
    /// </summary>
    public readonly Token Symbol0;

    public readonly Token Symbol1;

    public readonly Token Symbol2;

    public readonly Token Symbol3;

    public readonly Token Symbol4;

    public readonly Token Symbol5;

    public readonly Token Symbol6;

    public readonly Token Symbol7;

    public readonly Token Symbol8;

    public readonly Token Symbol9;

    public readonly Token Symbol10;

    public readonly Token Symbol11;

    public readonly Token Symbol12;

    public readonly Token Symbol13;

    public readonly Token Symbol14;

    public readonly Token Symbol15;

    public readonly Token Symbol16;

    public readonly Token Symbol17;

    public readonly Token Symbol18;

    public readonly Token Symbol19;

    public readonly Token Symbol20;

    public readonly Token Symbol21;

    public readonly Token Symbol22;

    public readonly Token Symbol23;

    public readonly Token Symbol24;

    public readonly Token Symbol25;

    /// <summary>
    /// This is the only mutable state in the class. Its place among the Symbol fields has no
    /// effect, since no field here has an initializer whose order could matter. The constructor
    /// does not touch it, so it holds the bool default false until Enabled(bool) runs.
    /// </summary>
    private bool enabled;

    /// <summary>
    /// The fields from here on follow the same pattern as those above the flag: public, readonly
    /// and assigned once in the constructor.
    /// </summary>
    public readonly Token Symbol26;

    public readonly Token Symbol27;

    public readonly Token Symbol28;

    public readonly Token Symbol29;

    public readonly Token Symbol30;

    public readonly Token Symbol31;

    public readonly Token Symbol32;

    public readonly Token Symbol33;

    public readonly Token Symbol34;

    public readonly Token Symbol35;

    public readonly Token Symbol36;

    public readonly Token Symbol37;

    public readonly Token Symbol38;

    public readonly Token Symbol39;

    public readonly Token Symbol40;

    public readonly Token Symbol41;

    public readonly Token Symbol42;

    public readonly Token Symbol43;

    public readonly Token Symbol44;

    public readonly Token Symbol45;

    public readonly Token Symbol46;

    public readonly Token Symbol47;

    public readonly Token Symbol48;

    public readonly Token Symbol49;

    public readonly Token Symbol50;

    public readonly Token Symbol51;

    public readonly Token Symbol52;

    public readonly Token Symbol53;

    public readonly Token Symbol54;

    public readonly Token Symbol55;

    public readonly Token Symbol56;

    public readonly Token Symbol57;

    public readonly Token Symbol58;

    public readonly Token Symbol59;

    public readonly Token Symbol60;

    public readonly Token Symbol61;

    public readonly Token Symbol62;

    public readonly Token Symbol63;

    public readonly Token Symbol64;

    public readonly Token Symbol65;

    public readonly Token Symbol66;

    public readonly Token Symbol67;

    public readonly Token Symbol68;

    public readonly Token Symbol69;

    public readonly Token Symbol70;

    public readonly Token Symbol71;

    public readonly Token Symbol72;

    public readonly Token Symbol73;

    public readonly Token Symbol74;

    public readonly Token Symbol75;

    public readonly Token Symbol76;

    public readonly Token Symbol77;

    public readonly Token Symbol78;

    public readonly Token Symbol79;

    public readonly Token Symbol80;

    public readonly Token Symbol81;

    public readonly Token Symbol82;

    public readonly Token Symbol83;

    public readonly Token Symbol84;

    public readonly Token Symbol85;

    public readonly Token Symbol86;

    public readonly Token Symbol87;

    public readonly Token Symbol88;

    public readonly Token Symbol89;

    public readonly Token Symbol90;

    public readonly Token Symbol91;

    public readonly Token Symbol92;

    public readonly Token Symbol93;

    public readonly Token Symbol94;

    public readonly Token Symbol95;

    public readonly Token Symbol96;

    public readonly Token Symbol97;

    public readonly Token Symbol98;

    public readonly Token Symbol99;

    public readonly Token Symbol100;

    public readonly Token Symbol101;

    public readonly Token Symbol102;

    public readonly Token Symbol103;

    public readonly Token Symbol104;

    public readonly Token Symbol105;

    public readonly Token Symbol106;

    public readonly Token Symbol107;

    public readonly Token Symbol108;

    public readonly Token Symbol109;

    public readonly Token Symbol110;

    public readonly Token Symbol111;

    public readonly Token Symbol112;

    public readonly Token Symbol113;

    public readonly Token Symbol114;

    public readonly Token Symbol115;

    public readonly Token Symbol116;

    public readonly Token Symbol117;

    public readonly Token Symbol118;

    public readonly Token Symbol119;

    public readonly Token Symbol120;

    public readonly Token Symbol121;

    public readonly Token Symbol122;

    public readonly Token Symbol123;

    public readonly Token Symbol124;

    public readonly Token Symbol125;

    public readonly Token Symbol126;

    public readonly Token Symbol127;

    public readonly Token Symbol128;

    public readonly Token Symbol129;

    public readonly Token Symbol130;

    public readonly Token Symbol131;

    public readonly Token Symbol132;

    public readonly Token Symbol133;

    public readonly Token Symbol134;

    public readonly Token Symbol135;

    public readonly Token Symbol136;

    public readonly Token Symbol137;

    public readonly Token Symbol138;

    public readonly Token Symbol139;

    public readonly Token Symbol140;

    public readonly Token Symbol141;

    public readonly Token Symbol142;

    public readonly Token Symbol143;

    public readonly Token Symbol144;

    public readonly Token Symbol145;

    public readonly Token Symbol146;

    public readonly Token Symbol147;

    public readonly Token Symbol148;

    public readonly Token Symbol149;

    public readonly Token Symbol150;

    public readonly Token Symbol151;

    public readonly Token Symbol152;

    public readonly Token Symbol153;

    public readonly Token Symbol154;

    public readonly Token Symbol155;

    public readonly Token Symbol156;

    public readonly Token Symbol157;

    public readonly Token Symbol158;

    public readonly Token Symbol159;

    public readonly Token Symbol160;

    public readonly Token Symbol161;

    public readonly Token Symbol162;

    public readonly Token Symbol163;

    public readonly Token Symbol164;

    public readonly Token Symbol165;

    public readonly Token Symbol166;

    public readonly Token Symbol167;

    public readonly Token Symbol168;

    public readonly Token Symbol169;

    public readonly Token Symbol170;

    public readonly Token Symbol171;

    public readonly Token Symbol172;

    public readonly Token Symbol173;

    public readonly Token Symbol174;

    public readonly Token Symbol175;

    public readonly Token Symbol176;

    public readonly Token Symbol177;

    public readonly Token Symbol178;

    public readonly Token Symbol179;

    public readonly Token Symbol180;

    public readonly Token Symbol181;

    public readonly Token Symbol182;

    public readonly Token Symbol183;

    public readonly Token Symbol184;

    public readonly Token Symbol185;

    public readonly Token Symbol186;

    public readonly Token Symbol187;

    public readonly Token Symbol188;

    public readonly Token Symbol189;

    public readonly Token Symbol190;

    public readonly Token Symbol191;

    public readonly Token Symbol192;

    public readonly Token Symbol193;

    public readonly Token Symbol194;

    public readonly Token Symbol195;

    public readonly Token Symbol196;

    public readonly Token Symbol197;

    public readonly Token Symbol198;

    public readonly Token Symbol199;

    public readonly Token Symbol200;

    public readonly Token Symbol201;

    public readonly Token Symbol202;

    public readonly Token Symbol203;

    public readonly Token Symbol204;

    public readonly Token Symbol205;

    public readonly Token Symbol206;

    public readonly Token Symbol207;

    public readonly Token Symbol208;

    public readonly Token Symbol209;

    public readonly Token Symbol210;

    public readonly Token Symbol211;

    public readonly Token Symbol212;

    public readonly Token Symbol213;

    /// <summary>
    /// This is the last field of the numbering, which runs from Symbol0 to 215 fields in all. Any
    /// field the constructor leaves out keeps Token's default value, because the readonly modifier
    /// allows no later assignment.
    /// </summary>
    public readonly Token Symbol214;

    /// <summary>
    /// Assigns the fields in an order unrelated to their numbering, and mixes this-qualified and
    /// bare names. Both forms reach the same field, since no parameter or local shadows them. No
    /// assignment reads another field, so reordering these lines changes nothing unless
    /// constructing a Token has effects of its own. The work grows with the number of fields and
    /// runs again on every new SymbolTable.
    /// </summary>
    public SymbolTable()
    {
        // The first argument is a signed Int32 literal. Negative ones like this stay inside Int32
        // range, so they need no cast or unchecked context. The second argument is 11 for most
        // entries, with 2 and 1 next most common, and 0, 3, 4, 6, 8, 9, 10 and 12 appear less
        // often. How Token uses either argument is decided inside Token.
        this.Symbol173 = new Token(-1619980798, 11);
        this.Symbol129 = new Token(524565135, 11);
        Symbol61 = new Token(-140542671, 11);
        Symbol3 = new Token(2087486218, 11);
        this.Symbol5 = new Token(1135772310, 11);
        this.Symbol168 = new Token(134813181, 11);
        Symbol147 = new Token(-329121355, 11);
        this.Symbol105 = new Token(-1497784447, 11);
        Symbol85 = new Token(2101330070, 11);
        this.Symbol7 = new Token(-1584046227, 11);
        // The second argument is 2 rather than 11. Entries with different second arguments are
        // interleaved freely, and nothing in this class depends on like entries being adjacent.
        this.Symbol154 = new Token(-1115260658, 2);
        this.Symbol46 = new Token(1735894541, 11);
        this.Symbol203 = new Token(-1380859694, 11);
        this.Symbol78 = new Token(-1974393841, 11);
        Symbol132 = new Token(122746389, 11);
        Symbol56 = new Token(-1915147874, 2);
        this.Symbol169 = new Token(2024428307, 11);
        Symbol50 = new Token(45282931, 11);
        this.Symbol156 = new Token(-828741982, 2);
        this.Symbol133 = new Token(67586015, 11);
        this.Symbol97 = new Token(462568023, 11);
        // The second argument is 1 here. Like every entry, this builds a fresh Token, so each
        // SymbolTable instance gets its own object for this field.
        Symbol184 = new Token(-790267705, 1);
        Symbol196 = new Token(56431358, 11);
        this.Symbol82 = new Token(1325184945, 11);
        this.Symbol38 = new Token(-1336120333, 2);
        Symbol211 = new Token(1691393590, 11);
        Symbol87 = new Token(-691617099, 11);
        this.Symbol205 = new Token(1411242647, 1);
        // The second argument is 0 here and again for Symbol43. Zero is passed as a literal like
        // any other value, with no special handling in this class.
        this.Symbol89 = new Token(1879968824, 0);
        this.Symbol99 = new Token(1424579676, 11);
        this.Symbol122 = new Token(1775815715, 11);
        this.Symbol140 = new Token(-295967991, 2);
        Symbol100 = new Token(-985957786, 11);
        Symbol176 = new Token(1798326187, 11);
        this.Symbol53 = new Token(1953490200, 2);
        this.Symbol189 = new Token(-436629853, 11);
        this.Symbol174 = new Token(1858780161, 11);
        this.Symbol137 = new Token(1580181804, 11);
        this.Symbol152 = new Token(1301598884, 11);
        Symbol166 = new Token(-2088119270, 11);
        this.Symbol138 = new Token(532920374, 11);
        this.Symbol68 = new Token(-312037451, 11);
        this.Symbol188 = new Token(-1152193711, 2);
        // The second argument is 3. The field name gives no hint of which second argument a field
        // was built with, so this line is the place to check it.
        this.Symbol136 = new Token(2094825965, 3);
        this.Symbol200 = new Token(-157468321, 2);
        this.Symbol9 = new Token(-37667410, 11);
        Symbol165 = new Token(683821929, 1);
        this.Symbol90 = new Token(-1050796598, 11);
        this.Symbol141 = new Token(650521865, 3);
        this.Symbol48 = new Token(577534746, 11);
        this.Symbol96 = new Token(-2007429788, 3);
        this.Symbol1 = new Token(-308313207, 11);
        this.Symbol170 = new Token(-124055947, 11);
        // The second argument is 8 here, set apart from the surrounding entries that use 11.
        this.Symbol80 = new Token(-587069853, 8);
        this.Symbol151 = new Token(1149978807, 11);
        this.Symbol45 = new Token(1697685677, 11);
        this.Symbol88 = new Token(-1769867101, 11);
        this.Symbol178 = new Token(-174628851, 11);
        this.Symbol12 = new Token(1435651680, 2);
        Symbol11 = new Token(-864213128, 11);
        this.Symbol18 = new Token(-1894225735, 11);
        this.Symbol91 = new Token(1322740964, 11);
        this.Symbol149 = new Token(16390598, 11);
        Symbol126 = new Token(-718358598, 11);
        this.Symbol183 = new Token(1046221799, 1);
        this.Symbol102 = new Token(1671216998, 11);
        this.Symbol95 = new Token(-237476264, 11);
        // The second argument is 9. Changing it affects only what Token does with it, since
        // nothing here branches on the value.
        this.Symbol23 = new Token(307211094, 9);
        this.Symbol214 = new Token(1318678008, 11);
        Symbol13 = new Token(-79265737, 2);
        this.Symbol43 = new Token(2094106959, 0);
        this.Symbol79 = new Token(-795063691, 11);
        this.Symbol116 = new Token(713201587, 11);
        Symbol57 = new Token(-1296874791, 11);
        this.Symbol73 = new Token(727573551, 11);
        this.Symbol44 = new Token(626316772, 11);
        this.Symbol175 = new Token(1622864351, 11);
        this.Symbol8 = new Token(117014977, 11);
        this.Symbol24 = new Token(349596094, 11);
        this.Symbol121 = new Token(-2082557854, 11);
        Symbol92 = new Token(-315151552, 2);
        // The second argument is 12, the highest value passed in this constructor.
        this.Symbol94 = new Token(-441257408, 12);
        this.Symbol84 = new Token(1789149876, 11);
        this.Symbol197 = new Token(1750034977, 11);
        this.Symbol158 = new Token(656029369, 11);
        this.Symbol125 = new Token(754081364, 11);
        this.Symbol193 = new Token(-483258819, 11);
        Symbol177 = new Token(-27538129, 11);
        Symbol164 = new Token(-2121088328, 2);
        this.Symbol34 = new Token(-624446512, 1);
        Symbol72 = new Token(1403059188, 11);
        this.Symbol198 = new Token(-447320093, 11);
        this.Symbol144 = new Token(-1324385870, 11);
        this.Symbol2 = new Token(1557920075, 11);
        Symbol209 = new Token(1656332306, 11);
        this.Symbol27 = new Token(56246671, 11);
        // The second argument is 10, passed as a plain literal like the others.
        Symbol167 = new Token(459517091, 10);
        Symbol110 = new Token(-295026063, 11);
        this.Symbol208 = new Token(-1724872905, 11);
        this.Symbol146 = new Token(1997522712, 1);
        this.Symbol93 = new Token(-1448396145, 11);
        this.Symbol83 = new Token(2117441648, 11);
        this.Symbol190 = new Token(841122108, 11);
        this.Symbol14 = new Token(-1058835816, 11);
        this.Symbol207 = new Token(-711852391, 11);
        this.Symbol4 = new Token(281614664, 11);
        this.Symbol199 = new Token(-437060553, 11);
        Symbol109 = new Token(-1712141294, 2);
        this.Symbol103 = new Token(-1625440743, 11);
        this.Symbol10 = new Token(114921768, 11);
        this.Symbol114 = new Token(113084605, 11);
        this.Symbol160 = new Token(-1758880865, 11);
        this.Symbol123 = new Token(-2045639253, 11);
        this.Symbol58 = new Token(-2115892003, 11);
        this.Symbol113 = new Token(1165668485, 12);
        Symbol30 = new Token(-1827789645, 11);
        this.Symbol28 = new Token(-1603491131, 11);
        this.Symbol40 = new Token(-247910854, 11);
        this.Symbol59 = new Token(-634003002, 11);
        Symbol65 = new Token(502991926, 11);
        this.Symbol195 = new Token(307162643, 11);
        this.Symbol26 = new Token(-69242998, 11);
        this.Symbol35 = new Token(-1704392939, 11);
        this.Symbol62 = new Token(878871529, 2);
        Symbol37 = new Token(2094613183, 11);
        Symbol69 = new Token(-1861282854, 2);
        this.Symbol86 = new Token(1042934316, 1);
        this.Symbol127 = new Token(2033710756, 11);
        this.Symbol51 = new Token(478886955, 11);
        this.Symbol52 = new Token(-641908084, 11);
        this.Symbol145 = new Token(1562705348, 12);
        this.Symbol75 = new Token(881390723, 11);
        this.Symbol150 = new Token(1800805255, 11);
        Symbol70 = new Token(-3033390, 11);
        this.Symbol210 = new Token(-1945418996, 2);
        // The second argument is 4. Entries are not grouped by this value, so finding every field
        // built with a given value means searching these assignments.
        this.Symbol98 = new Token(-622108092, 4);
        this.Symbol171 = new Token(232060515, 12);
        this.Symbol124 = new Token(-757185001, 11);
        this.Symbol111 = new Token(1897234002, 11);
        this.Symbol39 = new Token(1552536438, 11);
        this.Symbol172 = new Token(1209108101, 2);
        this.Symbol202 = new Token(617115090, 1);
        this.Symbol17 = new Token(1462949436, 11);
        this.Symbol117 = new Token(-544212092, 3);
        Symbol29 = new Token(-620081597, 2);
        this.Symbol153 = new Token(-1451830622, 11);
        this.Symbol163 = new Token(1240679886, 11);
        Symbol115 = new Token(-629673266, 11);
        Symbol194 = new Token(426244420, 2);
        this.Symbol142 = new Token(1307577252, 11);
        this.Symbol63 = new Token(-146160486, 11);
        this.Symbol77 = new Token(329357399, 2);
        this.Symbol47 = new Token(-1051473624, 11);
        Symbol187 = new Token(1329262914, 11);
        this.Symbol186 = new Token(-1036595632, 11);
        // The second argument is 6 here and again for Symbol71.
        Symbol130 = new Token(-715150287, 6);
        Symbol107 = new Token(-1282908869, 11);
        this.Symbol162 = new Token(1825658869, 3);
        this.Symbol159 = new Token(329034523, 2);
        Symbol212 = new Token(-1892482033, 11);
        this.Symbol76 = new Token(-513274416, 2);
        this.Symbol161 = new Token(-1568947131, 11);
        this.Symbol74 = new Token(82985679, 12);
        this.Symbol54 = new Token(456096867, 1);
        this.Symbol16 = new Token(-1867255284, 1);
        Symbol60 = new Token(-2060647811, 11);
        this.Symbol135 = new Token(-1956100816, 2);
        Symbol55 = new Token(-777947911, 11);
        this.Symbol19 = new Token(911554095, 11);
        this.Symbol104 = new Token(-884485796, 11);
        this.Symbol6 = new Token(1697337737, 2);
        this.Symbol101 = new Token(862632837, 11);
        this.Symbol139 = new Token(-896181435, 2);
        this.Symbol67 = new Token(1970857037, 2);
        this.Symbol119 = new Token(-393298837, 11);
        this.Symbol42 = new Token(753312784, 3);
        this.Symbol191 = new Token(1205411979, 11);
        this.Symbol71 = new Token(-241152608, 6);
        this.Symbol66 = new Token(-1386424414, 11);
        this.Symbol192 = new Token(1740667618, 11);
        this.Symbol31 = new Token(77987568, 11);
        this.Symbol180 = new Token(-826117381, 11);
        this.Symbol25 = new Token(991151410, 11);
        this.Symbol108 = new Token(-1199504251, 11);
        this.Symbol131 = new Token(1099743139, 11);
        this.Symbol15 = new Token(1183683558, 11);
        this.Symbol134 = new Token(-415983560, 2);
        this.Symbol157 = new Token(-1897066778, 11);
        this.Symbol148 = new Token(155740248, 11);
        this.Symbol20 = new Token(-258017713, 11);
        this.Symbol181 = new Token(-191413925, 11);
        this.Symbol36 = new Token(-344036502, 11);
        Symbol179 = new Token(783372358, 11);
        this.Symbol143 = new Token(54203038, 11);
        Symbol128 = new Token(-851316621, 2);
        Symbol49 = new Token(-976033408, 11);
        this.Symbol206 = new Token(-655668242, 11);
        Symbol81 = new Token(-1633429839, 11);
        this.Symbol155 = new Token(2131090343, 1);
        this.Symbol112 = new Token(1697782977, 11);
        Symbol32 = new Token(-2058143510, 2);
        this.Symbol118 = new Token(-22996672, 2);
        Symbol182 = new Token(2088317109, 11);
        this.Symbol185 = new Token(-2025907971, 1);
        this.Symbol106 = new Token(-41633255, 11);
        // Symbol0 is assigned near the end of the constructor. Because field numbering and
        // assignment order are independent, searching by field name is the dependable way to find
        // a field's arguments.
        Symbol0 = new Token(-501044948, 2);
        this.Symbol204 = new Token(-1193291564, 11);
        Symbol201 = new Token(1473260570, 2);
        Symbol33 = new Token(-1182652687, 11);
        this.Symbol22 = new Token(-525712247, 1);
        this.Symbol21 = new Token(1094670756, 1);
        this.Symbol120 = new Token(697857478, 11);
        this.Symbol213 = new Token(2020725868, 11);
        Symbol64 = new Token(1971198385, 12);
        // This is the final assignment. Once the constructor returns, none of the readonly fields
        // can be reassigned, so adding a symbol means adding both a field declaration and an
        // assignment here.
        this.Symbol41 = new Token(1863033961, 11);
    }

    /// <summary>
    /// Returns the flag as last written by Enabled(bool), or false if that was never called. The
    /// class adds no synchronization, so callers sharing one table across threads must order these
    /// calls themselves.
    /// </summary>
    public bool Enabled()
    {
        return this.enabled;
    }

    /// <summary>
    /// Overwrites the flag unconditionally, so repeated calls with the same value change nothing
    /// and the last call wins. Nothing in this class reacts to the change: the tokens were built in
    /// the constructor and do not consult the flag.
    /// </summary>
    public void Enabled(bool value)
    {
        this.enabled = value;
    }
}
