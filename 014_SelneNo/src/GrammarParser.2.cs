internal sealed partial class GrammarParser : SourceStateAdapter
{
    /// <summary>
    /// Holds 127 strings, filled once by the static constructor from StringTable.GetString calls.
    /// An entry is known here only by its position, so inserting, removing or reordering one entry
    /// shifts the index of every entry after it.
    /// </summary>
    private static readonly string[] TokenNames;
    /// <summary>
    /// Raw per-row source strings for Dfa1Transition. The field stays populated after decoding, and
    /// the static constructor must assign it before DecodeShortRunsArray reads it.
    /// </summary>
    private static readonly string[] Dfa1TransitionStrings;
    /// <summary>
    /// Dfa1Eot and Dfa1Eof are decoded from the same StringTable id, so they start out with equal
    /// contents. Changing that one entry changes both.
    /// </summary>
    private static readonly short[] Dfa1Eot;
    private static readonly short[] Dfa1Eof;
    /// <summary>
    /// Dfa1Min and Dfa1Max are the only Dfa1 tables decoded to char[] by DecodeCharRuns. Every
    /// other single table in the group goes through DecodeShortRuns to short[].
    /// </summary>
    private static readonly char[] Dfa1Min;
    private static readonly char[] Dfa1Max;
    /// <summary>
    /// Dfa1Accept and Dfa1Special each come from their own StringTable id, and no other table group
    /// shares those ids.
    /// </summary>
    private static readonly short[] Dfa1Accept;
    private static readonly short[] Dfa1Special;
    /// <summary>
    /// The only jagged table of the group, built in one call from all fourteen entries of
    /// Dfa1TransitionStrings.
    /// </summary>
    private static readonly short[][] Dfa1Transition;
    /// <summary>
    /// Dfa2 shares its Eot, Eof and Special source ids with Dfa3 and Dfa5. Its transition rows,
    /// Min, Max and Accept come from ids of its own.
    /// </summary>
    private static readonly string[] Dfa2TransitionStrings;
    private static readonly short[] Dfa2Eot;
    private static readonly short[] Dfa2Eof;
    private static readonly char[] Dfa2Min;
    private static readonly char[] Dfa2Max;
    private static readonly short[] Dfa2Accept;
    private static readonly short[] Dfa2Special;
    private static readonly short[][] Dfa2Transition;
    /// <summary>
    /// Every Dfa3 table is decoded from exactly the same StringTable ids as the matching Dfa5
    /// table, so the two groups hold equal data after initialization. Changing an id in one group
    /// without the other makes them diverge.
    /// </summary>
    private static readonly string[] Dfa3TransitionStrings;
    private static readonly short[] Dfa3Eot;
    private static readonly short[] Dfa3Eof;
    private static readonly char[] Dfa3Min;
    private static readonly char[] Dfa3Max;
    private static readonly short[] Dfa3Accept;
    private static readonly short[] Dfa3Special;
    private static readonly short[][] Dfa3Transition;
    /// <summary>
    /// Dfa4 is the only group besides Dfa1 whose ids appear in no other group. Its eleven
    /// transition rows make it the second largest.
    /// </summary>
    private static readonly string[] Dfa4TransitionStrings;
    private static readonly short[] Dfa4Eot;
    private static readonly short[] Dfa4Eof;
    private static readonly char[] Dfa4Min;
    private static readonly char[] Dfa4Max;
    private static readonly short[] Dfa4Accept;
    private static readonly short[] Dfa4Special;
    private static readonly short[][] Dfa4Transition;
    /// <summary>
    /// Dfa5 has its own decode calls even though every source id equals Dfa3's. The two groups are
    /// filled by separate assignments in the static constructor, and either can be changed alone.
    /// </summary>
    private static readonly string[] Dfa5TransitionStrings;
    private static readonly short[] Dfa5Eot;
    private static readonly short[] Dfa5Eof;
    private static readonly char[] Dfa5Min;
    private static readonly char[] Dfa5Max;
    private static readonly short[] Dfa5Accept;
    private static readonly short[] Dfa5Special;
    private static readonly short[][] Dfa5Transition;
    /// <summary>
    /// Each Mask field and each named GrammarSymbol below it is a public static readonly reference.
    /// The reference is set once in the static constructor, from a newly allocated ulong[] of one
    /// or two elements. Many fields receive arrays with identical values, but no two fields get the
    /// same array instance.
    /// </summary>
    public static readonly GrammarSymbol Mask001;
    public static readonly GrammarSymbol Mask002;
    public static readonly GrammarSymbol Mask003;
    public static readonly GrammarSymbol Mask004;
    public static readonly GrammarSymbol Mask005;
    public static readonly GrammarSymbol Mask006;
    public static readonly GrammarSymbol Mask007;
    public static readonly GrammarSymbol Mask008;
    public static readonly GrammarSymbol Mask009;
    public static readonly GrammarSymbol Mask010;
    public static readonly GrammarSymbol Mask011;
    public static readonly GrammarSymbol Mask012;
    public static readonly GrammarSymbol Mask013;
    public static readonly GrammarSymbol Mask014;
    public static readonly GrammarSymbol Mask015;
    public static readonly GrammarSymbol Mask016;
    public static readonly GrammarSymbol Mask017;
    public static readonly GrammarSymbol Mask018;
    public static readonly GrammarSymbol Mask019;
    public static readonly GrammarSymbol Mask020;
    public static readonly GrammarSymbol Mask021;
    public static readonly GrammarSymbol Mask022;
    public static readonly GrammarSymbol Mask023;
    public static readonly GrammarSymbol Mask024;
    public static readonly GrammarSymbol Mask025;
    public static readonly GrammarSymbol Mask026;
    public static readonly GrammarSymbol Mask027;
    public static readonly GrammarSymbol Mask028;
    public static readonly GrammarSymbol Mask029;
    public static readonly GrammarSymbol Mask030;
    public static readonly GrammarSymbol Mask031;
    public static readonly GrammarSymbol Mask032;
    public static readonly GrammarSymbol Mask033;
    public static readonly GrammarSymbol Mask034;
    public static readonly GrammarSymbol Mask035;
    public static readonly GrammarSymbol Mask036;
    public static readonly GrammarSymbol Mask037;
    public static readonly GrammarSymbol Mask038;
    public static readonly GrammarSymbol Mask039;
    public static readonly GrammarSymbol Mask040;
    public static readonly GrammarSymbol Mask041;
    public static readonly GrammarSymbol Mask042;
    public static readonly GrammarSymbol Mask043;
    public static readonly GrammarSymbol Mask044;
    public static readonly GrammarSymbol Mask045;
    public static readonly GrammarSymbol Mask046;
    public static readonly GrammarSymbol Mask047;
    public static readonly GrammarSymbol Mask048;
    public static readonly GrammarSymbol Mask049;
    public static readonly GrammarSymbol Mask050;
    public static readonly GrammarSymbol Mask051;
    public static readonly GrammarSymbol Mask052;
    public static readonly GrammarSymbol Mask053;
    public static readonly GrammarSymbol Mask054;
    public static readonly GrammarSymbol Mask055;
    public static readonly GrammarSymbol Mask056;
    public static readonly GrammarSymbol Mask057;
    public static readonly GrammarSymbol Mask058;
    public static readonly GrammarSymbol Mask059;
    public static readonly GrammarSymbol Mask060;
    public static readonly GrammarSymbol Mask061;
    public static readonly GrammarSymbol Mask062;
    public static readonly GrammarSymbol Mask063;
    public static readonly GrammarSymbol Mask064;
    public static readonly GrammarSymbol Mask065;
    public static readonly GrammarSymbol Mask066;
    public static readonly GrammarSymbol Mask067;
    public static readonly GrammarSymbol Mask068;
    public static readonly GrammarSymbol Mask069;
    public static readonly GrammarSymbol Mask070;
    public static readonly GrammarSymbol Mask071;
    public static readonly GrammarSymbol Mask072;
    public static readonly GrammarSymbol Mask073;
    public static readonly GrammarSymbol Mask074;
    public static readonly GrammarSymbol Mask075;
    public static readonly GrammarSymbol Mask076;
    public static readonly GrammarSymbol Mask077;
    public static readonly GrammarSymbol Mask078;
    public static readonly GrammarSymbol Mask079;
    public static readonly GrammarSymbol Mask080;
    public static readonly GrammarSymbol Mask081;
    public static readonly GrammarSymbol Mask082;
    public static readonly GrammarSymbol Mask083;
    public static readonly GrammarSymbol Mask084;
    public static readonly GrammarSymbol Mask085;
    public static readonly GrammarSymbol Mask086;
    public static readonly GrammarSymbol Mask087;
    public static readonly GrammarSymbol Mask088;
    public static readonly GrammarSymbol Mask089;
    public static readonly GrammarSymbol Mask090;
    public static readonly GrammarSymbol Mask091;
    public static readonly GrammarSymbol Mask092;
    public static readonly GrammarSymbol Mask093;
    public static readonly GrammarSymbol Mask094;
    public static readonly GrammarSymbol Mask095;
    public static readonly GrammarSymbol Mask096;
    public static readonly GrammarSymbol Mask097;
    public static readonly GrammarSymbol Mask098;
    public static readonly GrammarSymbol Mask099;
    public static readonly GrammarSymbol Mask100;
    public static readonly GrammarSymbol Mask101;
    public static readonly GrammarSymbol Mask102;
    public static readonly GrammarSymbol Mask103;
    public static readonly GrammarSymbol Mask104;
    public static readonly GrammarSymbol Mask105;
    public static readonly GrammarSymbol Mask106;
    public static readonly GrammarSymbol Mask107;
    public static readonly GrammarSymbol Mask108;
    public static readonly GrammarSymbol Mask109;
    public static readonly GrammarSymbol Mask110;
    public static readonly GrammarSymbol Mask111;
    public static readonly GrammarSymbol Mask112;
    public static readonly GrammarSymbol Mask113;
    public static readonly GrammarSymbol Mask114;
    public static readonly GrammarSymbol Mask115;
    public static readonly GrammarSymbol Mask116;
    public static readonly GrammarSymbol Mask117;
    public static readonly GrammarSymbol Mask118;
    public static readonly GrammarSymbol Mask119;
    public static readonly GrammarSymbol Mask120;
    public static readonly GrammarSymbol Mask121;
    public static readonly GrammarSymbol Mask122;
    public static readonly GrammarSymbol Mask123;
    public static readonly GrammarSymbol Mask124;
    public static readonly GrammarSymbol Mask125;
    public static readonly GrammarSymbol Mask126;
    public static readonly GrammarSymbol Mask127;
    public static readonly GrammarSymbol Mask128;
    public static readonly GrammarSymbol Mask129;
    public static readonly GrammarSymbol Mask130;
    public static readonly GrammarSymbol Mask131;
    public static readonly GrammarSymbol Mask132;
    public static readonly GrammarSymbol Mask133;
    public static readonly GrammarSymbol Mask134;
    public static readonly GrammarSymbol Mask135;
    public static readonly GrammarSymbol Mask136;
    public static readonly GrammarSymbol Mask137;
    public static readonly GrammarSymbol Mask138;
    public static readonly GrammarSymbol Mask139;
    public static readonly GrammarSymbol Mask140;
    public static readonly GrammarSymbol Mask141;
    public static readonly GrammarSymbol Mask142;
    public static readonly GrammarSymbol Mask143;
    public static readonly GrammarSymbol Mask144;
    public static readonly GrammarSymbol Mask145;
    /// <summary>
    /// AssignToken and ValueToken are constructed from the same two words as Mask016, Mask022 and
    /// Mask030: 4756408446435201280 and 9012235259117568.
    /// </summary>
    public static readonly GrammarSymbol AssignToken;
    public static readonly GrammarSymbol ValueToken;
    public static readonly GrammarSymbol Mask148;
    public static readonly GrammarSymbol Mask149;
    public static readonly GrammarSymbol Mask150;
    public static readonly GrammarSymbol Mask151;
    /// <summary>
    /// DottedPrefix and Mask153 equal Mask001 except that the first word is larger by 2. For
    /// example, 4756408446435201280 + 2 = 4756408446435201282, and the second word stays
    /// 9012233111633920.
    /// </summary>
    public static readonly GrammarSymbol DottedPrefix;
    public static readonly GrammarSymbol Mask153;
    /// <summary>
    /// FunctionHead holds the same pair as Mask151: {2, 68719476736}. The second value is 2^36.
    /// </summary>
    public static readonly GrammarSymbol FunctionHead;
    /// <summary>
    /// NegationToken pairs 2^45 (35184372088832) with 2^53 (9007199254740992).
    /// </summary>
    public static readonly GrammarSymbol NegationToken;
    public static readonly GrammarSymbol Mask156;
    public static readonly GrammarSymbol Mask157;
    /// <summary>
    /// RangeUpper and Mask157 share their first word with no field other than each other. That
    /// first word exceeds ArgumentHead's by 274877906944 (2^38), while the second word is the same.
    /// </summary>
    public static readonly GrammarSymbol RangeUpper;
    public static readonly GrammarSymbol Mask159;
    /// <summary>
    /// CastOperand is one of many fields built from the single-element array {2}.
    /// </summary>
    public static readonly GrammarSymbol CastOperand;
    /// <summary>
    /// SubqueryHead and Mask162 take Mask050's first word plus 2. Their second word is 2147483648
    /// (2^31) below Mask050's: 847176020295713 − 2147483648 = 847173872812065.
    /// </summary>
    public static readonly GrammarSymbol SubqueryHead;
    public static readonly GrammarSymbol Mask162;
    public static readonly GrammarSymbol Mask163;
    public static readonly GrammarSymbol Mask164;
    public static readonly GrammarSymbol Mask165;
    /// <summary>
    /// GroupDash and GroupUpper both use the two-element pair {2, 17179869184}. That pair is the
    /// most frequent two-element value in the table.
    /// </summary>
    public static readonly GrammarSymbol GroupDash;
    public static readonly GrammarSymbol GroupUpper;
    public static readonly GrammarSymbol Mask168;
    public static readonly GrammarSymbol Mask169;
    /// <summary>
    /// ArgumentHead's first word 17294452626048423170 is above long.MaxValue. C# therefore types
    /// the L-suffixed literal as ulong, and the (ulong) cast leaves it unchanged.
    /// </summary>
    public static readonly GrammarSymbol ArgumentHead;
    public static readonly GrammarSymbol Mask171;
    /// <summary>
    /// AddRuleBeta is one of the fields built from the single-element array {2}.
    /// </summary>
    public static readonly GrammarSymbol AddRuleBeta;
    /// <summary>
    /// ListRuleGamma, ListRuleDelta, StatementRuleZeta and Mask177 share one pair. Its second word
    /// is 85899345920 (2^36 + 2^34) above Mask050's: 847176020295713 + 85899345920 =
    /// 847261919641633.
    /// </summary>
    public static readonly GrammarSymbol ListRuleGamma;
    public static readonly GrammarSymbol ListRuleDelta;
    /// <summary>
    /// Mask175's second word is 17179869184 (2^34) below ListRuleGamma's: 847261919641633 −
    /// 17179869184 = 847244739772449.
    /// </summary>
    public static readonly GrammarSymbol Mask175;
    public static readonly GrammarSymbol StatementRuleZeta;
    public static readonly GrammarSymbol Mask177;
    public static readonly GrammarSymbol Mask178;
    public static readonly GrammarSymbol Mask179;
    /// <summary>
    /// TermRuleKappa pairs 2 with 17179869184 (2^34), like Mask179.
    /// </summary>
    public static readonly GrammarSymbol TermRuleKappa;
    /// <summary>
    /// GroupRuleLambda and Mask182 use the single-element array {2}.
    /// </summary>
    public static readonly GrammarSymbol GroupRuleLambda;
    public static readonly GrammarSymbol Mask182;
    /// <summary>
    /// SequenceRuleNu and Mask184 sit 2 below ArgumentHead in the first word and 4294967296 (2^32)
    /// above it in the second word.
    /// </summary>
    public static readonly GrammarSymbol SequenceRuleNu;
    public static readonly GrammarSymbol Mask184;
    public static readonly GrammarSymbol Mask185;
    /// <summary>
    /// ItemRulePi uses the single-element array {2}.
    /// </summary>
    public static readonly GrammarSymbol ItemRulePi;
    /// <summary>
    /// From PrefixRuleRho through GuardRuleOmicron2, every field is built from the same pair {2,
    /// 17179869184}.
    /// </summary>
    public static readonly GrammarSymbol PrefixRuleRho;
    public static readonly GrammarSymbol Mask188;
    public static readonly GrammarSymbol Mask189;
    public static readonly GrammarSymbol CountRuleUpsilon;
    public static readonly GrammarSymbol LiteralRulePhi;
    public static readonly GrammarSymbol CallRuleChi;
    public static readonly GrammarSymbol StringRulePsi;
    public static readonly GrammarSymbol NameRuleOmega;
    public static readonly GrammarSymbol Mask195;
    public static readonly GrammarSymbol ClassRuleBeta2;
    public static readonly GrammarSymbol Mask197;
    public static readonly GrammarSymbol WildcardRuleDelta2;
    public static readonly GrammarSymbol AnchorRuleEpsilon2;
    public static readonly GrammarSymbol Mask200;
    public static readonly GrammarSymbol Mask201;
    public static readonly GrammarSymbol CondRuleTheta2;
    public static readonly GrammarSymbol CaseRuleIota2;
    public static readonly GrammarSymbol CommentRuleKappa2;
    public static readonly GrammarSymbol Mask205;
    public static readonly GrammarSymbol ModeRuleMu2;
    public static readonly GrammarSymbol OptionalRuleNu2;
    public static readonly GrammarSymbol LabelRuleXi2;
    public static readonly GrammarSymbol GuardRuleOmicron2;
    /// <summary>
    /// BracketRulePi2 and Mask211 share Mask126's first word. Their second word is 4294967296
    /// (2^32) above Mask126's: 847191052681217 + 4294967296 = 847195347648513.
    /// </summary>
    public static readonly GrammarSymbol BracketRulePi2;
    public static readonly GrammarSymbol Mask211;
    public static readonly GrammarSymbol BracketEndRuleSigma2;
    /// <summary>
    /// BraceRuleTau2 and Mask214 also share Mask126's first word. Their second word is 1073741824
    /// (2^30) above Mask126's: 847191052681217 + 1073741824 = 847192126423041.
    /// </summary>
    public static readonly GrammarSymbol BraceRuleTau2;
    public static readonly GrammarSymbol Mask214;
    public static readonly GrammarSymbol Mask215;
    public static readonly GrammarSymbol Mask216;
    /// <summary>
    /// ChoiceRulePsi2 and ChoiceTailRuleAlpha3 use the same pair. The first word is 2^43 + 2 =
    /// 8796093022210. The second word is 2^46 + 2^34 + 2^24: 70368744177664 + 17179869184 +
    /// 16777216 = 70385940824064.
    /// </summary>
    public static readonly GrammarSymbol ChoiceRulePsi2;
    /// <summary>
    /// ChoiceSepRuleOmega2 holds exactly Mask056's two words.
    /// </summary>
    public static readonly GrammarSymbol ChoiceSepRuleOmega2;
    public static readonly GrammarSymbol ChoiceTailRuleAlpha3;
    /// <summary>
    /// TermHeadRuleBeta3 and ExprHeadRuleDelta3 use the common pair {2, 17179869184}.
    /// </summary>
    public static readonly GrammarSymbol TermHeadRuleBeta3;
    public static readonly GrammarSymbol Mask221;
    public static readonly GrammarSymbol ExprHeadRuleDelta3;
    public static readonly GrammarSymbol Mask223;
    public static readonly GrammarSymbol Mask224;
    public static readonly GrammarSymbol Mask225;
    public static readonly GrammarSymbol Mask226;
    public static readonly GrammarSymbol Mask227;
    public static readonly GrammarSymbol Mask228;
    public static readonly GrammarSymbol Mask229;
    public static readonly GrammarSymbol Mask230;
    public static readonly GrammarSymbol Mask231;
    public static readonly GrammarSymbol Mask232;
    public static readonly GrammarSymbol Mask233;
    public static readonly GrammarSymbol Mask234;
    public static readonly GrammarSymbol Mask235;
    public static readonly GrammarSymbol Mask236;
    public static readonly GrammarSymbol Mask237;
    public static readonly GrammarSymbol Mask238;
    public static readonly GrammarSymbol Mask239;
    public static readonly GrammarSymbol Mask240;
    public static readonly GrammarSymbol Mask241;
    public static readonly GrammarSymbol Mask242;
    public static readonly GrammarSymbol Mask243;
    public static readonly GrammarSymbol Mask244;
    public static readonly GrammarSymbol Mask245;
    public static readonly GrammarSymbol Mask246;
    public static readonly GrammarSymbol Mask247;
    public static readonly GrammarSymbol Mask248;
    public static readonly GrammarSymbol Mask249;
    /// <summary>
    /// GroupOpenSymbol and GroupSeparator combine Mask227's single word 35184372089088 (2^45 + 2^8)
    /// with Mask076's second word 1152921521786716160 (2^60 + 2^34).
    /// </summary>
    public static readonly GrammarSymbol GroupOpenSymbol;
    public static readonly GrammarSymbol GroupSeparator;
    public static readonly GrammarSymbol Mask252;
    public static readonly GrammarSymbol Mask253;
    /// <summary>
    /// AlternationStartTerm's first word is 2^45 + 2^42 (35184372088832 + 4398046511104). Its
    /// second word 9007199254740992 is 2^53, the same as NegationToken's.
    /// </summary>
    public static readonly GrammarSymbol AlternationStartTerm;
    public static readonly GrammarSymbol Mask255;
    /// <summary>
    /// AlternationDashItem uses the single-element array {2}.
    /// </summary>
    public static readonly GrammarSymbol AlternationDashItem;
    /// <summary>
    /// AlternationStarItem and AlternationSeparator hold the same pair as TermRepeatStar and
    /// Mask272.
    /// </summary>
    public static readonly GrammarSymbol AlternationStarItem;
    public static readonly GrammarSymbol AlternationSeparator;
    public static readonly GrammarSymbol Mask259;
    /// <summary>
    /// AlternationInnerSeparator is Mask259 with 4294967296 (2^32) removed from the second word:
    /// 21474836480 − 4294967296 = 17179869184.
    /// </summary>
    public static readonly GrammarSymbol AlternationInnerSeparator;
    /// <summary>
    /// AlternationArrowItem and AlternationArrowSeparator keep AlternationStarItem's first word.
    /// Their second word is 4294967296 lower: 1152921526081716224 − 4294967296 =
    /// 1152921521786748928.
    /// </summary>
    public static readonly GrammarSymbol AlternationArrowItem;
    public static readonly GrammarSymbol AlternationArrowSeparator;
    public static readonly GrammarSymbol Mask263;
    /// <summary>
    /// AlternationEndSeparator has a zero first word and 21474836480 (2^34 + 2^32) as the second
    /// word.
    /// </summary>
    public static readonly GrammarSymbol AlternationEndSeparator;
    /// <summary>
    /// AlternationCloseSymbol uses the single-element array {2}.
    /// </summary>
    public static readonly GrammarSymbol AlternationCloseSymbol;
    public static readonly GrammarSymbol Mask266;
    public static readonly GrammarSymbol Mask267;
    /// <summary>
    /// TermGroupStart is a single-element array holding only 2^45.
    /// </summary>
    public static readonly GrammarSymbol TermGroupStart;
    public static readonly GrammarSymbol Mask269;
    /// <summary>
    /// TermRepeatStart is a single-element array holding 4398046511104, which is 2^42.
    /// </summary>
    public static readonly GrammarSymbol TermRepeatStart;
    public static readonly GrammarSymbol TermRepeatStar;
    public static readonly GrammarSymbol Mask272;
    /// <summary>
    /// TermNestedBody, TermNestedSeparator, TermArrowSeparator and TermArrowBody repeat the values
    /// of Mask259, AlternationInnerSeparator, AlternationArrowSeparator and Mask263. Together with
    /// the fields around them, they mirror the Alternation block one for one.
    /// </summary>
    public static readonly GrammarSymbol TermNestedBody;
    public static readonly GrammarSymbol TermNestedSeparator;
    public static readonly GrammarSymbol Mask275;
    public static readonly GrammarSymbol TermArrowSeparator;
    public static readonly GrammarSymbol TermArrowBody;
    public static readonly GrammarSymbol Mask278;
    public static readonly GrammarSymbol Mask279;
    public static readonly GrammarSymbol Mask280;
    public static readonly GrammarSymbol Mask281;
    /// <summary>
    /// TermFiftyItem uses the single-element array {2}.
    /// </summary>
    public static readonly GrammarSymbol TermFiftyItem;
    public static readonly GrammarSymbol Mask283;
    /// <summary>
    /// RangeStartItem is the single word 2097154, which is 2^21 + 2.
    /// </summary>
    public static readonly GrammarSymbol RangeStartItem;
    public static readonly GrammarSymbol Mask285;
    public static readonly GrammarSymbol Mask286;
    /// <summary>
    /// From RefOperand through Mask308, every field uses the pair {2, 17179869184}.
    /// </summary>
    public static readonly GrammarSymbol RefOperand;
    public static readonly GrammarSymbol Mask288;
    public static readonly GrammarSymbol Mask289;
    public static readonly GrammarSymbol TagOperand;
    public static readonly GrammarSymbol TopOperand;
    public static readonly GrammarSymbol Mask292;
    public static readonly GrammarSymbol Mask293;
    public static readonly GrammarSymbol Mask294;
    public static readonly GrammarSymbol InOperand;
    public static readonly GrammarSymbol IsOperand;
    public static readonly GrammarSymbol VarOperand;
    public static readonly GrammarSymbol OrOperand;
    public static readonly GrammarSymbol Mask299;
    public static readonly GrammarSymbol ArgbOperand;
    public static readonly GrammarSymbol Mask301;
    public static readonly GrammarSymbol Mask302;
    public static readonly GrammarSymbol Mask303;
    public static readonly GrammarSymbol Mask304;
    public static readonly GrammarSymbol Mask305;
    public static readonly GrammarSymbol Mask306;
    public static readonly GrammarSymbol Mask307;
    public static readonly GrammarSymbol Mask308;
    public static readonly GrammarSymbol Mask309;
    public static readonly GrammarSymbol Mask310;
    public static readonly GrammarSymbol Mask311;
    public static readonly GrammarSymbol Mask312;
    public static readonly GrammarSymbol Mask313;
    public static readonly GrammarSymbol Mask314;
    public static readonly GrammarSymbol Mask315;
    public static readonly GrammarSymbol Mask316;
    public static readonly GrammarSymbol Mask317;
    public static readonly GrammarSymbol Mask318;
    public static readonly GrammarSymbol Mask319;
    public static readonly GrammarSymbol Mask320;
    public static readonly GrammarSymbol Mask321;
    public static readonly GrammarSymbol Mask322;
    public static readonly GrammarSymbol Mask323;
    public static readonly GrammarSymbol Mask324;
    public static readonly GrammarSymbol Mask325;
    public static readonly GrammarSymbol Mask326;
    public static readonly GrammarSymbol Mask327;
    public static readonly GrammarSymbol Mask328;
    /// <summary>
    /// AddOperand through Mask340 repeat the pair {2, 17179869184}.
    /// </summary>
    public static readonly GrammarSymbol AddOperand;
    public static readonly GrammarSymbol Mask330;
    public static readonly GrammarSymbol Mask331;
    public static readonly GrammarSymbol EndOperand;
    public static readonly GrammarSymbol Mask333;
    public static readonly GrammarSymbol GetOperand;
    public static readonly GrammarSymbol Mask335;
    public static readonly GrammarSymbol KeyOperand;
    public static readonly GrammarSymbol LetOperand;
    public static readonly GrammarSymbol Mask338;
    public static readonly GrammarSymbol Mask339;
    public static readonly GrammarSymbol Mask340;
    public static readonly GrammarSymbol Mask341;
    public static readonly GrammarSymbol Mask342;
    /// <summary>
    /// TokenTy and the fields from Mask341 to Mask361 all use the single-element array {2}.
    /// </summary>
    public static readonly GrammarSymbol TokenTy;
    public static readonly GrammarSymbol Mask344;
    public static readonly GrammarSymbol Mask345;
    public static readonly GrammarSymbol Mask346;
    public static readonly GrammarSymbol Mask347;
    public static readonly GrammarSymbol TokenEnd;
    public static readonly GrammarSymbol TokenFor;
    public static readonly GrammarSymbol TokenGet;
    public static readonly GrammarSymbol Mask351;
    public static readonly GrammarSymbol TokenKey;
    public static readonly GrammarSymbol Mask353;
    public static readonly GrammarSymbol TokenMap;
    public static readonly GrammarSymbol Mask355;
    public static readonly GrammarSymbol Mask356;
    public static readonly GrammarSymbol Mask357;
    public static readonly GrammarSymbol Mask358;
    public static readonly GrammarSymbol Mask359;
    public static readonly GrammarSymbol TokenRed;
    public static readonly GrammarSymbol Mask361;
    /// <summary>
    /// Fills every static field above in textual order. C# runs a static constructor once, before
    /// the first access to a static member or the first instance is created. If any
    /// StringTable.GetString or decode call throws here, the runtime wraps it in a
    /// TypeInitializationException, and every later use of the type throws again.
    /// </summary>
    static GrammarParser()
    {
        // Builds the 127 entries in a fixed order, one StringTable.GetString call per entry, from
        // numeric ids that are not in sequence. Each id's position in this list decides the index
        // of its string.
        TokenNames = new string[]
        {
            StringTable.GetString(1522990384),
            StringTable.GetString(1522990368),
            StringTable.GetString(1522990356),
            StringTable.GetString(1522990363),
            StringTable.GetString(1522944367),
            StringTable.GetString(1522990348),
            StringTable.GetString(1522990589),
            StringTable.GetString(1522990567),
            StringTable.GetString(1522990568),
            StringTable.GetString(1522990553),
            StringTable.GetString(1522990543),
            StringTable.GetString(1522990527),
            StringTable.GetString(1522990511),
            StringTable.GetString(1522990494),
            StringTable.GetString(1522990473),
            StringTable.GetString(1522990193),
            StringTable.GetString(1522990203),
            StringTable.GetString(1522990189),
            StringTable.GetString(1522990166),
            StringTable.GetString(1522990148),
            StringTable.GetString(1522990152),
            StringTable.GetString(1522990117),
            StringTable.GetString(1522990121),
            StringTable.GetString(1522990109),
            StringTable.GetString(1522990083),
            StringTable.GetString(1522990320),
            StringTable.GetString(1522990316),
            StringTable.GetString(1522990303),
            StringTable.GetString(1522990279),
            StringTable.GetString(1522990263),
            StringTable.GetString(1522990241),
            StringTable.GetString(1522990224),
            StringTable.GetString(1522990208),
            StringTable.GetString(1522990216),
            StringTable.GetString(1522990974),
            StringTable.GetString(1522990959),
            StringTable.GetString(1522990930),
            StringTable.GetString(1522990924),
            StringTable.GetString(1522990881),
            StringTable.GetString(1522990867),
            StringTable.GetString(1522990856),
            StringTable.GetString(1522991099),
            StringTable.GetString(1522991080),
            StringTable.GetString(1522991065),
            StringTable.GetString(1522991055),
            StringTable.GetString(1522991024),
            StringTable.GetString(1522991012),
            StringTable.GetString(1522990999),
            StringTable.GetString(1522991002),
            StringTable.GetString(1522990709),
            StringTable.GetString(1522990714),
            StringTable.GetString(1522990702),
            StringTable.GetString(1522990680),
            StringTable.GetString(1522990645),
            StringTable.GetString(1522990639),
            StringTable.GetString(1522990599),
            StringTable.GetString(1522990844),
            StringTable.GetString(1522990804),
            StringTable.GetString(1522990784),
            StringTable.GetString(1522990768),
            StringTable.GetString(1522990776),
            StringTable.GetString(1522990767),
            StringTable.GetString(1522990738),
            StringTable.GetString(1522990727),
            StringTable.GetString(1522989415),
            StringTable.GetString(1522989418),
            StringTable.GetString(1522989394),
            StringTable.GetString(1522989388),
            StringTable.GetString(1522989360),
            StringTable.GetString(1522989346),
            StringTable.GetString(1522989334),
            StringTable.GetString(1522989342),
            StringTable.GetString(1522989326),
            StringTable.GetString(1522989566),
            StringTable.GetString(1522989545),
            StringTable.GetString(1522989529),
            StringTable.GetString(1522989519),
            StringTable.GetString(1522989503),
            StringTable.GetString(1522989473),
            StringTable.GetString(1522989457),
            StringTable.GetString(1522989444),
            StringTable.GetString(1522989174),
            StringTable.GetString(1522989182),
            StringTable.GetString(1522989155),
            StringTable.GetString(1522989163),
            StringTable.GetString(1522989148),
            StringTable.GetString(1522989135),
            StringTable.GetString(1522989117),
            StringTable.GetString(1522989100),
            StringTable.GetString(1522989073),
            StringTable.GetString(1522989057),
            StringTable.GetString(1522989300),
            StringTable.GetString(1522989285),
            StringTable.GetString(1522989294),
            StringTable.GetString(1522989270),
            StringTable.GetString(1522989253),
            StringTable.GetString(1522989256),
            StringTable.GetString(1522989247),
            StringTable.GetString(1522989216),
            StringTable.GetString(1522989224),
            StringTable.GetString(1522989209),
            StringTable.GetString(1522989193),
            StringTable.GetString(1522989939),
            StringTable.GetString(1522989922),
            StringTable.GetString(1522989910),
            StringTable.GetString(1522989889),
            StringTable.GetString(1522989876),
            StringTable.GetString(1522989862),
            StringTable.GetString(1522989840),
            StringTable.GetString(1522989827),
            StringTable.GetString(1522989835),
            StringTable.GetString(1522990079),
            StringTable.GetString(1522990055),
            StringTable.GetString(1522990036),
            StringTable.GetString(1522990046),
            StringTable.GetString(1522990031),
            StringTable.GetString(1522990012),
            StringTable.GetString(1522989984),
            StringTable.GetString(1522989980),
            StringTable.GetString(1522989965),
            StringTable.GetString(1522989680),
            StringTable.GetString(1522989671),
            StringTable.GetString(1522989679),
            StringTable.GetString(1522989649),
            StringTable.GetString(1522989659),
            StringTable.GetString(1522989645),
            StringTable.GetString(1522989616)
        };
        // Lists fourteen row sources, of which only entries 0, 10 and 11 call GetString, and 10
        // and 11 use the same id. The other eleven rows are passed as string.Empty rather than
        // null, so every element of the array is a non-null string.
        Dfa1TransitionStrings = new string[]
        {
            StringTable.GetString(1522989605),
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            StringTable.GetString(1522989782),
            StringTable.GetString(1522989782),
            string.Empty,
            string.Empty
        };
        // Both tables decode the same id through two separate DecodeShortRuns calls.
        Dfa1Eot = FiniteStateMatcher.DecodeShortRuns(StringTable.GetString(1522989747));
        Dfa1Eof = FiniteStateMatcher.DecodeShortRuns(StringTable.GetString(1522989747));
        // Min and Max use DecodeCharRuns, and the assignment targets confirm the results are
        // char[] rather than short[].
        Dfa1Min = FiniteStateMatcher.DecodeCharRuns(StringTable.GetString(1522989732));
        Dfa1Max = FiniteStateMatcher.DecodeCharRuns(StringTable.GetString(1522989725));
        // Accept and Special follow the same pattern, each decoded from its own id.
        Dfa1Accept = FiniteStateMatcher.DecodeShortRuns(StringTable.GetString(1522989706));
        Dfa1Special = FiniteStateMatcher.DecodeShortRuns(StringTable.GetString(1522988367));
        // Reads Dfa1TransitionStrings, so it must come after that array is assigned. Moved above
        // that assignment, it would receive null, because a static reference field holds null
        // until it is set.
        Dfa1Transition = FiniteStateMatcher.DecodeShortRunsArray(Dfa1TransitionStrings);
        // Four row sources: the first two share id 1522988348, and the last two are empty strings.
        Dfa2TransitionStrings = new string[]
        {
            StringTable.GetString(1522988348),
            StringTable.GetString(1522988348),
            string.Empty,
            string.Empty
        };
        // Id 1522943660 is also the Eot and Eof source for Dfa3 and Dfa5, so all six of these
        // arrays start from the same text.
        Dfa2Eot = FiniteStateMatcher.DecodeShortRuns(StringTable.GetString(1522943660));
        Dfa2Eof = FiniteStateMatcher.DecodeShortRuns(StringTable.GetString(1522943660));
        // The Min and Max ids used here appear in no other group.
        Dfa2Min = FiniteStateMatcher.DecodeCharRuns(StringTable.GetString(1522988313));
        Dfa2Max = FiniteStateMatcher.DecodeCharRuns(StringTable.GetString(1522988302));
        // This Accept id differs from the one Dfa3 and Dfa5 share, 1522942327. That is one of the
        // places where Dfa2 departs from those groups.
        Dfa2Accept = FiniteStateMatcher.DecodeShortRuns(StringTable.GetString(1522988543));
        // Special id 1522942304 is shared with Dfa3 and Dfa5.
        Dfa2Special = FiniteStateMatcher.DecodeShortRuns(StringTable.GetString(1522942304));
        // Depends on Dfa2TransitionStrings from the assignment above and must stay after it.
        Dfa2Transition = FiniteStateMatcher.DecodeShortRunsArray(Dfa2TransitionStrings);
        // Uses the same two-non-empty-then-two-empty layout as Dfa2, but with id 1522988520, which
        // Dfa5's row list repeats exactly.
        Dfa3TransitionStrings = new string[]
        {
            StringTable.GetString(1522988520),
            StringTable.GetString(1522988520),
            string.Empty,
            string.Empty
        };
        // Every id from here to Dfa3Special also appears in the Dfa5 block: 1522943660 for both
        // end tables, 1522988493 and 1522988466 for Min and Max, 1522942327 for Accept and
        // 1522942304 for Special.
        Dfa3Eot = FiniteStateMatcher.DecodeShortRuns(StringTable.GetString(1522943660));
        Dfa3Eof = FiniteStateMatcher.DecodeShortRuns(StringTable.GetString(1522943660));
        Dfa3Min = FiniteStateMatcher.DecodeCharRuns(StringTable.GetString(1522988493));
        Dfa3Max = FiniteStateMatcher.DecodeCharRuns(StringTable.GetString(1522988466));
        Dfa3Accept = FiniteStateMatcher.DecodeShortRuns(StringTable.GetString(1522942327));
        Dfa3Special = FiniteStateMatcher.DecodeShortRuns(StringTable.GetString(1522942304));
        // Must follow the Dfa3TransitionStrings assignment, which it reads.
        Dfa3Transition = FiniteStateMatcher.DecodeShortRunsArray(Dfa3TransitionStrings);
        // Eleven row sources, with GetString only at positions 0, 3 and 8, each with a distinct
        // id. The eight empty rows are string.Empty.
        Dfa4TransitionStrings = new string[]
        {
            StringTable.GetString(1522988451),
            string.Empty,
            string.Empty,
            StringTable.GetString(1522988156),
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            StringTable.GetString(1522988113),
            string.Empty,
            string.Empty
        };
        // Eot and Eof again share one id, 1522988098, which is unique to Dfa4.
        Dfa4Eot = FiniteStateMatcher.DecodeShortRuns(StringTable.GetString(1522988098));
        Dfa4Eof = FiniteStateMatcher.DecodeShortRuns(StringTable.GetString(1522988098));
        // Dfa4's Min and Max come from ids of their own.
        Dfa4Min = FiniteStateMatcher.DecodeCharRuns(StringTable.GetString(1522988087));
        Dfa4Max = FiniteStateMatcher.DecodeCharRuns(StringTable.GetString(1522988052));
        // Accept and Special are likewise Dfa4-only ids.
        Dfa4Accept = FiniteStateMatcher.DecodeShortRuns(StringTable.GetString(1522988277));
        Dfa4Special = FiniteStateMatcher.DecodeShortRuns(StringTable.GetString(1522988230));
        // Reads the eleven-entry Dfa4TransitionStrings and must stay after it.
        Dfa4Transition = FiniteStateMatcher.DecodeShortRunsArray(Dfa4TransitionStrings);
        // This row list is value-for-value the same as Dfa3's: two entries with id 1522988520,
        // then two empty strings.
        Dfa5TransitionStrings = new string[]
        {
            StringTable.GetString(1522988520),
            StringTable.GetString(1522988520),
            string.Empty,
            string.Empty
        };
        // Matches the Dfa3 block's ids line for line.
        Dfa5Eot = FiniteStateMatcher.DecodeShortRuns(StringTable.GetString(1522943660));
        Dfa5Eof = FiniteStateMatcher.DecodeShortRuns(StringTable.GetString(1522943660));
        Dfa5Min = FiniteStateMatcher.DecodeCharRuns(StringTable.GetString(1522988493));
        Dfa5Max = FiniteStateMatcher.DecodeCharRuns(StringTable.GetString(1522988466));
        Dfa5Accept = FiniteStateMatcher.DecodeShortRuns(StringTable.GetString(1522942327));
        Dfa5Special = FiniteStateMatcher.DecodeShortRuns(StringTable.GetString(1522942304));
        // Reads Dfa5TransitionStrings, assigned just above.
        Dfa5Transition = FiniteStateMatcher.DecodeShortRunsArray(Dfa5TransitionStrings);
        // Each literal here is a non-negative long cast to ulong, which keeps the value unchanged.
        // The first word 4756408446435201280 also opens Mask016, Mask060, Mask080, AssignToken and
        // DottedPrefix, the last with 2 added.
        Mask001 = new GrammarSymbol(new ulong[] {(ulong)4756408446435201280L, (ulong)9012233111633920L});
        // A single-element array holding 2. Dozens of fields below reuse this exact value.
        Mask002 = new GrammarSymbol(new ulong[] {(ulong)2L});
        // Mask003 through Mask007 receive five separate arrays with identical values.
        Mask003 = new GrammarSymbol(new ulong[] {(ulong)6053605669996954882L, (ulong)2036474297787122728L});
        Mask004 = new GrammarSymbol(new ulong[] {(ulong)6053605669996954882L, (ulong)2036474297787122728L});
        Mask005 = new GrammarSymbol(new ulong[] {(ulong)6053605669996954882L, (ulong)2036474297787122728L});
        Mask006 = new GrammarSymbol(new ulong[] {(ulong)6053605669996954882L, (ulong)2036474297787122728L});
        Mask007 = new GrammarSymbol(new ulong[] {(ulong)6053605669996954882L, (ulong)2036474297787122728L});
        Mask008 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask009 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask010 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask011 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask012 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask013 = new GrammarSymbol(new ulong[] {(ulong)2L});
        // Pairs 2305843009213693952 (2^61) with 17179869184 (2^34). Mask014, Mask015 and many
        // later fields use this pair.
        Mask014 = new GrammarSymbol(new ulong[] {(ulong)2305843009213693952L, (ulong)17179869184L});
        Mask015 = new GrammarSymbol(new ulong[] {(ulong)2305843009213693952L, (ulong)17179869184L});
        // The second word is 2147483648 (2^31) above Mask001's: 9012233111633920 + 2147483648 =
        // 9012235259117568. The first word is unchanged.
        Mask016 = new GrammarSymbol(new ulong[] {(ulong)4756408446435201280L, (ulong)9012235259117568L});
        Mask017 = new GrammarSymbol(new ulong[] {(ulong)4756408446435201280L, (ulong)9012235259117568L});
        // A zero first word followed by 2147483648, the same amount that separates Mask016's
        // second word from Mask001's.
        Mask018 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)2147483648L});
        Mask019 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask020 = new GrammarSymbol(new ulong[] {(ulong)2305843009213693952L, (ulong)17179869184L});
        Mask021 = new GrammarSymbol(new ulong[] {(ulong)2305843009213693952L, (ulong)17179869184L});
        Mask022 = new GrammarSymbol(new ulong[] {(ulong)4756408446435201280L, (ulong)9012235259117568L});
        Mask023 = new GrammarSymbol(new ulong[] {(ulong)4756408446435201280L, (ulong)9012235259117568L});
        Mask024 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)2147483648L});
        Mask025 = new GrammarSymbol(new ulong[] {(ulong)2L});
        // Pairs 2^45 (35184372088832) with 2^34, the same value used by Mask084, Mask164 and
        // Mask241.
        Mask026 = new GrammarSymbol(new ulong[] {(ulong)35184372088832L, (ulong)17179869184L});
        Mask027 = new GrammarSymbol(new ulong[] {(ulong)35184372088832L, (ulong)17179869184L});
        Mask028 = new GrammarSymbol(new ulong[] {(ulong)2305843009213693952L, (ulong)17179869184L});
        Mask029 = new GrammarSymbol(new ulong[] {(ulong)2305843009213693952L, (ulong)17179869184L});
        Mask030 = new GrammarSymbol(new ulong[] {(ulong)4756408446435201280L, (ulong)9012235259117568L});
        Mask031 = new GrammarSymbol(new ulong[] {(ulong)4756408446435201280L, (ulong)9012235259117568L});
        Mask032 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)2147483648L});
        Mask033 = new GrammarSymbol(new ulong[] {(ulong)2L});
        // The first word is 2^61 + 2^45: 2305843009213693952 + 35184372088832 =
        // 2305878193585782784. The second is 2^34 + 270337 = 17180139521.
        Mask034 = new GrammarSymbol(new ulong[] {(ulong)2305878193585782784L, (ulong)17180139521L});
        Mask035 = new GrammarSymbol(new ulong[] {(ulong)2305878193585782784L, (ulong)17180139521L});
        // A single element holding 2^61. It differs from Mask014 by having no second element at
        // all, not a zero one.
        Mask036 = new GrammarSymbol(new ulong[] {(ulong)2305843009213693952L});
        // Mask037 through Mask040 are identical pairs.
        Mask037 = new GrammarSymbol(new ulong[] {(ulong)5765232357299716352L, (ulong)2018459830557114400L});
        Mask038 = new GrammarSymbol(new ulong[] {(ulong)5765232357299716352L, (ulong)2018459830557114400L});
        Mask039 = new GrammarSymbol(new ulong[] {(ulong)5765232357299716352L, (ulong)2018459830557114400L});
        Mask040 = new GrammarSymbol(new ulong[] {(ulong)5765232357299716352L, (ulong)2018459830557114400L});
        Mask041 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask042 = new GrammarSymbol(new ulong[] {(ulong)2L});
        // Mask043 and Mask044 have a zero first word.
        Mask043 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)8881992368128L});
        Mask044 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)8881992368128L});
        // The second word is 2^36 + 2^34: 68719476736 + 17179869184 = 85899345920.
        Mask045 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)85899345920L});
        Mask046 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)85899345920L});
        Mask047 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask048 = new GrammarSymbol(new ulong[] {(ulong)2305843009213693952L, (ulong)17179869184L});
        Mask049 = new GrammarSymbol(new ulong[] {(ulong)2305843009213693952L, (ulong)17179869184L});
        // Mask050's second word is the base from which the ListRule, SubqueryHead and
        // Mask309-family second words differ by fixed amounts.
        Mask050 = new GrammarSymbol(new ulong[] {(ulong)5765236755346227456L, (ulong)847176020295713L});
        Mask051 = new GrammarSymbol(new ulong[] {(ulong)5765236755346227456L, (ulong)847176020295713L});
        Mask052 = new GrammarSymbol(new ulong[] {(ulong)2L});
        // Mask053 and Mask054 are the only fields with this pair.
        Mask053 = new GrammarSymbol(new ulong[] {(ulong)3458817290381820160L, (ulong)1152921521786716160L});
        Mask054 = new GrammarSymbol(new ulong[] {(ulong)3458817290381820160L, (ulong)1152921521786716160L});
        Mask055 = new GrammarSymbol(new ulong[] {(ulong)2305843009213693952L, (ulong)17179869184L});
        // The second word is exactly 2^60 (1152921504606846976). ChoiceSepRuleOmega2 repeats this
        // whole pair.
        Mask056 = new GrammarSymbol(new ulong[] {(ulong)1152974281168126208L, (ulong)1152921504606846976L});
        Mask057 = new GrammarSymbol(new ulong[] {(ulong)2305843009213693952L, (ulong)17179869184L});
        Mask058 = new GrammarSymbol(new ulong[] {(ulong)2305843009213693952L, (ulong)17179869184L});
        Mask059 = new GrammarSymbol(new ulong[] {(ulong)2305843009213693952L, (ulong)17179869184L});
        // The second word is 4 above Mask016's: 9012235259117568 + 4 = 9012235259117572.
        Mask060 = new GrammarSymbol(new ulong[] {(ulong)4756408446435201280L, (ulong)9012235259117572L});
        Mask061 = new GrammarSymbol(new ulong[] {(ulong)4756408446435201280L, (ulong)9012235259117572L});
        // Mask018's value plus 4 in the second word: 2147483648 + 4 = 2147483652.
        Mask062 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)2147483652L});
        Mask063 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)2147483652L});
        Mask064 = new GrammarSymbol(new ulong[] {(ulong)2L});
        // A single element holding only 2^45.
        Mask065 = new GrammarSymbol(new ulong[] {(ulong)35184372088832L});
        Mask066 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask067 = new GrammarSymbol(new ulong[] {(ulong)2305843009213693952L, (ulong)17179869184L});
        Mask068 = new GrammarSymbol(new ulong[] {(ulong)2305843009213693952L, (ulong)17179869184L});
        Mask069 = new GrammarSymbol(new ulong[] {(ulong)4756408446435201280L, (ulong)9012235259117568L});
        Mask070 = new GrammarSymbol(new ulong[] {(ulong)4756408446435201280L, (ulong)9012235259117568L});
        Mask071 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)2147483648L});
        // The pair {2, 17179869184} first appears here. Most fields from PrefixRuleRho onward
        // repeat it.
        Mask072 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask073 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        // The first word is 2^61 + 2^22: 2305843009213693952 + 4194304 = 2305843009217888256.
        Mask074 = new GrammarSymbol(new ulong[] {(ulong)2305843009217888256L, (ulong)17179869184L});
        Mask075 = new GrammarSymbol(new ulong[] {(ulong)2305843009217888256L, (ulong)17179869184L});
        // Mask056's first word with a second word of 2^60 + 2^34: 1152921504606846976 +
        // 17179869184 = 1152921521786716160.
        Mask076 = new GrammarSymbol(new ulong[] {(ulong)1152974281168126208L, (ulong)1152921521786716160L});
        Mask077 = new GrammarSymbol(new ulong[] {(ulong)1152974281168126208L, (ulong)1152921521786716160L});
        Mask078 = new GrammarSymbol(new ulong[] {(ulong)2305843009217888256L, (ulong)17179869184L});
        Mask079 = new GrammarSymbol(new ulong[] {(ulong)2305843009217888256L, (ulong)17179869184L});
        // The second word is 17179869184 (2^34) below Mask016's: 9012235259117568 − 17179869184 =
        // 9012218079248384.
        Mask080 = new GrammarSymbol(new ulong[] {(ulong)4756408446435201280L, (ulong)9012218079248384L});
        Mask081 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)2147483648L});
        Mask082 = new GrammarSymbol(new ulong[] {(ulong)2L});
        // A zero first word and 2^34 alone in the second.
        Mask083 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)17179869184L});
        Mask084 = new GrammarSymbol(new ulong[] {(ulong)35184372088832L, (ulong)17179869184L});
        Mask085 = new GrammarSymbol(new ulong[] {(ulong)2305843009213693952L, (ulong)17179869184L});
        Mask086 = new GrammarSymbol(new ulong[] {(ulong)2305843009213693952L, (ulong)17179869184L});
        // The second word is 2^62 + 2^61 + 2^34 + 2^23, which sums to 6917529044829339648.
        Mask087 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)6917529044829339648L});
        Mask088 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)6917529044829339648L});
        // The same as Mask087's second word plus 2^31: 6917529044829339648 + 2147483648 =
        // 6917529046976823296.
        Mask089 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)6917529046976823296L});
        // The second word is 2^34 + 2^31 = 19327352832.
        Mask090 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)19327352832L});
        Mask091 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask092 = new GrammarSymbol(new ulong[] {(ulong)2305843009213693952L});
        Mask093 = new GrammarSymbol(new ulong[] {(ulong)4756408446435201280L, (ulong)9012235259117568L});
        Mask094 = new GrammarSymbol(new ulong[] {(ulong)4756408446435201280L, (ulong)9012235259117568L});
        Mask095 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)2147483648L});
        Mask096 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask097 = new GrammarSymbol(new ulong[] {(ulong)2L});
        // The second word is 2^49 + 2^41 + 2^34: 562949953421312 + 2199023255552 + 17179869184 =
        // 565166156546048.
        Mask098 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)565166156546048L});
        Mask099 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)565166156546048L});
        // The second word is Mask045's 85899345920 plus 270337, giving 85899616257.
        Mask100 = new GrammarSymbol(new ulong[] {(ulong)35184372088832L, (ulong)85899616257L});
        Mask101 = new GrammarSymbol(new ulong[] {(ulong)35184372088832L, (ulong)85899616257L});
        Mask102 = new GrammarSymbol(new ulong[] {(ulong)35184372088832L, (ulong)85899616257L});
        Mask103 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)68719476736L});
        Mask104 = new GrammarSymbol(new ulong[] {(ulong)2L});
        // A single word 4194306, which is 2^22 + 2.
        Mask105 = new GrammarSymbol(new ulong[] {(ulong)4194306L});
        Mask106 = new GrammarSymbol(new ulong[] {(ulong)35184372088832L, (ulong)17180139521L});
        Mask107 = new GrammarSymbol(new ulong[] {(ulong)35184372088832L, (ulong)17180139521L});
        Mask108 = new GrammarSymbol(new ulong[] {(ulong)4194306L});
        // The second word 270336 is 2^18 + 2^13, one less than the 270337 added in Mask034's
        // second word.
        Mask109 = new GrammarSymbol(new ulong[] {(ulong)35184372088832L, (ulong)270336L});
        // The first word 66 is 64 + 2. Mask114, Mask115 and Mask118 hold only this first word.
        Mask110 = new GrammarSymbol(new ulong[] {(ulong)66L, (ulong)17179869184L});
        Mask111 = new GrammarSymbol(new ulong[] {(ulong)66L, (ulong)17179869184L});
        Mask112 = new GrammarSymbol(new ulong[] {(ulong)35184372088832L, (ulong)17180139521L});
        Mask113 = new GrammarSymbol(new ulong[] {(ulong)35184372088832L, (ulong)17180139521L});
        Mask114 = new GrammarSymbol(new ulong[] {(ulong)66L});
        Mask115 = new GrammarSymbol(new ulong[] {(ulong)66L});
        Mask116 = new GrammarSymbol(new ulong[] {(ulong)35184372088832L, (ulong)17180139521L});
        Mask117 = new GrammarSymbol(new ulong[] {(ulong)35184372088832L, (ulong)17180139521L});
        Mask118 = new GrammarSymbol(new ulong[] {(ulong)66L});
        Mask119 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask120 = new GrammarSymbol(new ulong[] {(ulong)2L});
        // The second word is 2^53 + 2^34: 9007199254740992 + 17179869184 = 9007216434610176.
        Mask121 = new GrammarSymbol(new ulong[] {(ulong)35184372088832L, (ulong)9007216434610176L});
        Mask122 = new GrammarSymbol(new ulong[] {(ulong)35184372088832L, (ulong)9007216434610176L});
        Mask123 = new GrammarSymbol(new ulong[] {(ulong)35184372088832L, (ulong)9007216434610176L});
        // 2^21 in the first word and 2^34 + 2^32 (21474836480) in the second.
        Mask124 = new GrammarSymbol(new ulong[] {(ulong)2097152L, (ulong)21474836480L});
        Mask125 = new GrammarSymbol(new ulong[] {(ulong)2097152L, (ulong)21474836480L});
        // The first word 14988609616834724096 exceeds long.MaxValue. C# types that L-suffixed
        // literal as ulong, so the cast does not change it.
        Mask126 = new GrammarSymbol(new ulong[] {(ulong)14988609616834724096L, (ulong)847191052681217L});
        Mask127 = new GrammarSymbol(new ulong[] {(ulong)14988609616834724096L, (ulong)847191052681217L});
        // The second word is 2^39 + 2^32: 549755813888 + 4294967296 = 554050781184.
        Mask128 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)554050781184L});
        Mask129 = new GrammarSymbol(new ulong[] {(ulong)14988609616834724096L, (ulong)847191052681217L});
        Mask130 = new GrammarSymbol(new ulong[] {(ulong)14988609616834724096L, (ulong)847191052681217L});
        // A zero first word with 2^32 alone in the second. Mask185 repeats it.
        Mask131 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)4294967296L});
        Mask132 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask133 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask134 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask135 = new GrammarSymbol(new ulong[] {(ulong)35184372088832L, (ulong)565166156546048L});
        Mask136 = new GrammarSymbol(new ulong[] {(ulong)35184372088832L, (ulong)17179869184L});
        Mask137 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)565166156546048L});
        Mask138 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)565166156546048L});
        Mask139 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)68719476736L});
        Mask140 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)68719476736L});
        Mask141 = new GrammarSymbol(new ulong[] {(ulong)2L});
        // A single element equal to Mask074's first word, with no second element.
        Mask142 = new GrammarSymbol(new ulong[] {(ulong)2305843009217888256L});
        Mask143 = new GrammarSymbol(new ulong[] {(ulong)1152974281168126208L, (ulong)1152921521786716160L});
        Mask144 = new GrammarSymbol(new ulong[] {(ulong)1152974281168126208L, (ulong)1152921521786716160L});
        Mask145 = new GrammarSymbol(new ulong[] {(ulong)2305843009217888256L});
        AssignToken = new GrammarSymbol(new ulong[] {(ulong)4756408446435201280L, (ulong)9012235259117568L});
        ValueToken = new GrammarSymbol(new ulong[] {(ulong)4756408446435201280L, (ulong)9012235259117568L});
        Mask148 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)2147483648L});
        Mask149 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask150 = new GrammarSymbol(new ulong[] {(ulong)2L});
        // 2 paired with 2^36, the same value FunctionHead holds.
        Mask151 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)68719476736L});
        DottedPrefix = new GrammarSymbol(new ulong[] {(ulong)4756408446435201282L, (ulong)9012233111633920L});
        Mask153 = new GrammarSymbol(new ulong[] {(ulong)4756408446435201282L, (ulong)9012233111633920L});
        FunctionHead = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)68719476736L});
        NegationToken = new GrammarSymbol(new ulong[] {(ulong)35184372088832L, (ulong)9007199254740992L});
        // A single element holding 2^21.
        Mask156 = new GrammarSymbol(new ulong[] {(ulong)2097152L});
        Mask157 = new GrammarSymbol(new ulong[] {(ulong)17294452900926330114L, (ulong)9854390307422209L});
        RangeUpper = new GrammarSymbol(new ulong[] {(ulong)17294452900926330114L, (ulong)9854390307422209L});
        // A single word 274877906946, which is 2^38 + 2.
        Mask159 = new GrammarSymbol(new ulong[] {(ulong)274877906946L});
        CastOperand = new GrammarSymbol(new ulong[] {(ulong)2L});
        SubqueryHead = new GrammarSymbol(new ulong[] {(ulong)5765236755346227458L, (ulong)847173872812065L});
        Mask162 = new GrammarSymbol(new ulong[] {(ulong)5765236755346227458L, (ulong)847173872812065L});
        Mask163 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask164 = new GrammarSymbol(new ulong[] {(ulong)35184372088832L, (ulong)17179869184L});
        Mask165 = new GrammarSymbol(new ulong[] {(ulong)35184372088832L, (ulong)17179869184L});
        GroupDash = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        GroupUpper = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask168 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask169 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        ArgumentHead = new GrammarSymbol(new ulong[] {(ulong)17294452626048423170L, (ulong)9854390307422209L});
        Mask171 = new GrammarSymbol(new ulong[] {(ulong)14988609616834724096L, (ulong)847191052681217L});
        AddRuleBeta = new GrammarSymbol(new ulong[] {(ulong)2L});
        ListRuleGamma = new GrammarSymbol(new ulong[] {(ulong)5765236755346227456L, (ulong)847261919641633L});
        ListRuleDelta = new GrammarSymbol(new ulong[] {(ulong)5765236755346227456L, (ulong)847261919641633L});
        Mask175 = new GrammarSymbol(new ulong[] {(ulong)5765236755346227456L, (ulong)847244739772449L});
        StatementRuleZeta = new GrammarSymbol(new ulong[] {(ulong)5765236755346227456L, (ulong)847261919641633L});
        Mask177 = new GrammarSymbol(new ulong[] {(ulong)5765236755346227456L, (ulong)847261919641633L});
        Mask178 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask179 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        TermRuleKappa = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        GroupRuleLambda = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask182 = new GrammarSymbol(new ulong[] {(ulong)2L});
        SequenceRuleNu = new GrammarSymbol(new ulong[] {(ulong)17294452626048423168L, (ulong)9854394602389505L});
        Mask184 = new GrammarSymbol(new ulong[] {(ulong)17294452626048423168L, (ulong)9854394602389505L});
        Mask185 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)4294967296L});
        ItemRulePi = new GrammarSymbol(new ulong[] {(ulong)2L});
        PrefixRuleRho = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask188 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask189 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        CountRuleUpsilon = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        LiteralRulePhi = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        CallRuleChi = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        StringRulePsi = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        NameRuleOmega = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask195 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        ClassRuleBeta2 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask197 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        WildcardRuleDelta2 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        AnchorRuleEpsilon2 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask200 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask201 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        CondRuleTheta2 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        CaseRuleIota2 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        CommentRuleKappa2 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask205 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        ModeRuleMu2 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        OptionalRuleNu2 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        LabelRuleXi2 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        GuardRuleOmicron2 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        BracketRulePi2 = new GrammarSymbol(new ulong[] {(ulong)14988609616834724096L, (ulong)847195347648513L});
        Mask211 = new GrammarSymbol(new ulong[] {(ulong)14988609616834724096L, (ulong)847195347648513L});
        BracketEndRuleSigma2 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        BraceRuleTau2 = new GrammarSymbol(new ulong[] {(ulong)14988609616834724096L, (ulong)847192126423041L});
        Mask214 = new GrammarSymbol(new ulong[] {(ulong)14988609616834724096L, (ulong)847192126423041L});
        Mask215 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask216 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        ChoiceRulePsi2 = new GrammarSymbol(new ulong[] {(ulong)8796093022210L, (ulong)70385940824064L});
        ChoiceSepRuleOmega2 = new GrammarSymbol(new ulong[] {(ulong)1152974281168126208L, (ulong)1152921504606846976L});
        ChoiceTailRuleAlpha3 = new GrammarSymbol(new ulong[] {(ulong)8796093022210L, (ulong)70385940824064L});
        TermHeadRuleBeta3 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask221 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        ExprHeadRuleDelta3 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask223 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask224 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask225 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        // Mask226 is {2}, while Mask227 is the single word 2^45 + 2^8 = 35184372089088.
        Mask226 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask227 = new GrammarSymbol(new ulong[] {(ulong)35184372089088L});
        // Mask228, Mask229, Mask230 and Mask232 take Mask056's first word plus 2 and Mask076's
        // second word.
        Mask228 = new GrammarSymbol(new ulong[] {(ulong)1152974281168126210L, (ulong)1152921521786716160L});
        Mask229 = new GrammarSymbol(new ulong[] {(ulong)1152974281168126210L, (ulong)1152921521786716160L});
        Mask230 = new GrammarSymbol(new ulong[] {(ulong)1152974281168126210L, (ulong)1152921521786716160L});
        Mask231 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask232 = new GrammarSymbol(new ulong[] {(ulong)1152974281168126210L, (ulong)1152921521786716160L});
        Mask233 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        // A zero first word with 2^60 alone in the second.
        Mask234 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)1152921504606846976L});
        Mask235 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)1152921504606846976L});
        Mask236 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask237 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask238 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask239 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask240 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask241 = new GrammarSymbol(new ulong[] {(ulong)35184372088832L, (ulong)17179869184L});
        Mask242 = new GrammarSymbol(new ulong[] {(ulong)35184372088832L, (ulong)17179869184L});
        // Mask243 and Mask244 are the only fields with this pair.
        Mask243 = new GrammarSymbol(new ulong[] {(ulong)563001778241538L, (ulong)1116691496960L});
        Mask244 = new GrammarSymbol(new ulong[] {(ulong)563001778241538L, (ulong)1116691496960L});
        // The first word is 2^45 + 2. The second is 2^41 + 2^34 = 2216203124736, matching
        // Mask098's second word minus its 2^49 part.
        Mask245 = new GrammarSymbol(new ulong[] {(ulong)35184372088834L, (ulong)2216203124736L});
        Mask246 = new GrammarSymbol(new ulong[] {(ulong)35184372088834L, (ulong)2216203124736L});
        Mask247 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask248 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask249 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        GroupOpenSymbol = new GrammarSymbol(new ulong[] {(ulong)35184372089088L, (ulong)1152921521786716160L});
        GroupSeparator = new GrammarSymbol(new ulong[] {(ulong)35184372089088L, (ulong)1152921521786716160L});
        // A zero first word with 2^30 alone in the second.
        Mask252 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)1073741824L});
        Mask253 = new GrammarSymbol(new ulong[] {(ulong)2L});
        AlternationStartTerm = new GrammarSymbol(new ulong[] {(ulong)39582418599936L, (ulong)9007199254740992L});
        // A single element holding 2^45, the same as Mask065 and TermGroupStart.
        Mask255 = new GrammarSymbol(new ulong[] {(ulong)35184372088832L});
        AlternationDashItem = new GrammarSymbol(new ulong[] {(ulong)2L});
        AlternationStarItem = new GrammarSymbol(new ulong[] {(ulong)1154100181074968832L, (ulong)1152921526081716224L});
        AlternationSeparator = new GrammarSymbol(new ulong[] {(ulong)1154100181074968832L, (ulong)1152921526081716224L});
        // 2^22 in the first word and 2^34 + 2^32 in the second. Mask263, TermNestedBody and
        // TermArrowBody repeat it.
        Mask259 = new GrammarSymbol(new ulong[] {(ulong)4194304L, (ulong)21474836480L});
        AlternationInnerSeparator = new GrammarSymbol(new ulong[] {(ulong)4194304L, (ulong)17179869184L});
        AlternationArrowItem = new GrammarSymbol(new ulong[] {(ulong)1154100181074968832L, (ulong)1152921521786748928L});
        AlternationArrowSeparator = new GrammarSymbol(new ulong[] {(ulong)1154100181074968832L, (ulong)1152921521786748928L});
        Mask263 = new GrammarSymbol(new ulong[] {(ulong)4194304L, (ulong)21474836480L});
        AlternationEndSeparator = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)21474836480L});
        AlternationCloseSymbol = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask266 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask267 = new GrammarSymbol(new ulong[] {(ulong)2L});
        TermGroupStart = new GrammarSymbol(new ulong[] {(ulong)35184372088832L});
        Mask269 = new GrammarSymbol(new ulong[] {(ulong)2L});
        TermRepeatStart = new GrammarSymbol(new ulong[] {(ulong)4398046511104L});
        TermRepeatStar = new GrammarSymbol(new ulong[] {(ulong)1154100181074968832L, (ulong)1152921526081716224L});
        Mask272 = new GrammarSymbol(new ulong[] {(ulong)1154100181074968832L, (ulong)1152921526081716224L});
        TermNestedBody = new GrammarSymbol(new ulong[] {(ulong)4194304L, (ulong)21474836480L});
        TermNestedSeparator = new GrammarSymbol(new ulong[] {(ulong)4194304L, (ulong)17179869184L});
        Mask275 = new GrammarSymbol(new ulong[] {(ulong)1154100181074968832L, (ulong)1152921521786748928L});
        TermArrowSeparator = new GrammarSymbol(new ulong[] {(ulong)1154100181074968832L, (ulong)1152921521786748928L});
        TermArrowBody = new GrammarSymbol(new ulong[] {(ulong)4194304L, (ulong)21474836480L});
        Mask278 = new GrammarSymbol(new ulong[] {(ulong)0L, (ulong)21474836480L});
        Mask279 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask280 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask281 = new GrammarSymbol(new ulong[] {(ulong)2L});
        TermFiftyItem = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask283 = new GrammarSymbol(new ulong[] {(ulong)2L});
        RangeStartItem = new GrammarSymbol(new ulong[] {(ulong)2097154L});
        Mask285 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask286 = new GrammarSymbol(new ulong[] {(ulong)2L});
        RefOperand = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask288 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask289 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        TagOperand = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        TopOperand = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask292 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask293 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask294 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        InOperand = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        IsOperand = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        VarOperand = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        OrOperand = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask299 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        ArgbOperand = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask301 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask302 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask303 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask304 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask305 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask306 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask307 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask308 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        // The second word is 2^34 + 2^31 above Mask050's: 847176020295713 + 19327352832 =
        // 847195347648545.
        Mask309 = new GrammarSymbol(new ulong[] {(ulong)5765236755346227456L, (ulong)847195347648545L});
        Mask310 = new GrammarSymbol(new ulong[] {(ulong)5765236755346227456L, (ulong)847195347648545L});
        // The second word is 2^34 below Mask309's: 847195347648545 − 17179869184 =
        // 847178167779361. Mask314 and Mask315 repeat this pair.
        Mask311 = new GrammarSymbol(new ulong[] {(ulong)5765236755346227456L, (ulong)847178167779361L});
        Mask312 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask313 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask314 = new GrammarSymbol(new ulong[] {(ulong)5765236755346227456L, (ulong)847178167779361L});
        Mask315 = new GrammarSymbol(new ulong[] {(ulong)5765236755346227456L, (ulong)847178167779361L});
        Mask316 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        // The second word is 2^31 + 2^30 below Mask311's: 847178167779361 − 3221225472 =
        // 847174946553889.
        Mask317 = new GrammarSymbol(new ulong[] {(ulong)5765236755346227456L, (ulong)847174946553889L});
        Mask318 = new GrammarSymbol(new ulong[] {(ulong)5765236755346227456L, (ulong)847174946553889L});
        Mask319 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask320 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        // Mask321 and Mask322 break the run of pairs with the single-element array {2}.
        Mask321 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask322 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask323 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask324 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask325 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask326 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask327 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask328 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        AddOperand = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask330 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask331 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        EndOperand = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask333 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        GetOperand = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask335 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        KeyOperand = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        LetOperand = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask338 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask339 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        Mask340 = new GrammarSymbol(new ulong[] {(ulong)2L, (ulong)17179869184L});
        // The last twenty-one fields, from Mask341 through Mask361, are all constructed from the
        // single-element array {2}.
        Mask341 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask342 = new GrammarSymbol(new ulong[] {(ulong)2L});
        TokenTy = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask344 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask345 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask346 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask347 = new GrammarSymbol(new ulong[] {(ulong)2L});
        TokenEnd = new GrammarSymbol(new ulong[] {(ulong)2L});
        TokenFor = new GrammarSymbol(new ulong[] {(ulong)2L});
        TokenGet = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask351 = new GrammarSymbol(new ulong[] {(ulong)2L});
        TokenKey = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask353 = new GrammarSymbol(new ulong[] {(ulong)2L});
        TokenMap = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask355 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask356 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask357 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask358 = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask359 = new GrammarSymbol(new ulong[] {(ulong)2L});
        TokenRed = new GrammarSymbol(new ulong[] {(ulong)2L});
        Mask361 = new GrammarSymbol(new ulong[] {(ulong)2L});
    }
}
