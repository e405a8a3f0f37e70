internal sealed partial class ExpressionParser : NodeAdapter
{
    /// <summary>
    /// Shared by every ExpressionParser instance. Because it is static readonly, the array
    /// reference can be assigned only during type initialization, but its elements stay writable,
    /// so a write to one slot is seen by all parsers at once.
    /// </summary>
    private static readonly string[] memberNames;

    /// <summary>
    /// First of five groups, Dfa1 to Dfa5, that each declare the same eight arrays in the same
    /// order: an encoded string array, four short arrays, two char arrays and one jagged short
    /// table. They are separate fields, so nothing in these declarations ties their lengths
    /// together, and an edit to one array of a group has to keep that group's arrays consistent by
    /// hand.
    /// </summary>
    private static readonly string[] Dfa1Encoded;

    /// <summary>
    /// Entries are short, so each holds a value from -32768 to 32767, and any value loaded into
    /// this array or its Eof, Accept and Special siblings has to fit that range.
    /// </summary>
    private static readonly short[] Dfa1Eot;

    private static readonly short[] Dfa1Eof;

    /// <summary>
    /// char entries span 0 to 65535, one UTF-16 code unit each, so a value that needs more than one
    /// code unit, such as a supplementary character, cannot be held in a single entry of Min or
    /// Max.
    /// </summary>
    private static readonly char[] Dfa1Min;

    private static readonly char[] Dfa1Max;

    private static readonly short[] Dfa1Accept;

    private static readonly short[] Dfa1Special;

    /// <summary>
    /// A jagged array: each row is its own short[] and rows may differ in length or be left null,
    /// so indexing into a row assumes that row was allocated and is long enough.
    /// </summary>
    private static readonly short[][] Dfa1Table;

    /// <summary>
    /// Second group, with the same eight-array shape as Dfa1. The same holds for the Dfa3, Dfa4 and
    /// Dfa5 groups below.
    /// </summary>
    private static readonly string[] Dfa2Encoded;

    private static readonly short[] Dfa2Eot;

    private static readonly short[] Dfa2Eof;

    private static readonly char[] Dfa2Min;

    private static readonly char[] Dfa2Max;

    private static readonly short[] Dfa2Accept;

    private static readonly short[] Dfa2Special;

    private static readonly short[][] Dfa2Table;

    private static readonly string[] Dfa3Encoded;

    private static readonly short[] Dfa3Eot;

    private static readonly short[] Dfa3Eof;

    private static readonly char[] Dfa3Min;

    private static readonly char[] Dfa3Max;

    private static readonly short[] Dfa3Accept;

    private static readonly short[] Dfa3Special;

    private static readonly short[][] Dfa3Table;

    private static readonly string[] Dfa4Encoded;

    private static readonly short[] Dfa4Eot;

    private static readonly short[] Dfa4Eof;

    private static readonly char[] Dfa4Min;

    private static readonly char[] Dfa4Max;

    private static readonly short[] Dfa4Accept;

    private static readonly short[] Dfa4Special;

    private static readonly short[][] Dfa4Table;

    private static readonly string[] Dfa5Encoded;

    private static readonly short[] Dfa5Eot;

    private static readonly short[] Dfa5Eof;

    private static readonly char[] Dfa5Min;

    private static readonly char[] Dfa5Max;

    private static readonly short[] Dfa5Accept;

    private static readonly short[] Dfa5Special;

    private static readonly short[][] Dfa5Table;

    /// <summary>
    /// The BitSet2 fields from here on are public static readonly, so there is one set per name,
    /// shared by every parser instance and reachable from any code in the assembly, since the class
    /// itself is internal. readonly fixes only which BitSet2 object each field refers to, and
    /// whether that object's contents can change is up to BitSet2.
    /// </summary>
    public static readonly BitSet2 TokenOpen;

    public static readonly BitSet2 TokenClose;

    public static readonly BitSet2 TokenNumber;

    public static readonly BitSet2 TokenString;

    public static readonly BitSet2 TokenIdentifier;

    public static readonly BitSet2 TokenList;

    public static readonly BitSet2 TokenExpression;

    public static readonly BitSet2 TokenQualifier;

    public static readonly BitSet2 TokenSubquery;

    /// <summary>
    /// ParseRule01 through ParseRule59 form a numbered run of 59 sets with no gaps.
    /// </summary>
    public static readonly BitSet2 ParseRule01;

    public static readonly BitSet2 ParseRule02;

    public static readonly BitSet2 ParseRule03;

    public static readonly BitSet2 ParseRule04;

    public static readonly BitSet2 ParseRule05;

    public static readonly BitSet2 ParseRule06;

    public static readonly BitSet2 ParseRule07;

    public static readonly BitSet2 ParseRule08;

    public static readonly BitSet2 ParseRule09;

    public static readonly BitSet2 ParseRule10;

    public static readonly BitSet2 ParseRule11;

    public static readonly BitSet2 ParseRule12;

    public static readonly BitSet2 ParseRule13;

    public static readonly BitSet2 ParseRule14;

    public static readonly BitSet2 ParseRule15;

    public static readonly BitSet2 ParseRule16;

    public static readonly BitSet2 ParseRule17;

    public static readonly BitSet2 ParseRule18;

    public static readonly BitSet2 ParseRule19;

    public static readonly BitSet2 ParseRule20;

    public static readonly BitSet2 ParseRule21;

    public static readonly BitSet2 ParseRule22;

    public static readonly BitSet2 ParseRule23;

    public static readonly BitSet2 ParseRule24;

    public static readonly BitSet2 ParseRule25;

    public static readonly BitSet2 ParseRule26;

    public static readonly BitSet2 ParseRule27;

    public static readonly BitSet2 ParseRule28;

    public static readonly BitSet2 ParseRule29;

    public static readonly BitSet2 ParseRule30;

    public static readonly BitSet2 ParseRule31;

    public static readonly BitSet2 ParseRule32;

    public static readonly BitSet2 ParseRule33;

    public static readonly BitSet2 ParseRule34;

    public static readonly BitSet2 ParseRule35;

    public static readonly BitSet2 ParseRule36;

    public static readonly BitSet2 ParseRule37;

    public static readonly BitSet2 ParseRule38;

    public static readonly BitSet2 ParseRule39;

    public static readonly BitSet2 ParseRule40;

    public static readonly BitSet2 ParseRule41;

    public static readonly BitSet2 ParseRule42;

    public static readonly BitSet2 ParseRule43;

    public static readonly BitSet2 ParseRule44;

    public static readonly BitSet2 ParseRule45;

    public static readonly BitSet2 ParseRule46;

    public static readonly BitSet2 ParseRule47;

    public static readonly BitSet2 ParseRule48;

    public static readonly BitSet2 ParseRule49;

    public static readonly BitSet2 ParseRule50;

    public static readonly BitSet2 ParseRule51;

    public static readonly BitSet2 ParseRule52;

    public static readonly BitSet2 ParseRule53;

    public static readonly BitSet2 ParseRule54;

    public static readonly BitSet2 ParseRule55;

    public static readonly BitSet2 ParseRule56;

    public static readonly BitSet2 ParseRule57;

    public static readonly BitSet2 ParseRule58;

    public static readonly BitSet2 ParseRule59;

    public static readonly BitSet2 RuleEqualsSign;

    public static readonly BitSet2 RuleSecondOperand;

    public static readonly BitSet2 RuleOperandSeparator;

    public static readonly BitSet2 RuleTrailingUnderscore;

    public static readonly BitSet2 RuleThirdOperand;

    public static readonly BitSet2 RuleSelectStart;

    public static readonly BitSet2 RuleSelectFirstItem;

    public static readonly BitSet2 RuleSelectKeyword;

    public static readonly BitSet2 RuleSelectSecondItem;

    public static readonly BitSet2 RuleSelectBody;

    public static readonly BitSet2 RuleSelectThirdItem;

    public static readonly BitSet2 RuleDeclareEquals;

    public static readonly BitSet2 RuleDeclareBody;

    public static readonly BitSet2 RuleDeclareTerminator;

    public static readonly BitSet2 RuleRangeColon;

    public static readonly BitSet2 RuleRangeStart;

    public static readonly BitSet2 RuleRangeDash;

    public static readonly BitSet2 RuleRangeMiddle;

    public static readonly BitSet2 RuleRangeEquals;

    public static readonly BitSet2 RuleRangeEnd;

    public static readonly BitSet2 RuleRangeItem;

    public static readonly BitSet2 RuleRangeClose;

    public static readonly BitSet2 RuleRangeTerminator;

    public static readonly BitSet2 RuleTermStart;

    public static readonly BitSet2 RuleTermEquals;

    public static readonly BitSet2 RuleTermOperand;

    public static readonly BitSet2 RuleTermBody;

    public static readonly BitSet2 RuleTermTerminator;

    public static readonly BitSet2 RuleTermEnd;

    public static readonly BitSet2 RuleCallStart;

    public static readonly BitSet2 RuleCallOpen;

    public static readonly BitSet2 RuleCallPrefixA;

    public static readonly BitSet2 RuleCallPrefixB;

    public static readonly BitSet2 RuleCallClose;

    public static readonly BitSet2 RuleCallArguments;

    public static readonly BitSet2 RuleCallEnd;

    public static readonly BitSet2 RuleListStart;

    public static readonly BitSet2 RuleListKeyword;

    public static readonly BitSet2 RuleListOpen;

    public static readonly BitSet2 RuleListItem;

    public static readonly BitSet2 ListStartToken;

    public static readonly BitSet2 ElementStartToken;

    public static readonly BitSet2 ListSeparatorToken;

    public static readonly BitSet2 PairOpenToken;

    public static readonly BitSet2 PairSeparatorToken;

    public static readonly BitSet2 PairCloseToken;

    public static readonly BitSet2 AlternateStartToken;

    public static readonly BitSet2 AlternateOptionToken;

    public static readonly BitSet2 AlternateSeparatorToken;

    public static readonly BitSet2 AlternateEndToken;

    public static readonly BitSet2 AlternateNameToken;

    public static readonly BitSet2 NameToken;

    public static readonly BitSet2 GroupOpenToken;

    public static readonly BitSet2 GroupItemToken;

    public static readonly BitSet2 GroupQualifierToken;

    public static readonly BitSet2 GroupBodyToken;

    public static readonly BitSet2 GroupCloseToken;

    public static readonly BitSet2 OptionalOpenToken;

    public static readonly BitSet2 OptionalItemToken;

    public static readonly BitSet2 OptionalBodyToken;

    public static readonly BitSet2 OptionalAltOpenToken;

    public static readonly BitSet2 OptionalAltItemToken;

    public static readonly BitSet2 OptionalAltCloseToken;

    public static readonly BitSet2 RepeatToken;

    public static readonly BitSet2 RepeatItemToken;

    public static readonly BitSet2 TypeNameToken;

    public static readonly BitSet2 DeclarationStartToken;

    public static readonly BitSet2 DeclarationItemToken;

    public static readonly BitSet2 DeclarationSeparatorToken;

    public static readonly BitSet2 DeclarationModifierToken;

    public static readonly BitSet2 DeclarationIntegerToken;

    public static readonly BitSet2 DeclarationUnsignedToken;

    public static readonly BitSet2 DeclarationTailToken;

    public static readonly BitSet2 PrimaryStartToken;

    public static readonly BitSet2 PrimaryOpenToken;

    public static readonly BitSet2 PrimaryItemToken;

    public static readonly BitSet2 PrimaryCloseToken;

    public static readonly BitSet2 MemberAccessToken;

    public static readonly BitSet2 MemberItemToken;

    public static readonly BitSet2 PostfixStartToken;

    public static readonly BitSet2 PostfixEndToken;

    public static readonly BitSet2 PostfixOperatorToken;

    /// <summary>
    /// Like the sets above, each Sync set is a static readonly field, so adding one means both
    /// declaring it and assigning it during type initialization; one that is declared but never
    /// assigned keeps its default value.
    /// </summary>
    public static readonly BitSet2 SyncRuleStart;

    public static readonly BitSet2 SyncRuleEnd;

    public static readonly BitSet2 SyncBlockStart;

    public static readonly BitSet2 SyncBlockEnd;

    public static readonly BitSet2 SyncSequenceStart;

    public static readonly BitSet2 SyncSequenceItem;

    public static readonly BitSet2 SyncSequenceSeparator;

    public static readonly BitSet2 SyncSequenceEnd;

    public static readonly BitSet2 SyncAlternativeStart;

    public static readonly BitSet2 SyncAlternativeEnd;

    public static readonly BitSet2 SyncRepetitionStart;

    public static readonly BitSet2 SyncRepetitionItem;

    public static readonly BitSet2 SyncSetStart;

    public static readonly BitSet2 SyncSetMember;

    public static readonly BitSet2 SyncSetEnd;

    public static readonly BitSet2 SyncRangeStart;

    public static readonly BitSet2 SyncRangeEnd;

    public static readonly BitSet2 SyncTokenStart;

    public static readonly BitSet2 SyncTokenEnd;

    public static readonly BitSet2 SyncAtomStart;

    public static readonly BitSet2 SyncAtomName;

    public static readonly BitSet2 SyncAtomBody;

    public static readonly BitSet2 SyncLiteralStart;

    public static readonly BitSet2 SyncLiteralEnd;

    public static readonly BitSet2 SyncDirectiveStart;

    public static readonly BitSet2 SyncDirectiveBody;

    public static readonly BitSet2 SyncDirectiveEnd;

    public static readonly BitSet2 SyncClassEnd;

    public static readonly BitSet2 SyncReferenceStart;

    public static readonly BitSet2 SyncReferenceEnd;

    public static readonly BitSet2 SyncActionStart;

    /// <summary>
    /// GroupOpenToken2 is a distinct field from GroupOpenToken, so the two may be assigned
    /// different sets.
    /// </summary>
    public static readonly BitSet2 GroupOpenToken2;

    public static readonly BitSet2 StarToken;

    public static readonly BitSet2 BarToken;

    public static readonly BitSet2 ConcatSite;

    public static readonly BitSet2 BacktickToken;

    public static readonly BitSet2 MinusToken;

    /// <summary>
    /// These TokenN fields carry numbers in their names but are not declared in numeric order, so
    /// find one by name rather than by its position in the list.
    /// </summary>
    public static readonly BitSet2 Token20;

    public static readonly BitSet2 Token79;

    public static readonly BitSet2 Token87;

    public static readonly BitSet2 Token31;

    public static readonly BitSet2 Token105;

    public static readonly BitSet2 Token113;

    public static readonly BitSet2 Token44;

    public static readonly BitSet2 Token112;

    public static readonly BitSet2 Token49;

    public static readonly BitSet2 Token21;

    public static readonly BitSet2 Token22;

    public static readonly BitSet2 Token43;

    public static readonly BitSet2 Token62;

    public static readonly BitSet2 Token91;

    public static readonly BitSet2 Token63;

    public static readonly BitSet2 Token86;

    public static readonly BitSet2 Token35;

    public static readonly BitSet2 Token103;

    public static readonly BitSet2 Token88;

    public static readonly BitSet2 Token8;

    public static readonly BitSet2 GroupAtomSite;

    public static readonly BitSet2 Token28;

    public static readonly BitSet2 Token64;

    public static readonly BitSet2 AlternativeSite;

    public static readonly BitSet2 Token96Close;

    public static readonly BitSet2 Token60;

    public static readonly BitSet2 NegatedSite;

    public static readonly BitSet2 Token94;

    public static readonly BitSet2 BarSite;

    public static readonly BitSet2 ClassStartSite;

    public static readonly BitSet2 RangeSite;

    public static readonly BitSet2 ClassEndSite;

    public static readonly BitSet2 FieldListFirstRule;

    public static readonly BitSet2 FieldListRestRule;

    public static readonly BitSet2 JoinHeadRule;

    public static readonly BitSet2 JoinRestRule;

    public static readonly BitSet2 OrderHeadRule;

    public static readonly BitSet2 OrderRestRule;

    public static readonly BitSet2 ValueTermRule;

    public static readonly BitSet2 OrderTailRule;

    public static readonly BitSet2 ColumnTermRule;

    public static readonly BitSet2 AliasTermRule;

    public static readonly BitSet2 OperandTermRule;

    public static readonly BitSet2 ConditionTailRule;

    public static readonly BitSet2 OperandChainRule;

    public static readonly BitSet2 ConditionChainRule;

    public static readonly BitSet2 ColumnSortRule;

    public static readonly BitSet2 SortDirectionRule;

    public static readonly BitSet2 SortEndRule;

    public static readonly BitSet2 OperandColumnRule;

    public static readonly BitSet2 OperandAliasRule;

    public static readonly BitSet2 OperandGroupRule;

    public static readonly BitSet2 OperandNestedRule;

    public static readonly BitSet2 ConditionHeadRule;

    public static readonly BitSet2 ConditionRestRule;

    public static readonly BitSet2 ComparisonColumnRule;

    public static readonly BitSet2 ComparisonOperatorRule;

    public static readonly BitSet2 ComparisonMiddleRule;

    public static readonly BitSet2 ComparisonValueRule;

    public static readonly BitSet2 ListColumnRule;

    public static readonly BitSet2 ListSubqueryRule;

    public static readonly BitSet2 ListCloseRule;

    public static readonly BitSet2 GroupOpenRule;

    public static readonly BitSet2 GroupItemRule;

    public static readonly BitSet2 GroupConditionRule;

    public static readonly BitSet2 GroupCloseRule;

    public static readonly BitSet2 StatementStartRule;

    public static readonly BitSet2 IdentifierRule;

    public static readonly BitSet2 OperatorRule;

    /// <summary>
    /// GroupOpenRule2 is a separate field from GroupOpenRule, and each can refer to its own set.
    /// </summary>
    public static readonly BitSet2 GroupOpenRule2;

    public static readonly BitSet2 GroupSeparatorRule;

    public static readonly BitSet2 ValueStartRule;

    public static readonly BitSet2 SecondaryGroupSeparatorRule;

    public static readonly BitSet2 SecondaryIdentifierRule;

    public static readonly BitSet2 SecondaryGroupCloseRule;

    public static readonly BitSet2 SecondaryValueRule;

    public static readonly BitSet2 ClauseEndRule;

    public static readonly BitSet2 StatementEndRule;

    public static readonly BitSet2 NumberRule;

    public static readonly BitSet2 StringRule;

    public static readonly BitSet2 ParenthesizedStartRule;

    public static readonly BitSet2 ParenthesizedOperatorRule;

    public static readonly BitSet2 BracketStartRule;

    public static readonly BitSet2 BracketOperatorRule;

    public static readonly BitSet2 BracketSeparatorRule;

    public static readonly BitSet2 BracketValueRule;

    public static readonly BitSet2 BracketItemSeparatorRule;

    public static readonly BitSet2 BracketKeyRule;

    public static readonly BitSet2 BracketKeySeparatorRule;

    public static readonly BitSet2 BracketItemValueRule;

    public static readonly BitSet2 BracketEndRule;

    public static readonly BitSet2 BracketStatementEndRule;

    public static readonly BitSet2 ObjectLiteralRule;

    public static readonly BitSet2 BooleanRule;

    public static readonly BitSet2 NullRule;

    public static readonly BitSet2 UndefinedRule;

    public static readonly BitSet2 ArgumentStartRule;

    public static readonly BitSet2 ArgumentSeparatorRule;

    public static readonly BitSet2 ReturnRule;

    /// <summary>
    /// FollowSet01 through FollowSet36 form a numbered run of 36 sets with no gaps.
    /// </summary>
    public static readonly BitSet2 FollowSet01;

    public static readonly BitSet2 FollowSet02;

    public static readonly BitSet2 FollowSet03;

    public static readonly BitSet2 FollowSet04;

    public static readonly BitSet2 FollowSet05;

    public static readonly BitSet2 FollowSet06;

    public static readonly BitSet2 FollowSet07;

    public static readonly BitSet2 FollowSet08;

    public static readonly BitSet2 FollowSet09;

    public static readonly BitSet2 FollowSet10;

    public static readonly BitSet2 FollowSet11;

    public static readonly BitSet2 FollowSet12;

    public static readonly BitSet2 FollowSet13;

    public static readonly BitSet2 FollowSet14;

    public static readonly BitSet2 FollowSet15;

    public static readonly BitSet2 FollowSet16;

    public static readonly BitSet2 FollowSet17;

    public static readonly BitSet2 FollowSet18;

    public static readonly BitSet2 FollowSet19;

    public static readonly BitSet2 FollowSet20;

    public static readonly BitSet2 FollowSet21;

    public static readonly BitSet2 FollowSet22;

    public static readonly BitSet2 FollowSet23;

    public static readonly BitSet2 FollowSet24;

    public static readonly BitSet2 FollowSet25;

    public static readonly BitSet2 FollowSet26;

    public static readonly BitSet2 FollowSet27;

    public static readonly BitSet2 FollowSet28;

    public static readonly BitSet2 FollowSet29;

    public static readonly BitSet2 FollowSet30;

    public static readonly BitSet2 FollowSet31;

    public static readonly BitSet2 FollowSet32;

    public static readonly BitSet2 FollowSet33;

    public static readonly BitSet2 FollowSet34;

    public static readonly BitSet2 FollowSet35;

    public static readonly BitSet2 FollowSet36;

    /// <summary>
    /// ReadRule01 through ReadRule39 form a numbered run of 39 sets with no gaps.
    /// </summary>
    public static readonly BitSet2 ReadRule01;

    public static readonly BitSet2 ReadRule02;

    public static readonly BitSet2 ReadRule03;

    public static readonly BitSet2 ReadRule04;

    public static readonly BitSet2 ReadRule05;

    public static readonly BitSet2 ReadRule06;

    public static readonly BitSet2 ReadRule07;

    public static readonly BitSet2 ReadRule08;

    public static readonly BitSet2 ReadRule09;

    public static readonly BitSet2 ReadRule10;

    public static readonly BitSet2 ReadRule11;

    public static readonly BitSet2 ReadRule12;

    public static readonly BitSet2 ReadRule13;

    public static readonly BitSet2 ReadRule14;

    public static readonly BitSet2 ReadRule15;

    public static readonly BitSet2 ReadRule16;

    public static readonly BitSet2 ReadRule17;

    public static readonly BitSet2 ReadRule18;

    public static readonly BitSet2 ReadRule19;

    public static readonly BitSet2 ReadRule20;

    public static readonly BitSet2 ReadRule21;

    public static readonly BitSet2 ReadRule22;

    public static readonly BitSet2 ReadRule23;

    public static readonly BitSet2 ReadRule24;

    public static readonly BitSet2 ReadRule25;

    public static readonly BitSet2 ReadRule26;

    public static readonly BitSet2 ReadRule27;

    public static readonly BitSet2 ReadRule28;

    public static readonly BitSet2 ReadRule29;

    public static readonly BitSet2 ReadRule30;

    public static readonly BitSet2 ReadRule31;

    public static readonly BitSet2 ReadRule32;

    public static readonly BitSet2 ReadRule33;

    public static readonly BitSet2 ReadRule34;

    public static readonly BitSet2 ReadRule35;

    public static readonly BitSet2 ReadRule36;

    public static readonly BitSet2 ReadRule37;

    public static readonly BitSet2 ReadRule38;

    public static readonly BitSet2 ReadRule39;

    /// <summary>
    /// The five fields below are protected, but ExpressionParser is sealed and no class can derive
    /// from it, so they are reachable only from within ExpressionParser itself. Each starts at its
    /// type's default value in a new instance until something assigns it.
    /// </summary>
    protected ExpressionParser.CadTypeDefinition05 TypeDefinition05;

    protected ExpressionParser.CadTypeDefinition01 TypeDefinition01;

    protected ExpressionParser.CadTypeDefinition03 PrimaryTerm;

    /// <summary>
    /// The field named Lexer is of type ExpressionParser.CacheKey, so trace its use by that type
    /// and not by the field name.
    /// </summary>
    protected ExpressionParser.CacheKey Lexer;

    protected ExpressionParser.CadTypeDefinition04 TypeDefinition04;

    /// <summary>
    /// The only instance field with an initializer. C# runs instance field initializers before it
    /// calls the base constructor, so Builder already holds a fresh DefaultResourceSource while
    /// NodeAdapter's constructor runs and when InitializeRules is called. Each parser gets its own
    /// object, not a shared one.
    /// </summary>
    protected IDynamicAccessor Builder = new DefaultResourceSource();

    /// <summary>
    /// Private to each parser and zero in every new instance, so two parsers never share this
    /// value.
    /// </summary>
    private int depth;

    /// <summary>
    /// NodeAdapter's constructor receives itemSet and readerState first, and InitializeRules runs
    /// only after it returns. Neither argument is checked for null here; both are handed to the
    /// base unchanged.
    /// </summary>
    public ExpressionParser(IItemSet itemSet, ReaderState readerState) : base(itemSet, readerState)
    {
        // Runs once per new parser, after the base constructor has finished, so anything set up
        // here is not yet in place while NodeAdapter's constructor runs.
        this.InitializeRules();
    }
}
