internal sealed partial class CssLexer : LexerBase {

  /// <summary>
  /// Sets up the same per-instance state as the input-taking constructor but passes no input to the
  /// base. stateStack, parseState and the three matchers must exist before any scan method runs:
  /// RecoverFromError reads the stack, the scanners update parseState, and ScanNextToken,
  /// ScanReservedWord and ScanNumber dispatch through the matchers.
  /// </summary>
  public CssLexer() {
    stateStack = new System.Collections.Generic.Stack<int>();
    parseState = new LexerState();
    InitScanners();
  }


  /// <summary>
  /// Forwards with null options, so the two-argument constructor does all of the setup.
  /// </summary>
  public CssLexer(SourceInput inputSource) : this(inputSource, (LexerOptions)null) {
  }


  /// <summary>
  /// Each instance gets its own stack and LexerState, so two lexers never share brace, paren or
  /// quote tracking or recovery contexts.
  /// </summary>
  public CssLexer(SourceInput inputSource, LexerOptions options) : base(inputSource, options) {
    stateStack = new System.Collections.Generic.Stack<int>();
    parseState = new LexerState();
    InitScanners();
  }


  /// <summary>
  /// Fills the static name arrays, then builds the character sets and tries from StringTable
  /// entries once for the type. Each trie is built by pby from its own name array, so TokenNames,
  /// NumberNames and StringTokenNames must be assigned before the pby call that reads them. If the
  /// order changed, pby would receive a still-null static field.
  /// </summary>
  static CssLexer() {
    TokenNames = new string[] {
      StringTable.mxj(-726340675), StringTable.mxj(-726340684), StringTable.mxj(-726340727), StringTable.mxj(-726340736),
      StringTable.mxj(-726342529), StringTable.mxj(-726342538), StringTable.mxj(-726342547), StringTable.mxj(-726342556),
      StringTable.mxj(-726342573), StringTable.mxj(-726342582), StringTable.mxj(-726342591), StringTable.mxj(-726342600),
      StringTable.mxj(-726342601), StringTable.mxj(-726342610), StringTable.mxj(-726342619), StringTable.mxj(-726342654),
      StringTable.mxj(-726342407), StringTable.mxj(-726342416), StringTable.mxj(-726342417), string.Empty,
      StringTable.mxj(-726342426), StringTable.mxj(-726342435), StringTable.mxj(-726342444), StringTable.mxj(-726342479),
      StringTable.mxj(-726342488), StringTable.mxj(-726342489), StringTable.mxj(-726342498), string.Empty, string.Empty,
      string.Empty, StringTable.mxj(-726342507), StringTable.mxj(-726342286), StringTable.mxj(-726342295),
      StringTable.mxj(-726342304), string.Empty, string.Empty, string.Empty, StringTable.mxj(-726342323),
      StringTable.mxj(-726342332), StringTable.mxj(-726342349), string.Empty, StringTable.mxj(-726342358), string.Empty,
      string.Empty, StringTable.mxj(-726342367), StringTable.mxj(-726342376), StringTable.mxj(-726342377), string.Empty,
      string.Empty, StringTable.mxj(-726342386), StringTable.mxj(-726342395), StringTable.mxj(-726342148),
      StringTable.mxj(-726342165), string.Empty, string.Empty, StringTable.mxj(-726342174), string.Empty, string.Empty
    };
    // These six sets from bojg and bojh, plus TokenNameTrie, are the tables SelectorMatcher copies
    // into its fields. That matcher becomes identifierScanner, which ScanReservedWord consults.
    IdentifierTable = TableMatcher.bojg(StringTable.mxj(-726342183));
    IdentifierSet = TableMatcher.bojg(StringTable.mxj(-726342218));
    FirstCharSet = TableMatcher.bojh(StringTable.mxj(-726342237));
    NameCharSet = TableMatcher.bojh(StringTable.mxj(-726341894));
    EscapeSet = TableMatcher.bojg(StringTable.mxj(-726341807));
    SpecialSet = TableMatcher.bojg(StringTable.mxj(-726341654));
    TokenNameTrie = TableMatcher.pby(TokenNames);
    NumberNames = new string[] {
      StringTable.mxj(-726341669), StringTable.mxj(-726341669), string.Empty, string.Empty
    };
    // NumberFirst through DigitTrie feed PropertyMatcher. PropertyMatcher becomes numberScanner,
    // and its pby result decides which number shape ScanNumber scans.
    NumberFirst = TableMatcher.bojg(StringTable.mxj(-726341688));
    NumberSet = TableMatcher.bojg(StringTable.mxj(-726341699));
    NumberRangeSet = TableMatcher.bojh(StringTable.mxj(-726341718));
    NumberRangeTwo = TableMatcher.bojh(StringTable.mxj(-726341733));
    DigitSet = TableMatcher.bojg(StringTable.mxj(-726341740));
    DigitEnd = TableMatcher.bojg(StringTable.mxj(-726343559));
    DigitTrie = TableMatcher.pby(NumberNames);
    StringTokenNames = new string[] {
      StringTable.mxj(-726343574), StringTable.mxj(-726343313), StringTable.mxj(-726342386), StringTable.mxj(-726342148),
      StringTable.mxj(-726343380), StringTable.mxj(-726343215), StringTable.mxj(-726343042), StringTable.mxj(-726343129),
      StringTable.mxj(-726343129), StringTable.mxj(-726342996), StringTable.mxj(-726342996), StringTable.mxj(-726342823),
      StringTable.mxj(-726342662), StringTable.mxj(-726344593), StringTable.mxj(-726344593), StringTable.mxj(-726344684),
      StringTable.mxj(-726344684), StringTable.mxj(-726344527), StringTable.mxj(-726344354), StringTable.mxj(-726344205),
      StringTable.mxj(-726344272), StringTable.mxj(-726344087), StringTable.mxj(-726344158), StringTable.mxj(-726343985),
      StringTable.mxj(-726344004), StringTable.mxj(-726343839), StringTable.mxj(-726343922), string.Empty, string.Empty,
      string.Empty, string.Empty, string.Empty, string.Empty, StringTable.mxj(-726343931), string.Empty, string.Empty,
      string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, StringTable.mxj(-726343702),
      StringTable.mxj(-726343711), string.Empty, StringTable.mxj(-726342996), StringTable.mxj(-726342996),
      StringTable.mxj(-726343720), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
      string.Empty, StringTable.mxj(-726343721), string.Empty, StringTable.mxj(-726342996), StringTable.mxj(-726342996),
      StringTable.mxj(-726342996), StringTable.mxj(-726342996), StringTable.mxj(-726342996), StringTable.mxj(-726342996),
      StringTable.mxj(-726343804), string.Empty, StringTable.mxj(-726345655), StringTable.mxj(-726345655),
      StringTable.mxj(-726345490), string.Empty, StringTable.mxj(-726345577), StringTable.mxj(-726345577),
      StringTable.mxj(-726342996), StringTable.mxj(-726342996), StringTable.mxj(-726345428), string.Empty,
      StringTable.mxj(-726344158), StringTable.mxj(-726345231), StringTable.mxj(-726345231), StringTable.mxj(-726345298),
      StringTable.mxj(-726345307), StringTable.mxj(-726345307), StringTable.mxj(-726345150), string.Empty,
      StringTable.mxj(-726344985), StringTable.mxj(-726345076), StringTable.mxj(-726344919), StringTable.mxj(-726342996),
      StringTable.mxj(-726344786), StringTable.mxj(-726346709), StringTable.mxj(-726346576), StringTable.mxj(-726346431),
      StringTable.mxj(-726346442), StringTable.mxj(-726346451), StringTable.mxj(-726346278), StringTable.mxj(-726346287),
      StringTable.mxj(-726346296), StringTable.mxj(-726346297), StringTable.mxj(-726346306), StringTable.mxj(-726346315),
      StringTable.mxj(-726346324), StringTable.mxj(-726346341), StringTable.mxj(-726346350), StringTable.mxj(-726346359),
      StringTable.mxj(-726346359), StringTable.mxj(-726346122), string.Empty, StringTable.mxj(-726346197),
      StringTable.mxj(-726346197), StringTable.mxj(-726346032), StringTable.mxj(-726346032), StringTable.mxj(-726345859),
      StringTable.mxj(-726345859), StringTable.mxj(-726345958), string.Empty, string.Empty, StringTable.mxj(-726345789),
      string.Empty, StringTable.mxj(-726345856), StringTable.mxj(-726344272), StringTable.mxj(-726344272),
      StringTable.mxj(-726344272), StringTable.mxj(-726344272), StringTable.mxj(-726344272), StringTable.mxj(-726344272),
      string.Empty, string.Empty, StringTable.mxj(-726347759), StringTable.mxj(-726344087), StringTable.mxj(-726344087),
      StringTable.mxj(-726344087), StringTable.mxj(-726344087), StringTable.mxj(-726344087), StringTable.mxj(-726344087),
      string.Empty, StringTable.mxj(-726347614), string.Empty, StringTable.mxj(-726347614), string.Empty,
      StringTable.mxj(-726347417), string.Empty, StringTable.mxj(-726347492), StringTable.mxj(-726345655), string.Empty,
      string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
      string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
      string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
      StringTable.mxj(-726347327), StringTable.mxj(-726347146), StringTable.mxj(-726342996), string.Empty, string.Empty,
      StringTable.mxj(-726345655), StringTable.mxj(-726347257), StringTable.mxj(-726347132), StringTable.mxj(-726346995),
      StringTable.mxj(-726345231), StringTable.mxj(-726345231), StringTable.mxj(-726346858), StringTable.mxj(-726348757),
      StringTable.mxj(-726348600), StringTable.mxj(-726348600), StringTable.mxj(-726348435), StringTable.mxj(-726348518),
      StringTable.mxj(-726348518), StringTable.mxj(-726348345), StringTable.mxj(-726345655), StringTable.mxj(-726345655),
      StringTable.mxj(-726348184), StringTable.mxj(-726348271), StringTable.mxj(-726342996), StringTable.mxj(-726348126),
      StringTable.mxj(-726342996), StringTable.mxj(-726342996), StringTable.mxj(-726348271), StringTable.mxj(-726347945),
      StringTable.mxj(-726347820), StringTable.mxj(-726349743), StringTable.mxj(-726348271), StringTable.mxj(-726349602),
      StringTable.mxj(-726349473), StringTable.mxj(-726349602), StringTable.mxj(-726349473), StringTable.mxj(-726349352),
      StringTable.mxj(-726349355), StringTable.mxj(-726349374), StringTable.mxj(-726349377), StringTable.mxj(-726349388),
      StringTable.mxj(-726349407), StringTable.mxj(-726349410), StringTable.mxj(-726349429), StringTable.mxj(-726349440),
      StringTable.mxj(-726349187), StringTable.mxj(-726349206), StringTable.mxj(-726349209), StringTable.mxj(-726349220),
      StringTable.mxj(-726349239), StringTable.mxj(-726349242), StringTable.mxj(-726349261), StringTable.mxj(-726349261),
      StringTable.mxj(-726349288), StringTable.mxj(-726346359), StringTable.mxj(-726349075), StringTable.mxj(-726349110),
      StringTable.mxj(-726349121), StringTable.mxj(-726349140), StringTable.mxj(-726349140), StringTable.mxj(-726348991),
      StringTable.mxj(-726348991), StringTable.mxj(-726348818), StringTable.mxj(-726348818), StringTable.mxj(-726348901),
      StringTable.mxj(-726348518), StringTable.mxj(-726350772), StringTable.mxj(-726350655), StringTable.mxj(-726350518),
      string.Empty, StringTable.mxj(-726350381), StringTable.mxj(-726345856), StringTable.mxj(-726344272),
      StringTable.mxj(-726350444), StringTable.mxj(-726344272), StringTable.mxj(-726344272), StringTable.mxj(-726344272),
      StringTable.mxj(-726344272), StringTable.mxj(-726344272), StringTable.mxj(-726344272), StringTable.mxj(-726350299),
      StringTable.mxj(-726344272), StringTable.mxj(-726350126), StringTable.mxj(-726347759), StringTable.mxj(-726344087),
      StringTable.mxj(-726350197), StringTable.mxj(-726344087), StringTable.mxj(-726344087), StringTable.mxj(-726344087),
      StringTable.mxj(-726344087), StringTable.mxj(-726344087), StringTable.mxj(-726344087), StringTable.mxj(-726350044),
      StringTable.mxj(-726344087), StringTable.mxj(-726349871), StringTable.mxj(-726349898), StringTable.mxj(-726342996),
      StringTable.mxj(-726351781), StringTable.mxj(-726342996), StringTable.mxj(-726351628), StringTable.mxj(-726342996),
      StringTable.mxj(-726342996), StringTable.mxj(-726351781), StringTable.mxj(-726351781), StringTable.mxj(-726351719),
      StringTable.mxj(-726351586), StringTable.mxj(-726351449), StringTable.mxj(-726351320), StringTable.mxj(-726351320),
      StringTable.mxj(-726351320), StringTable.mxj(-726351320), StringTable.mxj(-726351171), string.Empty, string.Empty,
      StringTable.mxj(-726348818), StringTable.mxj(-726348818), StringTable.mxj(-726351214), StringTable.mxj(-726351045),
      StringTable.mxj(-726350655), StringTable.mxj(-726350518), StringTable.mxj(-726350920), StringTable.mxj(-726347132),
      StringTable.mxj(-726346995), StringTable.mxj(-726385603), StringTable.mxj(-726385603), StringTable.mxj(-726385603),
      StringTable.mxj(-726342996), StringTable.mxj(-726385458), StringTable.mxj(-726385341), StringTable.mxj(-726385208),
      StringTable.mxj(-726385067), StringTable.mxj(-726384938), StringTable.mxj(-726385067), StringTable.mxj(-726384938),
      StringTable.mxj(-726344985), StringTable.mxj(-726384809), StringTable.mxj(-726344985), StringTable.mxj(-726344985),
      StringTable.mxj(-726345076), StringTable.mxj(-726384652), StringTable.mxj(-726345076), StringTable.mxj(-726345076),
      StringTable.mxj(-726384759), StringTable.mxj(-726384762), StringTable.mxj(-726386573), StringTable.mxj(-726386584),
      StringTable.mxj(-726386587), StringTable.mxj(-726386606), StringTable.mxj(-726386609), StringTable.mxj(-726386620),
      StringTable.mxj(-726386639), StringTable.mxj(-726386642), StringTable.mxj(-726386661), StringTable.mxj(-726386672),
      StringTable.mxj(-726386675), StringTable.mxj(-726386438), StringTable.mxj(-726386441), StringTable.mxj(-726386452),
      StringTable.mxj(-726386452), StringTable.mxj(-726386487), StringTable.mxj(-726386546), StringTable.mxj(-726386325),
      StringTable.mxj(-726386336), StringTable.mxj(-726386339), StringTable.mxj(-726386374), StringTable.mxj(-726386385),
      StringTable.mxj(-726386404), StringTable.mxj(-726386404), StringTable.mxj(-726386404), StringTable.mxj(-726386404),
      string.Empty, StringTable.mxj(-726386203), StringTable.mxj(-726386203), StringTable.mxj(-726386054),
      StringTable.mxj(-726348818), StringTable.mxj(-726386097), StringTable.mxj(-726385972), StringTable.mxj(-726385835),
      StringTable.mxj(-726385698), StringTable.mxj(-726387629), StringTable.mxj(-726387484), StringTable.mxj(-726387347),
      StringTable.mxj(-726387347), StringTable.mxj(-726387218), StringTable.mxj(-726344272), StringTable.mxj(-726344272),
      StringTable.mxj(-726387073), StringTable.mxj(-726344272), StringTable.mxj(-726344272), StringTable.mxj(-726387148),
      StringTable.mxj(-726344087), StringTable.mxj(-726344087), StringTable.mxj(-726387003), StringTable.mxj(-726344087),
      StringTable.mxj(-726344087), StringTable.mxj(-726386830), StringTable.mxj(-726386889), string.Empty,
      StringTable.mxj(-726386716), StringTable.mxj(-726386716), StringTable.mxj(-726386716), StringTable.mxj(-726342996),
      StringTable.mxj(-726388619), StringTable.mxj(-726388502), StringTable.mxj(-726388365), StringTable.mxj(-726388476),
      StringTable.mxj(-726388476), StringTable.mxj(-726388476), StringTable.mxj(-726388476), StringTable.mxj(-726388343),
      StringTable.mxj(-726388210), StringTable.mxj(-726388343), StringTable.mxj(-726388343), StringTable.mxj(-726388089),
      StringTable.mxj(-726385972), StringTable.mxj(-726385835), StringTable.mxj(-726387964), StringTable.mxj(-726387629),
      StringTable.mxj(-726387484), StringTable.mxj(-726389639), StringTable.mxj(-726351586), StringTable.mxj(-726351449),
      StringTable.mxj(-726389506), StringTable.mxj(-726389506), StringTable.mxj(-726389506), StringTable.mxj(-726389617),
      StringTable.mxj(-726389496), StringTable.mxj(-726389355), StringTable.mxj(-726389230), StringTable.mxj(-726389101),
      StringTable.mxj(-726389230), StringTable.mxj(-726389101), StringTable.mxj(-726344985), StringTable.mxj(-726345076),
      StringTable.mxj(-726388964), StringTable.mxj(-726388983), StringTable.mxj(-726388986), StringTable.mxj(-726388749),
      StringTable.mxj(-726388760), StringTable.mxj(-726388763), StringTable.mxj(-726388782), StringTable.mxj(-726388785),
      StringTable.mxj(-726388796), StringTable.mxj(-726390663), StringTable.mxj(-726390682), StringTable.mxj(-726390701),
      StringTable.mxj(-726390712), StringTable.mxj(-726390715), StringTable.mxj(-726390734), StringTable.mxj(-726390737),
      StringTable.mxj(-726390737), StringTable.mxj(-726390764), StringTable.mxj(-726386452), StringTable.mxj(-726390567),
      StringTable.mxj(-726390586), StringTable.mxj(-726390613), StringTable.mxj(-726390632), StringTable.mxj(-726390651),
      StringTable.mxj(-726390414), StringTable.mxj(-726390417), StringTable.mxj(-726390417), StringTable.mxj(-726390480),
      StringTable.mxj(-726390499), StringTable.mxj(-726390526), StringTable.mxj(-726390281), StringTable.mxj(-726390281),
      StringTable.mxj(-726390281), StringTable.mxj(-726390281), StringTable.mxj(-726346359), StringTable.mxj(-726390344),
      StringTable.mxj(-726346359), StringTable.mxj(-726346359), StringTable.mxj(-726349261), StringTable.mxj(-726349261),
      string.Empty, string.Empty, StringTable.mxj(-726390371), StringTable.mxj(-726390254), StringTable.mxj(-726390117),
      StringTable.mxj(-726389972), StringTable.mxj(-726389972), StringTable.mxj(-726389827), StringTable.mxj(-726391758),
      StringTable.mxj(-726391621), StringTable.mxj(-726391476), StringTable.mxj(-726391476), StringTable.mxj(-726348518),
      StringTable.mxj(-726391347), StringTable.mxj(-726348518), StringTable.mxj(-726348518), StringTable.mxj(-726391198),
      StringTable.mxj(-726344272), StringTable.mxj(-726391053), StringTable.mxj(-726344087), StringTable.mxj(-726391156),
      StringTable.mxj(-726390991), StringTable.mxj(-726390991), StringTable.mxj(-726390991), StringTable.mxj(-726390846),
      StringTable.mxj(-726392765), StringTable.mxj(-726392620), StringTable.mxj(-726392483), StringTable.mxj(-726392483),
      StringTable.mxj(-726392483), StringTable.mxj(-726392483), StringTable.mxj(-726392350), StringTable.mxj(-726392425),
      StringTable.mxj(-726392252), StringTable.mxj(-726392087), StringTable.mxj(-726392162), StringTable.mxj(-726392045),
      StringTable.mxj(-726390254), StringTable.mxj(-726390117), StringTable.mxj(-726391920), StringTable.mxj(-726391758),
      StringTable.mxj(-726391621), StringTable.mxj(-726393835), StringTable.mxj(-726388502), StringTable.mxj(-726388365),
      StringTable.mxj(-726393718), StringTable.mxj(-726393718), StringTable.mxj(-726393718), StringTable.mxj(-726393573),
      StringTable.mxj(-726393440), StringTable.mxj(-726393299), StringTable.mxj(-726393170), StringTable.mxj(-726393299),
      StringTable.mxj(-726393170), StringTable.mxj(-726393041), StringTable.mxj(-726393052), StringTable.mxj(-726393071),
      StringTable.mxj(-726393074), StringTable.mxj(-726392837), StringTable.mxj(-726392848), StringTable.mxj(-726388796),
      StringTable.mxj(-726392851), string.Empty, StringTable.mxj(-726392870), StringTable.mxj(-726392873),
      StringTable.mxj(-726392884), StringTable.mxj(-726392903), StringTable.mxj(-726392906), StringTable.mxj(-726392941),
      StringTable.mxj(-726392952), StringTable.mxj(-726392955), StringTable.mxj(-726394766), StringTable.mxj(-726394766),
      StringTable.mxj(-726394785), StringTable.mxj(-726394852), StringTable.mxj(-726394631), StringTable.mxj(-726394634),
      StringTable.mxj(-726394653), StringTable.mxj(-726394680), StringTable.mxj(-726394691), StringTable.mxj(-726394718),
      StringTable.mxj(-726394718), StringTable.mxj(-726394718), StringTable.mxj(-726394718), StringTable.mxj(-726394517),
      StringTable.mxj(-726394544), StringTable.mxj(-726394547), StringTable.mxj(-726390417), StringTable.mxj(-726390417),
      StringTable.mxj(-726349261), StringTable.mxj(-726394566), StringTable.mxj(-726349261), StringTable.mxj(-726349261),
      StringTable.mxj(-726394593), StringTable.mxj(-726394612), StringTable.mxj(-726394383), StringTable.mxj(-726394394),
      StringTable.mxj(-726394394), StringTable.mxj(-726394394), StringTable.mxj(-726394394), StringTable.mxj(-726349261),
      StringTable.mxj(-726349261), StringTable.mxj(-726346359), StringTable.mxj(-726394449), StringTable.mxj(-726394324),
      StringTable.mxj(-726394187), StringTable.mxj(-726394050), StringTable.mxj(-726394050), StringTable.mxj(-726348818),
      StringTable.mxj(-726393905), StringTable.mxj(-726348818), StringTable.mxj(-726348818), StringTable.mxj(-726395780),
      StringTable.mxj(-726395651), StringTable.mxj(-726395770), StringTable.mxj(-726395633), StringTable.mxj(-726395633),
      StringTable.mxj(-726348518), StringTable.mxj(-726395512), StringTable.mxj(-726395367), StringTable.mxj(-726395222),
      StringTable.mxj(-726395041), StringTable.mxj(-726395041), StringTable.mxj(-726395041), StringTable.mxj(-726394904),
      StringTable.mxj(-726396815), StringTable.mxj(-726396678), StringTable.mxj(-726396678), StringTable.mxj(-726396678),
      StringTable.mxj(-726396678), StringTable.mxj(-726396785), StringTable.mxj(-726396612), StringTable.mxj(-726396447),
      StringTable.mxj(-726396522), StringTable.mxj(-726392350), StringTable.mxj(-726392425), StringTable.mxj(-726392252),
      StringTable.mxj(-726392087), StringTable.mxj(-726396357), StringTable.mxj(-726394324), StringTable.mxj(-726394187),
      StringTable.mxj(-726396232), StringTable.mxj(-726395651), StringTable.mxj(-726395770), StringTable.mxj(-726396103),
      StringTable.mxj(-726392765), StringTable.mxj(-726392620), StringTable.mxj(-726395974), StringTable.mxj(-726395974),
      StringTable.mxj(-726395974), StringTable.mxj(-726397869), StringTable.mxj(-726397724), StringTable.mxj(-726397869),
      StringTable.mxj(-726397724), StringTable.mxj(-726397587), StringTable.mxj(-726397606), StringTable.mxj(-726397609),
      StringTable.mxj(-726397620), StringTable.mxj(-726397639), StringTable.mxj(-726397642), string.Empty,
      StringTable.mxj(-726388796), StringTable.mxj(-726397661), StringTable.mxj(-726397672), StringTable.mxj(-726397675),
      StringTable.mxj(-726397694), StringTable.mxj(-726397441), StringTable.mxj(-726397452), StringTable.mxj(-726397471),
      StringTable.mxj(-726397474), StringTable.mxj(-726397509), StringTable.mxj(-726397520), StringTable.mxj(-726397523),
      StringTable.mxj(-726397523), StringTable.mxj(-726397558), StringTable.mxj(-726394766), StringTable.mxj(-726397361),
      StringTable.mxj(-726397388), StringTable.mxj(-726397407), StringTable.mxj(-726397410), StringTable.mxj(-726397189),
      StringTable.mxj(-726397200), StringTable.mxj(-726397203), StringTable.mxj(-726397203), StringTable.mxj(-726397258),
      StringTable.mxj(-726397293), StringTable.mxj(-726397312), StringTable.mxj(-726397067), StringTable.mxj(-726397067),
      StringTable.mxj(-726397067), StringTable.mxj(-726397067), StringTable.mxj(-726386452), StringTable.mxj(-726397122),
      StringTable.mxj(-726386452), StringTable.mxj(-726386452), StringTable.mxj(-726390737), StringTable.mxj(-726390737),
      StringTable.mxj(-726397165), StringTable.mxj(-726397184), StringTable.mxj(-726396931), StringTable.mxj(-726390417),
      StringTable.mxj(-726390417), StringTable.mxj(-726349261), StringTable.mxj(-726396950), StringTable.mxj(-726396961),
      StringTable.mxj(-726396980), StringTable.mxj(-726396980), StringTable.mxj(-726396980), StringTable.mxj(-726396980),
      StringTable.mxj(-726349261), StringTable.mxj(-726349261), StringTable.mxj(-726397035), StringTable.mxj(-726398954),
      StringTable.mxj(-726398817), StringTable.mxj(-726398688), StringTable.mxj(-726398688), StringTable.mxj(-726348818),
      StringTable.mxj(-726398543), StringTable.mxj(-726398406), StringTable.mxj(-726398269), StringTable.mxj(-726398269),
      StringTable.mxj(-726398132), StringTable.mxj(-726397987), StringTable.mxj(-726399890), StringTable.mxj(-726399981),
      StringTable.mxj(-726399981), StringTable.mxj(-726399981), StringTable.mxj(-726399820), StringTable.mxj(-726399820),
      StringTable.mxj(-726399820), StringTable.mxj(-726399820), StringTable.mxj(-726399679), StringTable.mxj(-726399498),
      StringTable.mxj(-726399589), StringTable.mxj(-726345655), StringTable.mxj(-726399416), StringTable.mxj(-726398954),
      StringTable.mxj(-726398817), StringTable.mxj(-726398543), StringTable.mxj(-726398406), StringTable.mxj(-726394904),
      StringTable.mxj(-726396815), StringTable.mxj(-726399287), StringTable.mxj(-726399322), StringTable.mxj(-726399341),
      StringTable.mxj(-726399352), StringTable.mxj(-726399355), StringTable.mxj(-726399118), string.Empty,
      StringTable.mxj(-726399121), StringTable.mxj(-726399132), StringTable.mxj(-726399151), StringTable.mxj(-726399154),
      StringTable.mxj(-726399189), StringTable.mxj(-726399200), StringTable.mxj(-726399203), StringTable.mxj(-726399222),
      StringTable.mxj(-726399225), StringTable.mxj(-726398980), StringTable.mxj(-726398999), StringTable.mxj(-726399002),
      StringTable.mxj(-726399021), StringTable.mxj(-726399021), StringTable.mxj(-726399048), StringTable.mxj(-726397523),
      StringTable.mxj(-726399091), StringTable.mxj(-726400918), StringTable.mxj(-726400921), StringTable.mxj(-726400932),
      StringTable.mxj(-726400967), StringTable.mxj(-726400970), StringTable.mxj(-726400989), StringTable.mxj(-726400989),
      StringTable.mxj(-726400780), StringTable.mxj(-726400815), StringTable.mxj(-726400818), StringTable.mxj(-726397203),
      StringTable.mxj(-726397203), StringTable.mxj(-726390737), StringTable.mxj(-726400837), StringTable.mxj(-726390737),
      StringTable.mxj(-726390737), StringTable.mxj(-726400872), StringTable.mxj(-726400883), StringTable.mxj(-726400654),
      StringTable.mxj(-726400665), StringTable.mxj(-726400665), StringTable.mxj(-726400665), StringTable.mxj(-726400665),
      StringTable.mxj(-726390737), StringTable.mxj(-726390737), StringTable.mxj(-726386452), StringTable.mxj(-726400728),
      StringTable.mxj(-726400731), StringTable.mxj(-726390417), StringTable.mxj(-726390417), StringTable.mxj(-726400750),
      StringTable.mxj(-726400750), StringTable.mxj(-726400750), StringTable.mxj(-726400750), StringTable.mxj(-726349261),
      StringTable.mxj(-726349261), StringTable.mxj(-726400549), StringTable.mxj(-726400404), StringTable.mxj(-726400267),
      StringTable.mxj(-726400267), StringTable.mxj(-726400378), StringTable.mxj(-726400378), StringTable.mxj(-726400241),
      StringTable.mxj(-726400080), StringTable.mxj(-726369191), StringTable.mxj(-726345655), StringTable.mxj(-726369266),
      StringTable.mxj(-726369101), StringTable.mxj(-726400549), StringTable.mxj(-726400404), string.Empty,
      StringTable.mxj(-726368928), StringTable.mxj(-726368931), StringTable.mxj(-726368950), StringTable.mxj(-726368953),
      StringTable.mxj(-726368964), StringTable.mxj(-726368983), StringTable.mxj(-726368786), StringTable.mxj(-726368805),
      StringTable.mxj(-726368816), StringTable.mxj(-726368819), StringTable.mxj(-726368838), StringTable.mxj(-726388796),
      StringTable.mxj(-726368841), StringTable.mxj(-726368852), StringTable.mxj(-726368871), StringTable.mxj(-726368874),
      StringTable.mxj(-726368893), StringTable.mxj(-726388796), StringTable.mxj(-726368648), StringTable.mxj(-726368651),
      StringTable.mxj(-726368651), StringTable.mxj(-726368686), StringTable.mxj(-726368729), StringTable.mxj(-726368756),
      StringTable.mxj(-726368519), StringTable.mxj(-726368522), StringTable.mxj(-726368557), StringTable.mxj(-726368568),
      StringTable.mxj(-726368571), StringTable.mxj(-726368571), StringTable.mxj(-726368626), StringTable.mxj(-726368405),
      StringTable.mxj(-726368416), StringTable.mxj(-726400989), StringTable.mxj(-726400989), StringTable.mxj(-726394766),
      StringTable.mxj(-726368419), StringTable.mxj(-726394766), StringTable.mxj(-726394766), StringTable.mxj(-726368462),
      StringTable.mxj(-726368473), StringTable.mxj(-726368484), StringTable.mxj(-726397203), StringTable.mxj(-726397203),
      StringTable.mxj(-726390737), StringTable.mxj(-726368503), StringTable.mxj(-726368258), StringTable.mxj(-726368285),
      StringTable.mxj(-726368285), StringTable.mxj(-726368285), StringTable.mxj(-726368285), StringTable.mxj(-726390737),
      StringTable.mxj(-726390737), StringTable.mxj(-726390417), StringTable.mxj(-726390417), StringTable.mxj(-726368332),
      StringTable.mxj(-726368332), StringTable.mxj(-726370227), StringTable.mxj(-726345655), StringTable.mxj(-726370062),
      StringTable.mxj(-726370137), StringTable.mxj(-726388796), StringTable.mxj(-726370148), StringTable.mxj(-726370167),
      StringTable.mxj(-726370170), StringTable.mxj(-726369933), string.Empty, StringTable.mxj(-726369944),
      StringTable.mxj(-726369947), StringTable.mxj(-726370022), StringTable.mxj(-726370025), StringTable.mxj(-726370036),
      StringTable.mxj(-726369799), StringTable.mxj(-726369802), StringTable.mxj(-726388796), StringTable.mxj(-726369821),
      StringTable.mxj(-726369832), string.Empty, StringTable.mxj(-726388796), StringTable.mxj(-726388796),
      StringTable.mxj(-726388796), StringTable.mxj(-726369835), StringTable.mxj(-726369894), StringTable.mxj(-726369913),
      StringTable.mxj(-726369668), StringTable.mxj(-726369687), StringTable.mxj(-726369706), StringTable.mxj(-726369725),
      StringTable.mxj(-726369736), StringTable.mxj(-726369736), StringTable.mxj(-726369791), StringTable.mxj(-726369554),
      StringTable.mxj(-726369573), StringTable.mxj(-726369584), StringTable.mxj(-726369584), StringTable.mxj(-726397523),
      StringTable.mxj(-726369639), StringTable.mxj(-726397523), StringTable.mxj(-726397523), StringTable.mxj(-726369410),
      StringTable.mxj(-726369410), StringTable.mxj(-726369445), StringTable.mxj(-726369464), StringTable.mxj(-726369467),
      StringTable.mxj(-726400989), StringTable.mxj(-726400989), StringTable.mxj(-726394766), StringTable.mxj(-726369486),
      StringTable.mxj(-726369489), StringTable.mxj(-726397203), StringTable.mxj(-726397203), StringTable.mxj(-726369500),
      StringTable.mxj(-726369500), StringTable.mxj(-726369500), StringTable.mxj(-726369500), StringTable.mxj(-726390737),
      StringTable.mxj(-726390737), StringTable.mxj(-726369299), StringTable.mxj(-726345655), StringTable.mxj(-726369382),
      string.Empty, StringTable.mxj(-726369385), StringTable.mxj(-726369396), StringTable.mxj(-726371207),
      StringTable.mxj(-726371210), StringTable.mxj(-726388796), StringTable.mxj(-726371229), StringTable.mxj(-726371240),
      StringTable.mxj(-726371243), StringTable.mxj(-726371262), StringTable.mxj(-726371265), StringTable.mxj(-726371276),
      StringTable.mxj(-726371295), StringTable.mxj(-726371298), string.Empty, string.Empty, StringTable.mxj(-726371317),
      StringTable.mxj(-726371088), StringTable.mxj(-726371091), StringTable.mxj(-726371110), StringTable.mxj(-726371129),
      StringTable.mxj(-726371140), StringTable.mxj(-726371159), StringTable.mxj(-726371159), StringTable.mxj(-726370958),
      StringTable.mxj(-726370977), StringTable.mxj(-726370988), StringTable.mxj(-726371007), StringTable.mxj(-726371007),
      StringTable.mxj(-726399021), StringTable.mxj(-726371062), StringTable.mxj(-726399021), StringTable.mxj(-726399021),
      StringTable.mxj(-726370833), StringTable.mxj(-726370833), StringTable.mxj(-726370860), StringTable.mxj(-726370887),
      StringTable.mxj(-726370890), StringTable.mxj(-726370909), StringTable.mxj(-726370909), StringTable.mxj(-726370700),
      StringTable.mxj(-726370700), StringTable.mxj(-726397523), StringTable.mxj(-726370735), StringTable.mxj(-726370735),
      StringTable.mxj(-726370754), StringTable.mxj(-726370773), StringTable.mxj(-726400989), StringTable.mxj(-726400989),
      StringTable.mxj(-726397203), StringTable.mxj(-726397203), string.Empty, StringTable.mxj(-726370784),
      StringTable.mxj(-726370787), StringTable.mxj(-726370806), StringTable.mxj(-726370809), StringTable.mxj(-726370564),
      StringTable.mxj(-726370583), StringTable.mxj(-726370586), StringTable.mxj(-726370661), StringTable.mxj(-726370672),
      StringTable.mxj(-726388796), StringTable.mxj(-726388796), StringTable.mxj(-726370675), StringTable.mxj(-726370438),
      StringTable.mxj(-726370441), StringTable.mxj(-726370468), StringTable.mxj(-726370487), StringTable.mxj(-726370490),
      StringTable.mxj(-726370490), StringTable.mxj(-726370329), StringTable.mxj(-726370356), StringTable.mxj(-726370375),
      StringTable.mxj(-726370378), StringTable.mxj(-726370378), StringTable.mxj(-726368651), StringTable.mxj(-726372225),
      StringTable.mxj(-726368651), StringTable.mxj(-726368651), StringTable.mxj(-726372260), StringTable.mxj(-726372260),
      StringTable.mxj(-726372103), StringTable.mxj(-726372114), StringTable.mxj(-726372133), StringTable.mxj(-726372144),
      StringTable.mxj(-726372144), StringTable.mxj(-726399021), StringTable.mxj(-726372260), StringTable.mxj(-726372260),
      StringTable.mxj(-726372199), StringTable.mxj(-726372202), StringTable.mxj(-726372221), StringTable.mxj(-726372221),
      StringTable.mxj(-726372012), StringTable.mxj(-726372012), StringTable.mxj(-726372047), StringTable.mxj(-726372047),
      StringTable.mxj(-726372260), StringTable.mxj(-726372260), StringTable.mxj(-726400989), StringTable.mxj(-726400989),
      string.Empty, StringTable.mxj(-726372066), StringTable.mxj(-726372085), StringTable.mxj(-726372096),
      StringTable.mxj(-726388796), StringTable.mxj(-726371843), StringTable.mxj(-726371862), StringTable.mxj(-726371865),
      StringTable.mxj(-726371876), StringTable.mxj(-726371895), StringTable.mxj(-726388796), StringTable.mxj(-726388796),
      StringTable.mxj(-726371954), StringTable.mxj(-726371733), StringTable.mxj(-726371744), StringTable.mxj(-726370490),
      StringTable.mxj(-726370490), StringTable.mxj(-726388796), StringTable.mxj(-726371747), StringTable.mxj(-726388796),
      StringTable.mxj(-726388796), StringTable.mxj(-726371830), StringTable.mxj(-726371585), StringTable.mxj(-726371596),
      StringTable.mxj(-726371615), StringTable.mxj(-726371615), StringTable.mxj(-726368651), StringTable.mxj(-726371670),
      StringTable.mxj(-726371673), StringTable.mxj(-726371684), StringTable.mxj(-726371684), StringTable.mxj(-726371483),
      StringTable.mxj(-726371483), StringTable.mxj(-726399021), StringTable.mxj(-726399021), StringTable.mxj(-726368651),
      StringTable.mxj(-726368651), StringTable.mxj(-726372260), StringTable.mxj(-726372260), StringTable.mxj(-726388796),
      StringTable.mxj(-726371538), StringTable.mxj(-726371557), StringTable.mxj(-726371568), StringTable.mxj(-726371571),
      StringTable.mxj(-726371334), StringTable.mxj(-726388796), StringTable.mxj(-726371337), StringTable.mxj(-726371348),
      StringTable.mxj(-726371375), StringTable.mxj(-726371378), StringTable.mxj(-726370490), StringTable.mxj(-726370490),
      StringTable.mxj(-726388796), StringTable.mxj(-726371397), StringTable.mxj(-726371408), StringTable.mxj(-726371411),
      StringTable.mxj(-726371411), StringTable.mxj(-726373258), StringTable.mxj(-726373258), string.Empty,
      StringTable.mxj(-726373313), StringTable.mxj(-726388796), StringTable.mxj(-726373324), StringTable.mxj(-726373343),
      StringTable.mxj(-726373346), StringTable.mxj(-726373365), StringTable.mxj(-726373376), StringTable.mxj(-726373123),
      StringTable.mxj(-726370490), StringTable.mxj(-726370490), StringTable.mxj(-726373142), StringTable.mxj(-726373142),
      StringTable.mxj(-726373197), StringTable.mxj(-726388796), StringTable.mxj(-726373208), StringTable.mxj(-726373211),
      StringTable.mxj(-726373230), StringTable.mxj(-726370490), StringTable.mxj(-726370490), StringTable.mxj(-726373233),
      StringTable.mxj(-726388796), StringTable.mxj(-726373244), StringTable.mxj(-726373007), StringTable.mxj(-726388796),
      StringTable.mxj(-726373010), StringTable.mxj(-726373029), StringTable.mxj(-726388796), StringTable.mxj(-726373040),
      StringTable.mxj(-726388796)
    };
    // StringFirstSet through StringTrie feed AtRuleMatcher. AtRuleMatcher becomes stringScanner,
    // whose pby result selects one of the 67 scanner cases in ScanNextToken.
    StringFirstSet = TableMatcher.bojg(StringTable.mxj(-726373043));
    StringSecondSet = TableMatcher.bojg(StringTable.mxj(-726372579));
    StringThirdSet = TableMatcher.bojh(StringTable.mxj(-726372598));
    StringFourthSet = TableMatcher.bojh(StringTable.mxj(-726375380));
    StringFifthSet = TableMatcher.bojg(StringTable.mxj(-726376405));
    StringSixthSet = TableMatcher.bojg(StringTable.mxj(-726375973));
    StringTrie = TableMatcher.pby(StringTokenNames);
  }


  /// <summary>
  /// Every scan method reads and consumes through this cast of badw, so badw must hold a CharStream
  /// or the cast throws InvalidCastException on first use.
  /// </summary>
  private CharStream CurrentStream => (CharStream)badw;


  [System.Runtime.CompilerServices.SpecialName]
  public override string LanguageName() => StringTable.mxj(-726375992);


  /// <summary>
  /// Maps the next code to one of 48 classes, but only when called with state 0; any other incoming
  /// state goes straight to the error at the bottom. InitScanners installs this method as
  /// stringScanner's pbv handler.
  /// </summary>
  protected internal int ClassifyChar(TableMatcher matcher, int state, CharStream input) {
    CharStream l_input = input;
    // The incoming state is kept here because state is overwritten with -1 before classification,
    // and the error must report the value the caller passed.
    int l_backup = state;
    if (state == 0) {
      int l_c = l_input.niy(1);
      state = -1;
      // The checks run top to bottom and each code lands in exactly one class. The letter groups
      // 45 and 46 leave out letters that have their own class earlier. For example, 'q' (113)
      // yields 45, 'Q' (81) yields 46 and 'n' (110) yields 7. Non-ASCII codes in 128–55295 or
      // 57344–65533 yield 10, while surrogate halves and 65534–65535 yield 48 along with the
      // control codes.
      if (l_c == 35) state = 1;
      else if (l_c == 94) state = 2;
      else if (l_c == 124) state = 3;
      else if (l_c == 102) state = 4;
      else if (l_c == 116) state = 5;
      else if (l_c == 45) state = 6;
      else if (l_c == 110) state = 7;
      else if (l_c == 78) state = 8;
      else if (l_c == 95) state = 9;
      else if (l_c >= 128 && l_c <= 55295 || l_c >= 57344 && l_c <= 65533) state = 10;
      else if (l_c == 92) state = 11;
      else if (l_c == 64) state = 12;
      else if (l_c == 97) state = 13;
      else if (l_c == 65) state = 14;
      else if (l_c == 111) state = 15;
      else if (l_c == 79) state = 16;
      else if (l_c == 117) state = 17;
      else if (l_c == 85) state = 18;
      else if (l_c == 46) state = 19;
      else if (l_c == 34) state = 20;
      else if (l_c == 39) state = 21;
      else if (l_c >= 48 && l_c <= 57) state = 22;
      else if (l_c == 43) state = 23;
      else if (l_c == 101) state = 24;
      else if (l_c == 84) state = 25;
      else if (l_c == 60) state = 26;
      else if (l_c == 59) state = 27;
      else if (l_c == 58) state = 28;
      else if (l_c == 44) state = 29;
      else if (l_c == 63) state = 30;
      else if (l_c == 37) state = 31;
      else if (l_c == 61) state = 32;
      else if (l_c == 47) state = 33;
      else if (l_c == 62) state = 34;
      else if (l_c == 123) state = 35;
      else if (l_c == 125) state = 36;
      else if (l_c == 40) state = 37;
      else if (l_c == 41) state = 38;
      else if (l_c == 91) state = 39;
      else if (l_c == 93) state = 40;
      else if (l_c == 33) state = 41;
      else if (l_c == 126) state = 42;
      else if (l_c == 42) state = 43;
      else if (l_c >= 9 && l_c <= 10 || l_c >= 12 && l_c <= 13 || l_c == 32) state = 44;
      else if (l_c >= 98 && l_c <= 100 || l_c >= 103 && l_c <= 109 || l_c >= 112 && l_c <= 115 || l_c >= 118 && l_c <= 122)
        state = 45;
      else if (l_c >= 66 && l_c <= 77 || l_c >= 80 && l_c <= 83 || l_c >= 86 && l_c <= 90) state = 46;
      else if (l_c == 36) state = 47;
      else if (l_c >= 0 && l_c <= 8 || l_c == 11 || l_c >= 14 && l_c <= 31 || l_c == 38 || l_c == 96 || l_c == 127 ||
               l_c >= 55296 && l_c <= 57343 || l_c >= 65534 && l_c <= 65535)
        state = 48;

      // Every code from 0 to 65535 receives some class, so only a value outside that range reaches
      // the error, such as the -1 at end of input.
      if (state >= 0) return state;
    }

    // The error carries matcher.pbz(), the fixed 154 (the same number AtRuleMatcher stores in pbu)
    // and the original state. It is handed to matcher.pbz before it is thrown.
    LexicalError error = new LexicalError(matcher.pbz(), 154, l_backup, l_input);
    matcher.pbz(error);
    throw error;
  }


  private void InitScanners() {
    // Only stringScanner receives ClassifyChar as its pbv handler. identifierScanner and
    // numberScanner get no handler here.
    identifierScanner = new SelectorMatcher(this);
    numberScanner = new PropertyMatcher(this);
    stringScanner = new AtRuleMatcher(this);
    stringScanner.pbv = new TableMatcher.MatchHandler(ClassifyChar);
  }


  /// <summary>
  /// Produces one token per call, looping whenever a pass yields nothing usable. Recovery can
  /// either supply a replacement token or send the loop around for another attempt from the current
  /// position.
  /// </summary>
  private TokenBase ReadToken() {
    TokenBase returnValue;
    while (true) {
      // Each pass clears afxo, afxs and afxu and records the start position and the two badw
      // values. A token built later by CreateToken or by recovery takes its span and position data
      // from this pass, not from an earlier failed one.
      ScanContext.afxo = null;
      ScanContext.afxs = 0;
      ScanContext.afxp = CurrentStream.aiyw();
      ScanContext.afxr = badw.axmz();
      ScanContext.afxq = badw.axmy();
      ScanContext.afxu = null;
      // At end of input the alpm sentinel is returned before any scanner runs. This is the value
      // NextToken compares against to detect the end.
      if (CurrentStream.niy(1) == -1)
        return TokenSentinels.alpm;
      try {
        // A scanner can finish in one of three ways. It can leave afxo null, and a normal token is
        // then built from ScanContext. It can set afxo to the alpo sentinel, and the pass is
        // discarded and the next token read. Or it can set afxo to a finished token, which is
        // returned as is.
        ScanNextToken();
        if (ScanContext.afxo == null)
          CreateToken();
        else if (ReferenceEquals(ScanContext.afxo, TokenSentinels.alpo))
          continue;

        returnValue = ScanContext.afxo;
      }
      catch (ParseException given_exception) {
        // Every ParseException is handed to ryq. Only a LexicalError is also handed to
        // RecoverFromError here, which may pop a stateStack context and leave a repair token in
        // afxo.
        ryq(given_exception);
        if (given_exception is LexicalError) RecoverFromError(given_exception);

        // A repair token gets nvp(0), the source, and the two values saved at the top of the loop,
        // then it is passed to ryt and returned. Without such a token the loop starts over, so an
        // error never returns null.
        if (ScanContext.afxo != null) {
          ScanContext.afxo.nvp(0);
          ((TokenLocation)(object)ScanContext.afxo).adfg(badw);
          ScanContext.afxo.nvn(ScanContext.afxq);
          ScanContext.afxo.nvo(ScanContext.afxr);
          ryt(ScanContext.afxo);
          returnValue = ScanContext.afxo;
          break;
        }

        continue;
      }

      break;
    }

    return returnValue;
  }


  /// <summary>
  /// Consumes characters while keeping parseState's quote, paren and brace tracking current. It
  /// stops once a character has been consumed while parseState.scv() holds and given_source.ajno
  /// accepts that character. The code tested is the one just consumed, so the terminator itself is
  /// eaten. At end of input it returns at once without consuming.
  /// </summary>
  private void SkipUntil(TokenSet given_source) {
    int bt_c;
    do {
      bt_c = CurrentStream.niy(1);
      // A quote toggles its flag only when the lexer is not inside the other kind, so a ' inside a
      // double-quoted run is plain text. ')' and '}' are ignored at depth zero, which keeps both
      // counters from going negative.
      if (bt_c == 39 && !parseState.inDoubleQuote)
        parseState.inSingleQuote = !parseState.inSingleQuote;
      else if (bt_c == 34 && !parseState.inSingleQuote)
        parseState.inDoubleQuote = !parseState.inDoubleQuote;
      else if (bt_c == 40) parseState.parenDepth++;
      else if (bt_c == 41 && parseState.parenDepth > 0)
        parseState.parenDepth--;
      else if (bt_c == 123) parseState.braceDepth++;
      else if (bt_c == 125 && parseState.braceDepth > 0)
        parseState.braceDepth--;
      else if (bt_c == 10) {
        // A line feed closes an open string, checking the double-quote flag first. An unterminated
        // string therefore stops affecting the tracking at the end of its line.
        if (parseState.inDoubleQuote) parseState.inDoubleQuote = false;
        else if (parseState.inSingleQuote) parseState.inSingleQuote = false;
      }
      else if (bt_c == -1)
        return;

      // Consumption follows the bookkeeping, so the loop condition sees state that already
      // includes this character. For a '}' that closes the last open brace, braceDepth is already
      // 0 when scv() is asked.
      CurrentStream.niy();
    } while (!parseState.scv() || !given_source.ajno(bt_c));
  }


  /// <summary>
  /// Returns false at end of input without consuming, and otherwise consumes one character and
  /// returns true. Case-105 recovery uses the result to choose between its type 57 repair token and
  /// the two end-of-input forms.
  /// </summary>
  private bool SkipChar() {
    if (CurrentStream.niy(1) == -1) return false;
    CurrentStream.niy();
    return true;
  }


  /// <summary>
  /// Collects text up to the ')' that balances a parenthesis the caller already consumed, which is
  /// why depth starts at 1. That ')' is consumed but not appended. For a(b)c) the depth goes 1, 2,
  /// 1, 0 and the result is a(b)c. At end of input the text gathered so far is returned and nothing
  /// more is consumed.
  /// </summary>
  private string ReadParenthesizedText() {
    int ba_c;
    bool inSingle;
    bool inDouble;
    int parenDepth;
    bool prevEscape;
    System.Text.StringBuilder buffer = new System.Text.StringBuilder();
    parenDepth = 1;
    inSingle = false;
    inDouble = false;
    prevEscape = false;
    bool closed = false;
    while (!closed) {
      ba_c = CurrentStream.niy(1);
      // A quote closes its run only when the previous character was not an escaping backslash.
      // Parentheses inside either kind of quote do not change the depth.
      if (ba_c == 39 && !inDouble && !(inSingle & prevEscape))
        inSingle = !inSingle;
      else if (ba_c == 34 && !inSingle && !(inDouble & prevEscape))
        inDouble = !inDouble;
      else if (ba_c == 40 && !inSingle && !inDouble) parenDepth++;
      else if (ba_c == 41 && parenDepth > 0 && !inSingle && !inDouble) {
        parenDepth--;
        if (parenDepth == 0) closed = true;
      }
      else if (ba_c == 10) {
        // A line feed ends any open quote, as in SkipUntil, so a stray quote affects only its own
        // line and a later ')' can still close the text.
        inDouble = false;
        inSingle = false;
      }
      else if (ba_c == -1) return buffer.ToString();

      // prevEscape is true only right after a backslash that was not itself escaped. With two
      // backslashes in a row, the first sets it and the second clears it, so a quote after them is
      // not treated as escaped.
      prevEscape = ba_c == 92 && !prevEscape;
      // Every consumed character except the balancing ')' is appended, including quotes and inner
      // parentheses.
      if (!closed) buffer.Append((char)ba_c);

      CurrentStream.niy();
    }

    return buffer.ToString();
  }


  /// <summary>
  /// parseState is replaced after the base reset, so brace, paren and quote tracking restart from
  /// zero and no flag from the earlier input survives.
  /// </summary>
  public override void ResetState() {
    base.ResetState();
    parseState = new LexerState();
  }


  /// <summary>
  /// Wraps ReadToken with three adjustments. A token whose nvm() is 98 raises blockDepth. While
  /// parseState.scv() is false, the end sentinel is replaced by parseState.bpbo(). A token whose
  /// adfg() is negative is skipped by reading again.
  /// </summary>
  public override TokenBase NextToken() {
    TokenBase returnValue = ReadToken();
    if (returnValue.nvm() == 98) blockDepth++;

    if (ReferenceEquals(returnValue, TokenSentinels.alpm) && !parseState.scv())
      return parseState.bpbo();

    // Skipping works by a recursive call, one stack frame per skipped token, until a token with a
    // non-negative adfg() is found.
    if (((TokenLocation)(object)returnValue).adfg() < 0) returnValue = NextToken();
    return returnValue;
  }


  /// <summary>
  /// Builds the token from afxt, afxs and the span from afxp to badx()-1, so badx() must already
  /// point just past the token's last character when a scanner returns. The LexerState copy records
  /// brace, paren and quote tracking as it stood after this token, and later scanning cannot change
  /// it.
  /// </summary>
  public override TokenBase CreateToken() {
    CssToken result = new CssToken(badw, ScanContext.afxt, ScanContext.afxs, ScanContext.afxp, badx() - 1);
    result.nvn(ScanContext.afxq);
    result.nvm(ScanContext.afxu);
    result.nvo(ScanContext.afxr);
    result.bhlc(new LexerState(parseState));
    ryt((TokenBase)result);
    return result;
  }


  public override void OnStatusMessage(string message) {
  }


  /// <summary>
  /// Recovery depends on the innermost context on stateStack. Each call pops one entry, so nested
  /// errors unwind one level at a time. With an empty stack the base recovery runs.
  /// </summary>
  public override void RecoverFromError(ParseException given_exception) {
    if (stateStack.Count == 0) {
      base.RecoverFromError(given_exception);
      return;
    }

    // Contexts 18 and 47 skip forward through SkipUntil to the next '}' or ';' (codes 125 and 59)
    // accepted while scv() holds.
    switch (stateStack.Pop()) {
      case 18:
      case 47: {
        TokenSet followSet = TokenSet.ajnn(125, 59);
        SkipUntil(followSet);
        return;
      }

      // Context 105 is pushed by ScanQuotedString. If a character remains, it is skipped and a
      // type 57 token with fixed text replaces the string. Inside a block at end of input, a
      // one-character type 12 token is built. Otherwise the partial string becomes a type 105
      // token with the missing quote appended. Both quote flags are cleared in every branch.
      case 105: {
        if (SkipChar()) {
          parseState.inDoubleQuote = false;
          parseState.inSingleQuote = false;
          ScanContext.afxo = new CssToken(57, parseState);
          ScanContext.afxo.nvm(StringTable.mxj(-726376005));
          return;
        }

        if (parseState.braceDepth != 0) {
          parseState.inDoubleQuote = false;
          parseState.inSingleQuote = false;
          // The span afxp..afxp covers only the opening character, and afxp + 1, the position
          // after it, is passed to aiyx.
          ScanContext.afxo = new CssToken(12, parseState, ScanContext.afxp, ScanContext.afxp);
          ScanContext.afxo.nvm(badw.axmy(ScanContext.afxp, ScanContext.afxp));
          CurrentStream.aiyx(ScanContext.afxp + 1);
          return;
        }

        // The quote kind is read before both flags are cleared. A double quote is appended when
        // inDoubleQuote is set, and a single quote otherwise.
        char quote_char = parseState.inDoubleQuote ? '"' : '\'';
        parseState.inDoubleQuote = false;
        parseState.inSingleQuote = false;
        // The text runs from afxp to badx()-1. For example, an unclosed 'abc starting at afxp 10
        // with badx() 14 spans 10 to 13 and is returned with a closing single quote added.
        ScanContext.afxo = new CssToken(105, parseState, ScanContext.afxp, badx() - 1);
        ScanContext.afxo.nvm(badw.axmy(ScanContext.afxp, badx() - 1) + quote_char);
        return;
      }
      default:
        base.RecoverFromError(given_exception);
        return;
    }
  }


  /// <summary>
  /// Single-character scanners pass the expected code to ryt and then set afxt and afxs. ReadToken
  /// builds the token from these two fields after the scanner returns, so they must be set last.
  /// </summary>
  public void ScanHash() {
    ryt(35);
    ScanContext.afxt = 122;
    ScanContext.afxs = 0;
  }


  public void ScanCaret() {
    ryt(94);
    ScanContext.afxt = 123;
    ScanContext.afxs = 0;
  }


  public void ScanPipe() {
    ryt(124);
    ScanContext.afxt = 124;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// Fixed multi-character tokens pass a StringTable text to scn instead of a single code to ryt,
  /// then set their type the same way.
  /// </summary>
  public void ScanColumn() {
    scn(StringTable.mxj(-726376018));
    ScanContext.afxt = 125;
    ScanContext.afxs = 0;
  }


  public void ScanGeneralSibling() {
    scn(StringTable.mxj(-726376037));
    ScanContext.afxt = 126;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// Accepts an optional leading '-' (45) followed by a full identifier. -foo and foo both pass,
  /// but --foo fails in ScanIdentStart, which rejects '-' as a first character.
  /// </summary>
  public void ScanDoubleHyphen() {
    int nr_t = 45;
    int nr_s = 0;
    if (CurrentStream.niy(1) == 45) {
      if (CurrentStream.niy(1) == 45) CurrentStream.niy();
      else {
        UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
        RecoverFromError(error);
        throw error;
      }
    }

    // Callers such as ScanAtDashRule, ScanDotIdentifier and ScanDashParen assign afxt again after
    // this returns. In every nested scan the last assignment decides the token type.
    ScanIdentifier();
    ScanContext.afxt = nr_t;
    ScanContext.afxs = nr_s;
  }


  /// <summary>
  /// Matches '-', one or more ASCII letters, '-', then any whitespace, e.g. -abc- followed by
  /// spaces. A missing first letter throws ExpectedTokenException 2. A non-letter after the letters
  /// ends the letter loop, and the second ScanMinus then requires the closing '-'.
  /// </summary>
  public void ScanWordKeyword() {
    int ci_s = 117;
    int ci_p = 0;
    ScanMinus();
    int ci_k = 0;
    bool again;
    while (true) {
      int ci_i = CurrentStream.niy(1);
      again = false;
      if (ci_i >= 65 && ci_i <= 90 || ci_i >= 97 && ci_i <= 122) {
        if (CurrentStream.niy(1) >= 65 && CurrentStream.niy(1) <= 90 ||
            CurrentStream.niy(1) >= 97 && CurrentStream.niy(1) <= 122)
          CurrentStream.niy();
        else {
          UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
          RecoverFromError(error);
          throw error;
        }
      }
      else if (ci_k >= 1)
        again = true;
      else throw new ExpectedTokenException(2, CurrentStream);

      if (again) break;

      ci_k++;
    }

    // ScanWhitespace is called only after a whitespace code has been seen, so its at-least-one
    // rule cannot fail here. All trailing whitespace becomes part of this token.
    ScanMinus();
    do {
      int ci_t = CurrentStream.niy(1);
      again = ci_t >= 9 && ci_t <= 10 || ci_t >= 12 && ci_t <= 13 || ci_t == 32;
      if (again) ScanWhitespace();
    } while (again);

    // ScanMinus and ScanWhitespace set afxt to 69 and 98, so the type 117 has to be restored here
    // at the end.
    ScanContext.afxt = ci_s;
    ScanContext.afxs = ci_p;
  }


  /// <summary>
  /// Matches a fixed text, optional whitespace, a quoted string, optional whitespace and ';'.
  /// ScanSemicolon leaves afxt at 100, which is why 18 is assigned after it.
  /// </summary>
  public void ScanImportRule() {
    bool again;
    int ce_s = 18;
    scn(StringTable.mxj(-726376046));
    do {
      int ce_i = CurrentStream.niy(1);
      again = ce_i >= 9 && ce_i <= 10 || ce_i >= 12 && ce_i <= 13 || ce_i == 32;
      if (again) ScanWhitespace();
    } while (again);

    badx();
    // The opening and closing quote each toggle the same parseState flag through ScanDoubleQuote
    // or ScanSingleQuote, so a string that contains no quote of the other kind leaves both flags
    // as they were.
    ScanQuotedText();

    do {
      int ce_k = CurrentStream.niy(1);
      again = ce_k >= 9 && ce_k <= 10 || ce_k >= 12 && ce_k <= 13 || ce_k == 32;
      if (again) ScanWhitespace();
    } while (again);

    ScanSemicolon();
    ScanContext.afxt = ce_s;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// Chooses one of four fixed texts by checking up to three codes ahead. '@' must come first. Then
  /// 'k' selects 1, or '-' followed by 'm', 'o' or 'w' selects 3, 4 or 2; for @-w the choice is 2.
  /// A failure throws LexicalError 6 whose third argument is 0, 1 or 3 depending on which check
  /// failed.
  /// </summary>
  public void ScanVendorAtRule() {
    int ef_p = 4;
    if (CurrentStream.niy(1) != 64) throw new LexicalError(string.Empty, 6, 0, CurrentStream);

    int ef_k = CurrentStream.niy(2);
    if (ef_k == 107)
      ef_p = 1;
    else if (ef_k == 45) {
      int ef_i = CurrentStream.niy(3);
      if (ef_i == 109) ef_p = 3;
      else if (ef_i == 111) ef_p = 4;
      else if (ef_i == 119) ef_p = 2;
      else throw new LexicalError(string.Empty, 6, 3, CurrentStream);
    }
    else throw new LexicalError(string.Empty, 6, 1, CurrentStream);

    // scn then matches the whole selected text from the '@' on, and the token is typed 58.
    switch (ef_p) {
      case 1:
        scn(StringTable.mxj(-726376061));
        break;
      case 2:
        scn(StringTable.mxj(-726375822));
        break;
      case 3:
        scn(StringTable.mxj(-726375847));
        break;
      case 4:
        scn(StringTable.mxj(-726375869));
        break;
    }

    ScanContext.afxt = 58;
    ScanContext.afxs = 0;
  }


  public void ScanKeywordC() {
    scn(StringTable.mxj(-726375881));
    ScanContext.afxt = 67;
    ScanContext.afxs = 0;
  }


  public void ScanKeywordE() {
    scn(StringTable.mxj(-726375902));
    ScanContext.afxt = 47;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// Matches n, o, t in either case, then folds the following whitespace into the token. Each wrong
  /// letter goes through RecoverFromError before its UnexpectedCharError is thrown, so an error
  /// here can also pop a stateStack context.
  /// </summary>
  public void ScanNotKeyword() {
    bool again;
    int cf_s = 77;
    int cf_p = 0;
    if (CurrentStream.niy(1) == 78 || CurrentStream.niy(1) == 110)
      CurrentStream.niy();
    else {
      UnexpectedCharError e_n = new UnexpectedCharError((TokenSet)null, CurrentStream);
      RecoverFromError(e_n);
      throw e_n;
    }

    if (CurrentStream.niy(1) == 79 || CurrentStream.niy(1) == 111)
      CurrentStream.niy();
    else {
      UnexpectedCharError e_o = new UnexpectedCharError((TokenSet)null, CurrentStream);
      RecoverFromError(e_o);
      throw e_o;
    }

    if (CurrentStream.niy(1) == 84 || CurrentStream.niy(1) == 116)
      CurrentStream.niy();
    else {
      UnexpectedCharError e_t = new UnexpectedCharError((TokenSet)null, CurrentStream);
      RecoverFromError(e_t);
      throw e_t;
    }

    do {
      int cf_j = CurrentStream.niy(1);
      again = cf_j >= 9 && cf_j <= 10 || cf_j >= 12 && cf_j <= 13 || cf_j == 32;
      if (again) ScanWhitespace();
    } while (again);

    ScanContext.afxt = cf_s;
    ScanContext.afxs = cf_p;
  }


  /// <summary>
  /// Same pattern as ScanNotKeyword for a, n, d in either case, with type 6. Trailing whitespace is
  /// included in the token.
  /// </summary>
  public void ScanAndKeyword() {
    bool again;
    int cg_s = 6;
    int cg_p = 0;
    if (CurrentStream.niy(1) == 65 || CurrentStream.niy(1) == 97)
      CurrentStream.niy();
    else {
      UnexpectedCharError e_a = new UnexpectedCharError((TokenSet)null, CurrentStream);
      RecoverFromError(e_a);
      throw e_a;
    }

    if (CurrentStream.niy(1) == 78 || CurrentStream.niy(1) == 110)
      CurrentStream.niy();
    else {
      UnexpectedCharError e_n = new UnexpectedCharError((TokenSet)null, CurrentStream);
      RecoverFromError(e_n);
      throw e_n;
    }

    if (CurrentStream.niy(1) == 68 || CurrentStream.niy(1) == 100)
      CurrentStream.niy();
    else {
      UnexpectedCharError e_d = new UnexpectedCharError((TokenSet)null, CurrentStream);
      RecoverFromError(e_d);
      throw e_d;
    }

    do {
      int cg_l = CurrentStream.niy(1);
      again = cg_l >= 9 && cg_l <= 10 || cg_l >= 12 && cg_l <= 13 || cg_l == 32;
      if (again) ScanWhitespace();
    } while (again);

    ScanContext.afxt = cg_s;
    ScanContext.afxs = cg_p;
  }


  /// <summary>
  /// Same pattern for o, n, l, y in either case, with type 82. For example, ONLY followed by two
  /// spaces becomes a single token that includes the spaces.
  /// </summary>
  public void ScanOnlyKeyword() {
    bool again;
    int ch_s = 82;
    int ch_q = 0;
    if (CurrentStream.niy(1) == 79 || CurrentStream.niy(1) == 111)
      CurrentStream.niy();
    else {
      UnexpectedCharError e_o = new UnexpectedCharError((TokenSet)null, CurrentStream);
      RecoverFromError(e_o);
      throw e_o;
    }

    if (CurrentStream.niy(1) == 78 || CurrentStream.niy(1) == 110)
      CurrentStream.niy();
    else {
      UnexpectedCharError e_n = new UnexpectedCharError((TokenSet)null, CurrentStream);
      RecoverFromError(e_n);
      throw e_n;
    }

    if (CurrentStream.niy(1) == 76 || CurrentStream.niy(1) == 108)
      CurrentStream.niy();
    else {
      UnexpectedCharError e_l = new UnexpectedCharError((TokenSet)null, CurrentStream);
      RecoverFromError(e_l);
      throw e_l;
    }

    if (CurrentStream.niy(1) == 89 || CurrentStream.niy(1) == 121)
      CurrentStream.niy();
    else {
      UnexpectedCharError e_y = new UnexpectedCharError((TokenSet)null, CurrentStream);
      RecoverFromError(e_y);
      throw e_y;
    }

    do {
      int ch_j = CurrentStream.niy(1);
      again = ch_j >= 9 && ch_j <= 10 || ch_j >= 12 && ch_j <= 13 || ch_j == 32;
      if (again) ScanWhitespace();
    } while (again);

    ScanContext.afxt = ch_s;
    ScanContext.afxs = ch_q;
  }


  /// <summary>
  /// Fixed text through scn, typed 84.
  /// </summary>
  public void ScanKeywordT() {
    scn(StringTable.mxj(-726336890));
    ScanContext.afxt = 84;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// identifierScanner.pby selects one of sixteen fixed texts for scn. Any other result consumes
  /// nothing here, yet the token is still typed 66.
  /// </summary>
  public void ScanReservedWord() {
    int cj_r = 66;
    int cj_q = 0;
    switch (identifierScanner.pby(CurrentStream)) {
      case 1:
        scn(StringTable.mxj(-726361555));
        break;
      case 2:
        scn(StringTable.mxj(-726361578));
        break;
      case 3:
        scn(StringTable.mxj(-726361594));
        break;
      case 4:
        scn(StringTable.mxj(-726361356));
        break;
      case 5:
        scn(StringTable.mxj(-726361381));
        break;
      case 6:
        scn(StringTable.mxj(-726361405));
        break;
      case 7:
        scn(StringTable.mxj(-726361431));
        break;
      case 8:
        scn(StringTable.mxj(-726361442));
        break;
      case 9:
        scn(StringTable.mxj(-726361471));
        break;
      case 10:
        scn(StringTable.mxj(-726361227));
        break;
      case 11:
        scn(StringTable.mxj(-726361262));
        break;
      case 12:
        scn(StringTable.mxj(-726361278));
        break;
      case 13:
        scn(StringTable.mxj(-726361289));
        break;
      case 14:
        scn(StringTable.mxj(-726361308));
        break;
      case 15:
        scn(StringTable.mxj(-726361333));
        break;
      case 16:
        scn(StringTable.mxj(-726361089));
        break;
    }

    ScanContext.afxt = cj_r;
    ScanContext.afxs = cj_q;
  }


  /// <summary>
  /// Fixed text through scn, typed 118.
  /// </summary>
  public void ScanKeywordV() {
    scn(StringTable.mxj(-726375908));
    ScanContext.afxt = 118;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// Fixed text through scn, typed 41.
  /// </summary>
  public void ScanRightParenKeyword() {
    scn(StringTable.mxj(-726375924));
    ScanContext.afxt = 41;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// Fixed text through scn, typed 25.
  /// </summary>
  public void ScanKeywordM() {
    scn(StringTable.mxj(-726337138));
    ScanContext.afxt = 25;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// Matches '@' followed by n, a, m, e, s, p, a, c, e through the per-letter scanners. Each letter
  /// may be written in either case or in an escape form that its scanner accepts. The whole
  /// sequence is typed 74.
  /// </summary>
  public void ScanCharsetRule() {
    ryt(64);
    ScanLetterN();
    ScanLetterA();
    ScanLetterM();
    ScanLetterE();
    ScanLetterS();
    ScanLetterP();
    ScanLetterA();
    ScanLetterC();
    ScanLetterE();
    ScanContext.afxt = 74;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// Matches '@' followed by an identifier with an optional leading '-'. The type 10 set here
  /// replaces the 45 that ScanDoubleHyphen left.
  /// </summary>
  public void ScanAtDashRule() {
    ryt(64);
    ScanDoubleHyphen();
    ScanContext.afxt = 10;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// Matches '.' followed by the same optional-dash identifier, typed 20. For example, .-foo and
  /// .bar pass, while .1a fails in ScanIdentStart.
  /// </summary>
  public void ScanDotIdentifier() {
    ryt(46);
    ScanDoubleHyphen();
    ScanContext.afxt = 20;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// Pushes context 105 so that a failure inside ScanQuotedText reaching RecoverFromError gets the
  /// string-specific repair. The Pop here runs only on success. On an error, the entry is popped by
  /// RecoverFromError, whether that is called inside the scanners or from ReadToken's catch for a
  /// LexicalError.
  /// </summary>
  public void ScanQuotedString() {
    stateStack.Push(105);
    ScanQuotedText();
    ScanContext.afxt = 105;
    ScanContext.afxs = 0;
    stateStack.Pop();
  }


  /// <summary>
  /// Matches '#' followed by one or more name characters, typed 44. Unlike ScanIdentifier, the
  /// first character may be a digit or '-', so #123 is accepted, while # alone throws
  /// ExpectedTokenException 30.
  /// </summary>
  public void ScanHashName() {
    ryt(35);
    ScanIdentChars();
    ScanContext.afxt = 44;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// Matches forms such as 2n+1, -n, n and 3n - 2. The parts are an optional '-', optional digits,
  /// and a required n or N. If whitespace, '+' or '-' follows, the rest is optional whitespace, a
  /// required sign, optional whitespace and required digits.
  /// </summary>
  public void ScanNthFormula() {
    bool again;
    int d0_x = 50;
    int d0_w = 0;
    if (CurrentStream.niy(1) == 45) {
      if (CurrentStream.niy(1) == 45)
        CurrentStream.niy();
      else {
        UnexpectedCharError e_minus = new UnexpectedCharError((TokenSet)null, CurrentStream);
        RecoverFromError(e_minus);
        throw e_minus;
      }
    }

    int d0_k = CurrentStream.niy(1);
    if (d0_k >= 48 && d0_k <= 57) ScanDigits();

    if (CurrentStream.niy(1) == 78 || CurrentStream.niy(1) == 110)
      CurrentStream.niy();
    else {
      UnexpectedCharError e_n = new UnexpectedCharError((TokenSet)null, CurrentStream);
      RecoverFromError(e_n);
      throw e_n;
    }

    int d0_l = CurrentStream.niy(1);
    // Whitespace alone is enough to enter this branch, and after it a '+' or '-' is required. So
    // 2n followed by a space and then a letter reaches the sign error.
    if (d0_l >= 9 && d0_l <= 10 || d0_l >= 12 && d0_l <= 13 || d0_l == 32 || d0_l == 43 || d0_l == 45) {
      do {
        int d0_p = CurrentStream.niy(1);
        again = d0_p >= 9 && d0_p <= 10 || d0_p >= 12 && d0_p <= 13 || d0_p == 32;
        if (again) ScanWhitespace();
      } while (again);

      if (CurrentStream.niy(1) == 43 || CurrentStream.niy(1) == 45)
        CurrentStream.niy();
      else {
        UnexpectedCharError e_sign = new UnexpectedCharError((TokenSet)null, CurrentStream);
        RecoverFromError(e_sign);
        throw e_sign;
      }

      do {
        int d0_n = CurrentStream.niy(1);
        again = d0_n >= 9 && d0_n <= 10 || d0_n >= 12 && d0_n <= 13 || d0_n == 32;
        if (again) ScanWhitespace();
      } while (again);

      ScanDigits();
    }

    ScanContext.afxt = d0_x;
    ScanContext.afxs = d0_w;
  }


  /// <summary>
  /// An optional '+' or '-' followed by ScanNumber, typed 79, e.g. -12 or +.5.
  /// </summary>
  public void ScanSignedInteger() {
    int d1_z = 79;
    int d1_s = 0;
    int d1_i = CurrentStream.niy(1);
    if (d1_i == 43 || d1_i == 45) {
      if (CurrentStream.niy(1) == 43 || CurrentStream.niy(1) == 45)
        CurrentStream.niy();
      else {
        UnexpectedCharError e_sign = new UnexpectedCharError((TokenSet)null, CurrentStream);
        RecoverFromError(e_sign);
        throw e_sign;
      }
    }

    ScanNumber();
    ScanContext.afxt = d1_z;
    ScanContext.afxs = d1_s;
  }


  /// <summary>
  /// The same sign and number followed directly by '%', typed 87. ryt(37) follows ScanNumber with
  /// nothing in between, so no space is allowed before the '%'.
  /// </summary>
  public void ScanSignedPercentage() {
    int d2_z = 87;
    int d2_s = 0;
    int d2_i = CurrentStream.niy(1);
    if (d2_i == 43 || d2_i == 45) {
      if (CurrentStream.niy(1) == 43 || CurrentStream.niy(1) == 45)
        CurrentStream.niy();
      else {
        UnexpectedCharError e_sign = new UnexpectedCharError((TokenSet)null, CurrentStream);
        RecoverFromError(e_sign);
        throw e_sign;
      }
    }

    ScanNumber();
    ryt(37);
    ScanContext.afxt = d2_z;
    ScanContext.afxs = d2_s;
  }


  /// <summary>
  /// A signed number followed directly by an identifier, typed 31, e.g. -1.5em. ScanIdentStart
  /// rejects digits and '-', so the unit must start with a letter, '_', a non-ASCII code or an
  /// escape.
  /// </summary>
  public void ScanSignedDimension() {
    int d3_z = 31;
    int d3_s = 0;
    int d3_i = CurrentStream.niy(1);
    if (d3_i == 43 || d3_i == 45) {
      if (CurrentStream.niy(1) == 43 || CurrentStream.niy(1) == 45)
        CurrentStream.niy();
      else {
        UnexpectedCharError e_sign = new UnexpectedCharError((TokenSet)null, CurrentStream);
        RecoverFromError(e_sign);
        throw e_sign;
      }
    }

    ScanNumber();
    ScanIdentifier();
    ScanContext.afxt = d3_z;
    ScanContext.afxs = d3_s;
  }


  /// <summary>
  /// Matches u, r, l (each also in escape form), then '(', optional whitespace, a quoted string or
  /// unquoted text, optional whitespace and ')'. ScanRequiredWhitespace accepts zero characters, so
  /// url(x) and url( x ) both pass the whitespace steps.
  /// </summary>
  public void ScanUrlToken() {
    int d4_x = 113;
    int d4_w = 0;
    ScanLetterU();
    ScanLetterR();
    ScanLetterL();
    ryt(40);
    ScanRequiredWhitespace();
    int d4_n = CurrentStream.niy(1);
    int d4_p;
    // A quote selects the quoted form. ')' (41) is in the unquoted range, so url() takes branch 2:
    // ScanUnquotedUrl consumes nothing because its set begins at 42, and ryt(41) then closes the
    // token. '(' (40), control codes, 127, surrogates and end of input throw LexicalError 19.
    if (d4_n == 34 || d4_n == 39)
      d4_p = 1;
    else if (d4_n >= 9 && d4_n <= 10 || d4_n >= 12 && d4_n <= 13 || d4_n >= 32 && d4_n <= 33 ||
             d4_n >= 35 && d4_n <= 38 || d4_n >= 41 && d4_n <= 126 || d4_n >= 128 && d4_n <= 55295 ||
             d4_n >= 57344 && d4_n <= 65533)
      d4_p = 2;
    else throw new LexicalError(string.Empty, 19, 0, CurrentStream);

    switch (d4_p) {
      case 1:
        ScanQuotedText();
        break;
      case 2:
        ScanUnquotedUrl();
        break;
    }

    ScanRequiredWhitespace();
    ryt(41);
    ScanContext.afxt = d4_x;
    ScanContext.afxs = d4_w;
  }


  /// <summary>
  /// After the fixed prefix, the start must be exactly four or six codes from 0-9, A-F, a-f or '?'.
  /// A fifth such code commits to six, and the sixth must match too. An optional '-' then takes an
  /// end of four or six hex digits with no '?'. So 0041-005A passes, while 12345 followed by a
  /// space fails on the space.
  /// </summary>
  public void ScanUnicodeRange() {
    int ur_t = 112;
    int ur_s = 0;
    scn(StringTable.mxj(-726375693));
    for (int i = 0; i < 4; i++) {
      int c = CurrentStream.niy(1);
      if (c >= 48 && c <= 57 || c == 63 || c >= 65 && c <= 70 || c >= 97 && c <= 102)
        CurrentStream.niy();
      else {
        UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
        RecoverFromError(error);
        throw error;
      }
    }

    int next = CurrentStream.niy(1);
    if (next >= 48 && next <= 57 || next == 63 || next >= 65 && next <= 70 || next >= 97 && next <= 102) {
      for (int i = 0; i < 2; i++) {
        int c = CurrentStream.niy(1);
        if (c >= 48 && c <= 57 || c == 63 || c >= 65 && c <= 70 || c >= 97 && c <= 102)
          CurrentStream.niy();
        else {
          UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
          RecoverFromError(error);
          throw error;
        }
      }
    }

    if (CurrentStream.niy(1) == 45) {
      ryt(45);
      for (int i = 0; i < 4; i++) {
        int c = CurrentStream.niy(1);
        if (c >= 48 && c <= 57 || c >= 65 && c <= 70 || c >= 97 && c <= 102)
          CurrentStream.niy();
        else {
          UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
          RecoverFromError(error);
          throw error;
        }
      }

      int last = CurrentStream.niy(1);
      if (last >= 48 && last <= 57 || last >= 65 && last <= 70 || last >= 97 && last <= 102) {
        for (int i = 0; i < 2; i++) {
          int c = CurrentStream.niy(1);
          if (c >= 48 && c <= 57 || c >= 65 && c <= 70 || c >= 97 && c <= 102)
            CurrentStream.niy();
          else {
            UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
            RecoverFromError(error);
            throw error;
          }
        }
      }
    }

    ScanContext.afxt = ur_t;
    ScanContext.afxs = ur_s;
  }


  /// <summary>
  /// Fixed text through scn, typed 16.
  /// </summary>
  public void ScanKeywordY() {
    scn(StringTable.mxj(-726375702));
    ScanContext.afxt = 16;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// Fixed text through scn, typed 15.
  /// </summary>
  public void ScanKeywordZ() {
    scn(StringTable.mxj(-726375705));
    ScanContext.afxt = 15;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// Besides standing alone, ';' is the required last step of ScanImportRule, which then replaces
  /// the 100 set here.
  /// </summary>
  public void ScanSemicolon() {
    ryt(59);
    ScanContext.afxt = 100;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// A single ':' typed 21. Multi-character tokens beginning with ':' are chosen earlier by
  /// stringScanner and handled by their own scanners.
  /// </summary>
  public void ScanColon() {
    ryt(58);
    ScanContext.afxt = 21;
    ScanContext.afxs = 0;
  }


  public void ScanComma() {
    ryt(44);
    ScanContext.afxt = 22;
    ScanContext.afxs = 0;
  }


  public void ScanQuestionMark() {
    ryt(63);
    ScanContext.afxt = 91;
    ScanContext.afxs = 0;
  }


  public void ScanPercent() {
    ryt(37);
    ScanContext.afxt = 86;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// A lone '='. The attribute match operators are separate fixed-text scanners further down.
  /// </summary>
  public void ScanEquals() {
    ryt(61);
    ScanContext.afxt = 35;
    ScanContext.afxs = 0;
  }


  public void ScanSlash() {
    ryt(47);
    ScanContext.afxt = 103;
    ScanContext.afxs = 0;
  }


  public void ScanGreaterThan() {
    ryt(62);
    ScanContext.afxt = 43;
    ScanContext.afxs = 0;
  }


  public void ScanLessThan() {
    ryt(60);
    ScanContext.afxt = 62;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// braceDepth raised here is what ScanStringLiteral, SkipUntil and case-105 recovery read to tell
  /// that scanning is inside a block.
  /// </summary>
  public void ScanOpenBrace() {
    ryt(123);
    parseState.braceDepth++;
    ScanContext.afxt = 61;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// The depth never drops below zero, so an extra '}' is still tokenized as 95 without breaking
  /// the counting for later braces.
  /// </summary>
  public void ScanCloseBrace() {
    int re_z = 95;
    int re_p = 0;
    ryt(125);
    if (parseState.braceDepth > 0)
      parseState.braceDepth--;

    ScanContext.afxt = re_z;
    ScanContext.afxs = re_p;
  }


  /// <summary>
  /// Toggles instead of setting, because ScanQuotedText calls this for the opening quote, the
  /// closing quote, and every single quote inside double-quoted text.
  /// </summary>
  public void ScanSingleQuote() {
    ryt(39);
    parseState.inSingleQuote = !parseState.inSingleQuote;
    ScanContext.afxt = 7;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// Same toggle for the double quote. ScanQuotedText relies on the opener and the closer
  /// cancelling each other out.
  /// </summary>
  public void ScanDoubleQuote() {
    ryt(34);
    parseState.inDoubleQuote = !parseState.inDoubleQuote;
    ScanContext.afxt = 92;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// parenDepth rises for each '(' scanned as its own token and is clamped at zero by
  /// ScanCloseParen, just as the brace count is.
  /// </summary>
  public void ScanOpenParen() {
    ryt(40);
    parseState.parenDepth++;
    ScanContext.afxt = 64;
    ScanContext.afxs = 0;
  }


  public void ScanCloseParen() {
    int wh_z = 96;
    int wh_p = 0;
    ryt(41);
    if (parseState.parenDepth > 0)
      parseState.parenDepth--;

    ScanContext.afxt = wh_z;
    ScanContext.afxs = wh_p;
  }


  public void ScanOpenBracket() {
    ryt(91);
    ScanContext.afxt = 60;
    ScanContext.afxs = 0;
  }


  public void ScanCloseBracket() {
    ryt(93);
    ScanContext.afxt = 94;
    ScanContext.afxs = 0;
  }


  public void ScanBang() {
    ryt(33);
    ScanContext.afxt = 38;
    ScanContext.afxs = 0;
  }


  public void ScanTilde() {
    ryt(126);
    ScanContext.afxt = 110;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// Besides tokenizing a lone '-', this is called for both dashes of ScanWordKeyword, which
  /// overwrites the 69 set here.
  /// </summary>
  public void ScanMinus() {
    ryt(45);
    ScanContext.afxt = 69;
    ScanContext.afxs = 0;
  }


  public void ScanPlus() {
    ryt(43);
    ScanContext.afxt = 88;
    ScanContext.afxs = 0;
  }


  public void ScanStar() {
    ryt(42);
    ScanContext.afxt = 8;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// Consumes a run of one or more whitespace codes, 9, 10, 12, 13 or 32 (tab, LF, FF, CR, space),
  /// as one token typed 98. Code 11 is not included. Called with no whitespace next, it throws
  /// ExpectedTokenException 23.
  /// </summary>
  public void ScanWhitespace() {
    bool again;
    int ws_s = 98;
    int ws_p = 0;
    int ws_count = 0;
    while (true) {
      int ws_c = CurrentStream.niy(1);
      again = false;
      if (ws_c >= 9 && ws_c <= 10 || ws_c >= 12 && ws_c <= 13 || ws_c == 32) {
        if (CurrentStream.niy(1) >= 9 && CurrentStream.niy(1) <= 10 ||
            CurrentStream.niy(1) >= 12 && CurrentStream.niy(1) <= 13 || CurrentStream.niy(1) == 32)
          CurrentStream.niy();
        else {
          UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
          RecoverFromError(error);
          throw error;
        }
      }
      else if (ws_count >= 1)
        again = true;
      else throw new ExpectedTokenException(23, CurrentStream);

      if (again) break;

      ws_count++;
    }

    ScanContext.afxt = ws_s;
    ScanContext.afxs = ws_p;
  }


  /// <summary>
  /// Consumes the fixed opening text, then each body character through __n8e476f9fd8fa2d2977eaee4f
  /// until '*' is directly followed by '/', and then the fixed closing text. afxs is set to 99 here
  /// and in ScanLineComment, while the other scanners set it to 0.
  /// </summary>
  public void ScanBlockComment() {
    bool done;
    int bc_s = 23;
    scn(StringTable.mxj(-726375715));
    do {
      int alt = 2;
      int c = CurrentStream.niy(1);
      if (c == 42) {
        int next = CurrentStream.niy(2);
        if (next == 47) alt = 2;
        else if (next >= 0 && next <= 46 || next >= 48 && next <= 65535) alt = 1;
      }
      else if (c >= 0 && c <= 41 || c >= 43 && c <= 65535) alt = 1;

      done = alt != 1;
      if (!done) __n8e476f9fd8fa2d2977eaee4f();
    } while (!done);

    scn(StringTable.mxj(-726375724));
    ScanContext.afxt = bc_s;
    ScanContext.afxs = 99;
  }


  /// <summary>
  /// Consumes every code up to CR or LF, then requires that CR or LF and includes it in the token.
  /// A comment that runs to end of input stops the loop at -1 and then reaches the
  /// UnexpectedCharError branch.
  /// </summary>
  public void ScanLineComment() {
    bool done;
    int lc_s = 102;
    scn(StringTable.mxj(-726375741));
    do {
      int c = CurrentStream.niy(1);
      // The condition holds for every code from 0 to 65535 except 10 and 13, so only a line break
      // or -1 ends the loop.
      done = !(c != 10 && c != 13 && (c >= 0 && c <= 9 || c >= 11 && c <= 12 || c >= 14 && c <= 65535));
      if (!done) __n8e476f9fd8fa2d2977eaee4f();
    } while (!done);

    if (CurrentStream.niy(1) == 10 || CurrentStream.niy(1) == 13)
      CurrentStream.niy();
    else {
      UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
      RecoverFromError(error);
      throw error;
    }

    ScanContext.afxt = lc_s;
    ScanContext.afxs = 99;
  }


  /// <summary>
  /// Fixed text through scn, typed 40.
  /// </summary>
  public void ScanCdo() {
    scn(StringTable.mxj(-726375750));
    ScanContext.afxt = 40;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// An identifier with an optional leading '-' followed directly by '(', typed 42, e.g. -foo( or
  /// bar(. No space is allowed before the '('.
  /// </summary>
  public void ScanDashParen() {
    ScanDoubleHyphen();
    ryt(40);
    ScanContext.afxt = 42;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// Fixed text through scn, typed 49.
  /// </summary>
  public void ScanCdc() {
    scn(StringTable.mxj(-726375768));
    ScanContext.afxt = 49;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// Matches t, o (each also in escape form), then one or more groups of whitespace plus a word
  /// chosen by its first letter l, r, b or t. Each word's text comes from StringTable through scn.
  /// With no group after the two letters, ExpectedTokenException 28 is thrown.
  /// </summary>
  public void ScanLrbtKeyword() {
    bool again;
    int d_s = 63;
    int d_w = 0;
    ScanLetterT();
    ScanLetterO();
    int d_k = 0;
    while (true) {
      int d_n = CurrentStream.niy(1);
      again = false;
      if (d_n >= 9 && d_n <= 10 || d_n >= 12 && d_n <= 13 || d_n == 32) {
        int d_u = 0;
        // ScanWhitespace already consumes the whole run, so this inner loop always calls it once
        // and stops with d_u at 1 on the next pass.
        while (true) {
          int d_i = CurrentStream.niy(1);
          again = false;
          if (d_i >= 9 && d_i <= 10 || d_i >= 12 && d_i <= 13 || d_i == 32)
            ScanWhitespace();
          else if (d_u >= 1)
            again = true;
          else throw new ExpectedTokenException(26, CurrentStream);

          if (again) break;

          d_u++;
        }

        int d_p;
        // Only the first letter is inspected. Any other letter after the whitespace, such as 'x',
        // throws LexicalError 27 instead of ending the token.
        switch (CurrentStream.niy(1)) {
          case 108:
            d_p = 1;
            break;
          case 114:
            d_p = 2;
            break;
          case 98:
            d_p = 3;
            break;
          case 116:
            d_p = 4;
            break;
          default:
            throw new LexicalError(string.Empty, 27, 0, CurrentStream);
        }

        again = false;
        switch (d_p) {
          case 1:
            scn(StringTable.mxj(-726357052));
            break;
          case 2:
            scn(StringTable.mxj(-726357071));
            break;
          case 3:
            scn(StringTable.mxj(-726357047));
            break;
          case 4:
            scn(StringTable.mxj(-726357037));
            break;
        }
      }
      else if (d_k >= 1)
        again = true;
      else throw new ExpectedTokenException(28, CurrentStream);

      if (again) break;

      d_k++;
    }

    ScanContext.afxt = d_s;
    ScanContext.afxs = d_w;
  }


  /// <summary>
  /// Fixed text through scn, typed 28.
  /// </summary>
  public void ScanIncludeMatch() {
    scn(StringTable.mxj(-726375769));
    ScanContext.afxt = 28;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// Fixed text through scn, typed 104.
  /// </summary>
  public void ScanDashMatch() {
    scn(StringTable.mxj(-726375778));
    ScanContext.afxt = 104;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// Fixed text through scn, typed 34.
  /// </summary>
  public void ScanPrefixMatch() {
    scn(StringTable.mxj(-726375787));
    ScanContext.afxt = 34;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// Fixed text through scn, typed 24.
  /// </summary>
  public void ScanSuffixMatch() {
    scn(StringTable.mxj(-726375796));
    ScanContext.afxt = 24;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// Advances through __n8e476f9fd8fa2d2977eaee4f, the same call the comment loops use for each
  /// body character, and types the result 57.
  /// </summary>
  public void ScanSubstringMatch() {
    __n8e476f9fd8fa2d2977eaee4f();
    ScanContext.afxt = 57;
    ScanContext.afxs = 0;
  }


  /// <summary>
  /// An identifier is one start character from ScanIdentStart followed by any number of name
  /// characters, which also allow digits and '-'. a-1 passes and 1a does not. The loop stops at the
  /// first code outside the name set without consuming it.
  /// </summary>
  public void ScanIdentifier() {
    ScanIdentStart();
    bool again;
    do {
      int le_k = CurrentStream.niy(1);
      again = le_k == 45 || le_k >= 48 && le_k <= 57 || le_k >= 65 && le_k <= 90 || le_k == 92 || le_k == 95 ||
              le_k >= 97 && le_k <= 122 || le_k >= 128 && le_k <= 55295 || le_k >= 57344 && le_k <= 65533;
      if (again) ScanNameChar();
    } while (again);
  }


  /// <summary>
  /// Works like the tail of ScanIdentifier but requires at least one character and throws
  /// ExpectedTokenException 30 otherwise. The lf_i counter tracks how many characters have been
  /// taken so far.
  /// </summary>
  public void ScanIdentChars() {
    int lf_i = 0;
    while (true) {
      int lf_k = CurrentStream.niy(1);
      bool lf_n = false;
      if (lf_k == 45 || lf_k >= 48 && lf_k <= 57 || lf_k >= 65 && lf_k <= 90 || lf_k == 92 || lf_k == 95 ||
          lf_k >= 97 && lf_k <= 122 || lf_k >= 128 && lf_k <= 55295 || lf_k >= 57344 && lf_k <= 65533)
        ScanNameChar();
      else if (lf_i >= 1)
        lf_n = true;
      else throw new ExpectedTokenException(30, CurrentStream);

      if (lf_n) break;

      lf_i++;
    }
  }


  /// <summary>
  /// Picks the branch from the next code. Digits, '-' and end of input fall through to LexicalError
  /// 31. Letter ranges go to ryt with their bounds, and non-ASCII and backslash go to their own
  /// scanners.
  /// </summary>
  public void ScanIdentStart() {
    int c = CurrentStream.niy(1);
    int alt;
    if (c >= 97 && c <= 122)
      alt = 1;
    else if (c >= 65 && c <= 90)
      alt = 2;
    else if (c == 95)
      alt = 3;
    else if (c >= 128 && c <= 55295 || c >= 57344 && c <= 65533)
      alt = 4;
    else if (c == 92)
      alt = 5;
    else throw new LexicalError(string.Empty, 31, 0, CurrentStream);

    switch (alt) {
      default:
        return;
      case 1:
        ryt(97, 122);
        return;
      case 2:
        ryt(65, 90);
        return;
      case 3:
        ryt(95);
        return;
      case 4:
        ScanNonAscii();
        return;
      case 5:
        ScanEscape();
        return;
    }
  }


  /// <summary>
  /// Accepts one code in 128–55295 or 57344–65533. Surrogate halves and 65534–65535 are rejected
  /// after RecoverFromError has been called.
  /// </summary>
  public void ScanNonAscii() {
    if (CurrentStream.niy(1) >= 128 && CurrentStream.niy(1) <= 55295 ||
        CurrentStream.niy(1) >= 57344 && CurrentStream.niy(1) <= 65533) {
      CurrentStream.niy();
      return;
    }

    UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
    RecoverFromError(error);
    throw error;
  }


  /// <summary>
  /// Accepts one code from 0-9, A-F or a-f. Otherwise it calls RecoverFromError and throws, so
  /// callers check the code first when the digit is optional.
  /// </summary>
  public void ScanHexDigit() {
    if (CurrentStream.niy(1) >= 48 && CurrentStream.niy(1) <= 57 || CurrentStream.niy(1) >= 65 && CurrentStream.niy(1) <= 70 ||
        CurrentStream.niy(1) >= 97 && CurrentStream.niy(1) <= 102) {
      CurrentStream.niy();
      return;
    }

    UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
    RecoverFromError(error);
    throw error;
  }


  /// <summary>
  /// After '\', 1 to 6 hex digits form a numeric escape that may end with one whitespace: a newline
  /// through ScanNewline, or a space. Any other printable or non-ASCII code stands for itself.
  /// Given 0000411 after the backslash, the six digits 000041 are consumed and the final 1 is left.
  /// A tab, newline or control code directly after the backslash throws LexicalError 38.
  /// </summary>
  public void ScanEscape() {
    ryt(92);
    int c = CurrentStream.niy(1);
    int alt;
    if (c >= 48 && c <= 57 || c >= 65 && c <= 70 || c >= 97 && c <= 102)
      alt = 1;
    else if (c >= 32 && c <= 47 || c >= 58 && c <= 64 || c >= 71 && c <= 96 || c >= 103 && c <= 126 ||
             c >= 128 && c <= 55295 || c >= 57344 && c <= 65533)
      alt = 2;
    else throw new LexicalError(string.Empty, 38, 0, CurrentStream);

    if (alt == 1) {
      ScanHexDigit();
      // count starts at 1 because one hex digit was already consumed above, which caps the escape
      // at six digits.
      for (int count = 1; count < 6; count++) {
        int next = CurrentStream.niy(1);
        if (!(next >= 48 && next <= 57 || next >= 65 && next <= 70 || next >= 97 && next <= 102)) break;
        ScanHexDigit();
      }

      // At most one trailing whitespace is absorbed, and a CR LF pair counts as one through
      // ScanNewline.
      int tail = CurrentStream.niy(1);
      if (tail == 10 || tail >= 12 && tail <= 13) ScanNewline();
      else if (tail == 32) ryt(32);
      return;
    }

    if (CurrentStream.niy(1) >= 32 && CurrentStream.niy(1) <= 47 || CurrentStream.niy(1) >= 58 && CurrentStream.niy(1) <= 64 ||
        CurrentStream.niy(1) >= 71 && CurrentStream.niy(1) <= 96 || CurrentStream.niy(1) >= 103 && CurrentStream.niy(1) <= 126 ||
        CurrentStream.niy(1) >= 128 && CurrentStream.niy(1) <= 55295 ||
        CurrentStream.niy(1) >= 57344 && CurrentStream.niy(1) <= 65533) {
      CurrentStream.niy();
      return;
    }

    UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
    RecoverFromError(error);
    throw error;
  }


  /// <summary>
  /// Uses the same dispatch as ScanIdentStart but adds digits (alt 3) and '-' (alt 4). Anything
  /// outside these groups throws LexicalError 39.
  /// </summary>
  public void ScanNameChar() {
    int c = CurrentStream.niy(1);
    int alt;
    if (c >= 97 && c <= 122) alt = 1;
    else if (c >= 65 && c <= 90) alt = 2;
    else if (c >= 48 && c <= 57) alt = 3;
    else if (c == 45) alt = 4;
    else if (c == 95) alt = 5;
    else if (c >= 128 && c <= 55295 || c >= 57344 && c <= 65533) alt = 6;
    else if (c == 92) alt = 7;
    else throw new LexicalError(string.Empty, 39, 0, CurrentStream);

    switch (alt) {
      default:
        return;
      case 1:
        ryt(97, 122);
        return;
      case 2:
        ryt(65, 90);
        return;
      case 3:
        ryt(48, 57);
        return;
      case 4:
        ryt(45);
        return;
      case 5:
        ryt(95);
        return;
      case 6:
        ScanNonAscii();
        return;
      case 7:
        ScanEscape();
        return;
    }
  }


  /// <summary>
  /// Consumes one or more ASCII digits and stops at the first non-digit. With no digit at all it
  /// throws ExpectedTokenException 40.
  /// </summary>
  public void ScanDigits() {
    int count = 0;
    while (true) {
      int c = CurrentStream.niy(1);
      bool done = false;
      if (c >= 48 && c <= 57) {
        if (CurrentStream.niy(1) >= 48 && CurrentStream.niy(1) <= 57)
          CurrentStream.niy();
        else {
          UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
          RecoverFromError(error);
          throw error;
        }
      }
      else if (count >= 1)
        done = true;
      else throw new ExpectedTokenException(40, CurrentStream);

      if (done) break;

      count++;
    }
  }


  /// <summary>
  /// numberScanner.pby picks the shape. Case 1 is one or more digits, e.g. 42. Case 2 is optional
  /// digits, '.', then one or more digits, e.g. 3.14 or .5. Any other result returns without
  /// consuming anything.
  /// </summary>
  public void ScanNumber() {
    switch (numberScanner.pby(CurrentStream)) {
      case 1: {
        int count = 0;
        while (true) {
          int c = CurrentStream.niy(1);
          bool done = false;
          if (c >= 48 && c <= 57) {
            if (CurrentStream.niy(1) >= 48 && CurrentStream.niy(1) <= 57)
              CurrentStream.niy();
            else {
              UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
              RecoverFromError(error);
              throw error;
            }
          }
          else if (count >= 1)
            done = true;
          else throw new ExpectedTokenException(41, CurrentStream);

          if (done) return;

          count++;
        }
      }
      case 2: {
        while (CurrentStream.niy(1) >= 48 && CurrentStream.niy(1) <= 57) CurrentStream.niy();

        // The '.' is required in this branch and at least one digit must follow it, so 3. followed
        // by a space throws ExpectedTokenException 43.
        ryt(46);
        int count = 0;
        while (true) {
          int c = CurrentStream.niy(1);
          bool done = false;
          if (c >= 48 && c <= 57) {
            if (CurrentStream.niy(1) >= 48 && CurrentStream.niy(1) <= 57)
              CurrentStream.niy();
            else {
              UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
              RecoverFromError(error);
              throw error;
            }
          }
          else if (count >= 1)
            done = true;
          else throw new ExpectedTokenException(43, CurrentStream);

          if (done) return;

          count++;
        }
      }
    }
  }


  /// <summary>
  /// Matches a whole quoted string. The opener picks the loop, and body codes go through
  /// ScanStringChar. A quote of the other kind is consumed through its own toggle method, so that
  /// flag flips once for each such quote. Anything else ends the loop, and then the matching closer
  /// is required. Raw line breaks and control codes end the body before the closer check, while
  /// backslash-newline is handled inside ScanStringChar.
  /// </summary>
  public void ScanQuotedText() {
    int c = CurrentStream.niy(1);
    int quote;
    if (c == 34) quote = 1;
    else if (c == 39) quote = 2;
    else throw new LexicalError(string.Empty, 47, 0, CurrentStream);

    bool done;
    switch (quote) {
      case 1:
        ScanDoubleQuote();
        do {
          int a = CurrentStream.niy(1);
          done = false;
          if (a == 9 || a >= 32 && a <= 33 || a >= 35 && a <= 38 || a >= 40 && a <= 126 ||
              a >= 128 && a <= 55295 || a >= 57344 && a <= 65533)
            ScanStringChar();
          else if (a == 39)
            ScanSingleQuote();
          else done = true;
        } while (!done);

        ScanDoubleQuote();
        return;
      case 2:
        ScanSingleQuote();
        do {
          int b = CurrentStream.niy(1);
          done = false;
          if (b == 9 || b >= 32 && b <= 33 || b >= 35 && b <= 38 || b >= 40 && b <= 126 ||
              b >= 128 && b <= 55295 || b >= 57344 && b <= 65533)
            ScanStringChar();
          else if (b == 34)
            ScanDoubleQuote();
          else done = true;
        } while (!done);

        ScanSingleQuote();
        return;
    }
  }


  /// <summary>
  /// Scans the opener and body in the same way as ScanQuotedText but does not consume a closing
  /// quote, and it types the result 12.
  /// </summary>
  public void ScanStringLiteral() {
    int sl_t = 12;
    int sl_s = 0;
    int c = CurrentStream.niy(1);
    int quote;
    if (c == 34) quote = 1;
    else if (c == 39) quote = 2;
    else throw new LexicalError(string.Empty, 50, 0, CurrentStream);

    bool done;
    switch (quote) {
      case 1:
        ScanDoubleQuote();
        do {
          int a = CurrentStream.niy(1);
          done = false;
          if (a == 9 || a >= 32 && a <= 33 || a >= 35 && a <= 38 || a >= 40 && a <= 126 ||
              a >= 128 && a <= 55295 || a >= 57344 && a <= 65533)
            ScanStringChar();
          else if (a == 39)
            ScanSingleQuote();
          else done = true;
        } while (!done);

        break;
      case 2:
        ScanSingleQuote();
        do {
          int b = CurrentStream.niy(1);
          done = false;
          if (b == 9 || b >= 32 && b <= 33 || b >= 35 && b <= 38 || b >= 40 && b <= 126 ||
              b >= 128 && b <= 55295 || b >= 57344 && b <= 65533)
            ScanStringChar();
          else if (b == 34)
            ScanDoubleQuote();
          else done = true;
        } while (!done);

        break;
    }

    ScanContext.afxt = sl_t;
    ScanContext.afxs = sl_s;
    // Inside a block, the scanned text is searched for ';', or for '}' if there is none, and the
    // absolute position is passed to aiyx. With afxp 100 and text 'a;b, the index is 2 and the
    // position is 102. Outside blocks nothing is searched.
    if (parseState.braceDepth != 0) {
      string text = badw.axmy(ScanContext.afxp, badx() - 1);
      int stop = text.IndexOf(';');
      if (stop == -1) stop = text.IndexOf('}');
      if (stop != -1) {
        stop = ScanContext.afxp + stop;
        CurrentStream.aiyx(stop);
      }
    }

    // Both quote flags are cleared at the end, whatever the body toggled, so a string literal
    // never leaves quote state behind for later tokens.
    parseState.inSingleQuote = false;
    parseState.inDoubleQuote = false;
  }


  /// <summary>
  /// Chooses how one string body code is consumed. A backslash before LF, FF or CR is a line
  /// continuation: the backslash plus ScanNewline. Any other backslash, and ordinary printable or
  /// non-ASCII codes, go to ScanUrlChar. Space, '(' and ')' are matched directly here because
  /// ScanUrlChar's set leaves them out.
  /// </summary>
  public void ScanStringChar() {
    int c = CurrentStream.niy(1);
    int alt;
    if (c == 92) {
      int next = CurrentStream.niy(2);
      alt = next == 10 || next >= 12 && next <= 13 ? 5 : 1;
    }
    else if (c == 9 || c == 33 || c >= 35 && c <= 38 || c >= 42 && c <= 91 || c >= 93 && c <= 126 ||
             c >= 128 && c <= 55295 || c >= 57344 && c <= 65533)
      alt = 1;
    else if (c == 32) alt = 2;
    else if (c == 40) alt = 3;
    else if (c == 41) alt = 4;
    else throw new LexicalError(string.Empty, 51, 0, CurrentStream);

    switch (alt) {
      default:
        return;
      case 1:
        ScanUrlChar();
        return;
      case 2:
        ryt(32);
        return;
      case 3:
        ryt(40);
        return;
      case 4:
        ryt(41);
        return;
      case 5:
        ryt(92);
        ScanNewline();
        return;
    }
  }


  /// <summary>
  /// Consumes zero or more URL codes. Tab is included. The loop stops at space, newlines, quotes,
  /// '(', ')', other control codes or end of input.
  /// </summary>
  public void ScanUnquotedUrl() {
    bool again;
    do {
      int c = CurrentStream.niy(1);
      again = c == 9 || c == 33 || c >= 35 && c <= 38 || c >= 42 && c <= 126 || c >= 128 && c <= 55295 ||
              c >= 57344 && c <= 65533;
      if (again) ScanUrlChar();
    } while (again);
  }


  /// <summary>
  /// A backslash followed by a printable or non-ASCII code is an escape. A backslash before
  /// anything else, such as a tab or end of input, is consumed as a plain character, because 92
  /// lies in the 42–126 range of branch 1.
  /// </summary>
  public void ScanUrlChar() {
    int c = CurrentStream.niy(1);
    int alt;
    if (c == 92) {
      int next = CurrentStream.niy(2);
      alt = next >= 32 && next <= 126 || next >= 128 && next <= 55295 || next >= 57344 && next <= 65533 ? 3 : 1;
    }
    else if (c >= 128 && c <= 55295 || c >= 57344 && c <= 65533)
      alt = 2;
    else if (c == 9 || c == 33 || c >= 35 && c <= 38 || c >= 42 && c <= 91 || c >= 93 && c <= 126)
      alt = 1;
    else throw new LexicalError(string.Empty, 53, 0, CurrentStream);

    switch (alt) {
      default:
        return;
      case 1:
        if (CurrentStream.niy(1) == 9 || CurrentStream.niy(1) == 33 ||
            CurrentStream.niy(1) >= 35 && CurrentStream.niy(1) <= 38 ||
            CurrentStream.niy(1) >= 42 && CurrentStream.niy(1) <= 126) {
          CurrentStream.niy();
          return;
        }

        UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
        RecoverFromError(error);
        throw error;
      case 2:
        ScanNonAscii();
        return;
      case 3:
        ScanEscape();
        return;
    }
  }


  /// <summary>
  /// Accepts LF, CR LF as one newline, a lone CR, or FF. Anything else throws LexicalError 54. The
  /// CR branch checks niy(2) so that a CR LF pair is consumed together.
  /// </summary>
  public void ScanNewline() {
    switch (CurrentStream.niy(1)) {
      case 10:
        ryt(10);
        return;
      case 13:
        if (CurrentStream.niy(2) == 10) {
          ryt(13);
          ryt(10);
        }
        else ryt(13);
        return;
      case 12:
        ryt(12);
        return;
      default:
        throw new LexicalError(string.Empty, 54, 0, CurrentStream);
    }
  }


  /// <summary>
  /// Skips zero or more whitespace codes and never fails. It is used where whitespace is optional,
  /// as around the body of ScanUrlToken.
  /// </summary>
  public void ScanRequiredWhitespace() {
    bool again;
    do {
      int c = CurrentStream.niy(1);
      again = c >= 9 && c <= 10 || c >= 12 && c <= 13 || c == 32;
      if (again) CurrentStream.niy();
    } while (again);
  }


  /// <summary>
  /// Consumes exactly one whitespace code, or calls RecoverFromError and throws.
  /// </summary>
  public void ScanWhitespaceChar() {
    if (CurrentStream.niy(1) >= 9 && CurrentStream.niy(1) <= 10 ||
        CurrentStream.niy(1) >= 12 && CurrentStream.niy(1) <= 13 || CurrentStream.niy(1) == 32) {
      CurrentStream.niy();
      return;
    }

    UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
    RecoverFromError(error);
    throw error;
  }


  /// <summary>
  /// Matches the letter in either case, or a hex escape: '\', up to four '0's, then a first
  /// significant digit 4 or 6, after which scn matches the rest from a fixed text. One optional
  /// whitespace may end the escape. A backslash followed by the plain letter is not accepted here
  /// and throws LexicalError 60.
  /// </summary>
  public void ScanLetterA() {
    int c = CurrentStream.niy(1);
    if (c == 97) { ryt(97); return; }
    if (c == 65) { ryt(65); return; }
    if (c != 92) throw new LexicalError(string.Empty, 62, 0, CurrentStream);

    ryt(92);
    // The zero loop stops after four, so at most four padding zeros are absorbed before the
    // significant digit is checked.
    for (int zeros = 0; zeros < 4 && CurrentStream.niy(1) == 48; zeros++) ryt(48);
    int digit = CurrentStream.niy(1);
    if (digit == 52) scn(StringTable.mxj(-726375557));
    else if (digit == 54) scn(StringTable.mxj(-726375566));
    else throw new LexicalError(string.Empty, 60, 0, CurrentStream);

    int tail = CurrentStream.niy(1);
    if (tail == 10 || tail >= 12 && tail <= 13) ScanNewline();
    else if (tail == 32) ryt(32);
  }


  /// <summary>
  /// Same scheme as ScanLetterA for c and C. Error 69 is for a first code that is neither the
  /// letter nor '\', and error 67 for a significant digit other than 4 or 6.
  /// </summary>
  public void ScanLetterC() {
    int c = CurrentStream.niy(1);
    if (c == 99) { ryt(99); return; }
    if (c == 67) { ryt(67); return; }
    if (c != 92) throw new LexicalError(string.Empty, 69, 0, CurrentStream);

    ryt(92);
    for (int zeros = 0; zeros < 4 && CurrentStream.niy(1) == 48; zeros++) ryt(48);
    int digit = CurrentStream.niy(1);
    if (digit == 52) scn(StringTable.mxj(-726375575));
    else if (digit == 54) scn(StringTable.mxj(-726375584));
    else throw new LexicalError(string.Empty, 67, 0, CurrentStream);

    int tail = CurrentStream.niy(1);
    if (tail == 10 || tail >= 12 && tail <= 13) ScanNewline();
    else if (tail == 32) ryt(32);
  }


  /// <summary>
  /// Same scheme for d and D, with errors 76 and 74 in the same roles.
  /// </summary>
  public void ScanLetterD() {
    int c = CurrentStream.niy(1);
    if (c == 100) { ryt(100); return; }
    if (c == 68) { ryt(68); return; }
    if (c != 92) throw new LexicalError(string.Empty, 76, 0, CurrentStream);

    ryt(92);
    for (int zeros = 0; zeros < 4 && CurrentStream.niy(1) == 48; zeros++) ryt(48);
    int digit = CurrentStream.niy(1);
    if (digit == 52) scn(StringTable.mxj(-726375585));
    else if (digit == 54) scn(StringTable.mxj(-726375594));
    else throw new LexicalError(string.Empty, 74, 0, CurrentStream);

    int tail = CurrentStream.niy(1);
    if (tail == 10 || tail >= 12 && tail <= 13) ScanNewline();
    else if (tail == 32) ryt(32);
  }


  /// <summary>
  /// Same scheme for e and E, with errors 83 and 81. ScanCharsetRule relies on it twice.
  /// </summary>
  public void ScanLetterE() {
    int c = CurrentStream.niy(1);
    if (c == 101) { ryt(101); return; }
    if (c == 69) { ryt(69); return; }
    if (c != 92) throw new LexicalError(string.Empty, 83, 0, CurrentStream);

    ryt(92);
    for (int zeros = 0; zeros < 4 && CurrentStream.niy(1) == 48; zeros++) ryt(48);
    int digit = CurrentStream.niy(1);
    if (digit == 52) scn(StringTable.mxj(-726375603));
    else if (digit == 54) scn(StringTable.mxj(-726375612));
    else throw new LexicalError(string.Empty, 81, 0, CurrentStream);

    int tail = CurrentStream.niy(1);
    if (tail == 10 || tail >= 12 && tail <= 13) ScanNewline();
    else if (tail == 32) ryt(32);
  }


  /// <summary>
  /// Unlike ScanLetterA, this also accepts a backslash before the plain letter. niy(2) chooses
  /// between that form, a hex escape whose next code is 0, 4 or 6, and LexicalError 90 with 3. The
  /// choice is made before the backslash is consumed.
  /// </summary>
  public void ScanLetterL() {
    int c = CurrentStream.niy(1);
    if (c == 108) { ryt(108); return; }
    if (c == 76) { ryt(76); return; }
    if (c != 92) throw new LexicalError(string.Empty, 90, 0, CurrentStream);

    int next = CurrentStream.niy(2);
    if (next == 76 || next == 108) {
      ryt(92);
      if (CurrentStream.niy(1) == 76 || CurrentStream.niy(1) == 108) {
        CurrentStream.niy();
        return;
      }

      UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
      RecoverFromError(error);
      throw error;
    }

    if (next != 48 && next != 52 && next != 54) throw new LexicalError(string.Empty, 90, 3, CurrentStream);

    ryt(92);
    for (int zeros = 0; zeros < 4 && CurrentStream.niy(1) == 48; zeros++) ryt(48);
    int digit = CurrentStream.niy(1);
    if (digit == 52) scn(StringTable.mxj(-726375629));
    else if (digit == 54) scn(StringTable.mxj(-726375638));
    else throw new LexicalError(string.Empty, 88, 0, CurrentStream);

    int tail = CurrentStream.niy(1);
    if (tail == 10 || tail >= 12 && tail <= 13) ScanNewline();
    else if (tail == 32) ryt(32);
  }


  /// <summary>
  /// Like ScanLetterL for m, but after the digit 4 or 6 it also checks niy(2), which must be d or
  /// D. That choice and the digit select one of four fixed texts for scn. Any other code throws
  /// LexicalError 95 with 1 for digit 4 or 2 for digit 6.
  /// </summary>
  public void ScanLetterM() {
    int c = CurrentStream.niy(1);
    if (c == 109) { ryt(109); return; }
    if (c == 77) { ryt(77); return; }
    if (c != 92) throw new LexicalError(string.Empty, 97, 0, CurrentStream);

    int next = CurrentStream.niy(2);
    if (next == 77 || next == 109) {
      ryt(92);
      if (CurrentStream.niy(1) == 77 || CurrentStream.niy(1) == 109) {
        CurrentStream.niy();
        return;
      }

      UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
      RecoverFromError(error);
      throw error;
    }

    if (next != 48 && next != 52 && next != 54) throw new LexicalError(string.Empty, 97, 3, CurrentStream);

    ryt(92);
    for (int zeros = 0; zeros < 4 && CurrentStream.niy(1) == 48; zeros++) ryt(48);
    int digit = CurrentStream.niy(1);
    if (digit != 52 && digit != 54) throw new LexicalError(string.Empty, 95, 0, CurrentStream);

    int letter = CurrentStream.niy(2);
    if (letter == 100) scn(StringTable.mxj(digit == 52 ? -726375647 : -726375656));
    else if (letter == 68) scn(StringTable.mxj(digit == 52 ? -726375657 : -726375666));
    else throw new LexicalError(string.Empty, 95, digit == 52 ? 1 : 2, CurrentStream);

    int tail = CurrentStream.niy(1);
    if (tail == 10 || tail >= 12 && tail <= 13) ScanNewline();
    else if (tail == 32) ryt(32);
  }


  /// <summary>
  /// Same scheme as ScanLetterM for n, where the code after the digit must be e or E. Errors are
  /// 104 and 102, with 1 or 2 telling which digit was seen.
  /// </summary>
  public void ScanLetterN() {
    int c = CurrentStream.niy(1);
    if (c == 110) { ryt(110); return; }
    if (c == 78) { ryt(78); return; }
    if (c != 92) throw new LexicalError(string.Empty, 104, 0, CurrentStream);

    int next = CurrentStream.niy(2);
    if (next == 78 || next == 110) {
      ryt(92);
      if (CurrentStream.niy(1) == 78 || CurrentStream.niy(1) == 110) {
        CurrentStream.niy();
        return;
      }

      UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
      RecoverFromError(error);
      throw error;
    }

    if (next != 48 && next != 52 && next != 54) throw new LexicalError(string.Empty, 104, 3, CurrentStream);

    ryt(92);
    for (int zeros = 0; zeros < 4 && CurrentStream.niy(1) == 48; zeros++) ryt(48);
    int digit = CurrentStream.niy(1);
    if (digit != 52 && digit != 54) throw new LexicalError(string.Empty, 102, 0, CurrentStream);

    int letter = CurrentStream.niy(2);
    if (letter == 101) scn(StringTable.mxj(digit == 52 ? -726375675 : -726375428));
    else if (letter == 69) scn(StringTable.mxj(digit == 52 ? -726375445 : -726375454));
    else throw new LexicalError(string.Empty, 102, digit == 52 ? 1 : 2, CurrentStream);

    int tail = CurrentStream.niy(1);
    if (tail == 10 || tail >= 12 && tail <= 13) ScanNewline();
    else if (tail == 32) ryt(32);
  }


  /// <summary>
  /// Same scheme for o, where the code after the digit must be f or F, with errors 111 and 109.
  /// </summary>
  public void ScanLetterO() {
    int c = CurrentStream.niy(1);
    if (c == 111) { ryt(111); return; }
    if (c == 79) { ryt(79); return; }
    if (c != 92) throw new LexicalError(string.Empty, 111, 0, CurrentStream);

    int next = CurrentStream.niy(2);
    if (next == 79 || next == 111) {
      ryt(92);
      if (CurrentStream.niy(1) == 79 || CurrentStream.niy(1) == 111) {
        CurrentStream.niy();
        return;
      }

      UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
      RecoverFromError(error);
      throw error;
    }

    if (next != 48 && next != 52 && next != 54) throw new LexicalError(string.Empty, 111, 3, CurrentStream);

    ryt(92);
    for (int zeros = 0; zeros < 4 && CurrentStream.niy(1) == 48; zeros++) ryt(48);
    int digit = CurrentStream.niy(1);
    if (digit != 52 && digit != 54) throw new LexicalError(string.Empty, 109, 0, CurrentStream);

    int letter = CurrentStream.niy(2);
    if (letter == 102) scn(StringTable.mxj(digit == 52 ? -726375463 : -726375472));
    else if (letter == 70) scn(StringTable.mxj(digit == 52 ? -726375473 : -726375482));
    else throw new LexicalError(string.Empty, 109, digit == 52 ? 1 : 2, CurrentStream);

    int tail = CurrentStream.niy(1);
    if (tail == 10 || tail >= 12 && tail <= 13) ScanNewline();
    else if (tail == 32) ryt(32);
  }


  /// <summary>
  /// Like ScanLetterL, but the hex form must begin with 0, 5 or 7, and the first significant digit
  /// must be 5 or 7. The errors are 118 and 116.
  /// </summary>
  public void ScanLetterP() {
    int c = CurrentStream.niy(1);
    if (c == 112) { ryt(112); return; }
    if (c == 80) { ryt(80); return; }
    if (c != 92) throw new LexicalError(string.Empty, 118, 0, CurrentStream);

    int next = CurrentStream.niy(2);
    if (next == 80 || next == 112) {
      ryt(92);
      if (CurrentStream.niy(1) == 80 || CurrentStream.niy(1) == 112) {
        CurrentStream.niy();
        return;
      }

      UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
      RecoverFromError(error);
      throw error;
    }

    if (next != 48 && next != 53 && next != 55) throw new LexicalError(string.Empty, 118, 3, CurrentStream);

    ryt(92);
    for (int zeros = 0; zeros < 4 && CurrentStream.niy(1) == 48; zeros++) ryt(48);
    int digit = CurrentStream.niy(1);
    if (digit == 53) scn(StringTable.mxj(-726375491));
    else if (digit == 55) scn(StringTable.mxj(-726375500));
    else throw new LexicalError(string.Empty, 116, 0, CurrentStream);

    int tail = CurrentStream.niy(1);
    if (tail == 10 || tail >= 12 && tail <= 13) ScanNewline();
    else if (tail == 32) ryt(32);
  }


  /// <summary>
  /// Same scheme as ScanLetterP for r and R, with errors 125 and 123.
  /// </summary>
  public void ScanLetterR() {
    int c = CurrentStream.niy(1);
    if (c == 114) { ryt(114); return; }
    if (c == 82) { ryt(82); return; }
    if (c != 92) throw new LexicalError(string.Empty, 125, 0, CurrentStream);

    int next = CurrentStream.niy(2);
    if (next == 82 || next == 114) {
      ryt(92);
      if (CurrentStream.niy(1) == 82 || CurrentStream.niy(1) == 114) {
        CurrentStream.niy();
        return;
      }

      UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
      RecoverFromError(error);
      throw error;
    }

    if (next != 48 && next != 53 && next != 55) throw new LexicalError(string.Empty, 125, 3, CurrentStream);

    ryt(92);
    for (int zeros = 0; zeros < 4 && CurrentStream.niy(1) == 48; zeros++) ryt(48);
    int digit = CurrentStream.niy(1);
    if (digit == 53) scn(StringTable.mxj(-726375517));
    else if (digit == 55) scn(StringTable.mxj(-726375526));
    else throw new LexicalError(string.Empty, 123, 0, CurrentStream);

    int tail = CurrentStream.niy(1);
    if (tail == 10 || tail >= 12 && tail <= 13) ScanNewline();
    else if (tail == 32) ryt(32);
  }


  /// <summary>
  /// Same scheme as ScanLetterP for s and S, with errors 132 and 130.
  /// </summary>
  public void ScanLetterS() {
    int c = CurrentStream.niy(1);
    if (c == 115) { ryt(115); return; }
    if (c == 83) { ryt(83); return; }
    if (c != 92) throw new LexicalError(string.Empty, 132, 0, CurrentStream);

    int next = CurrentStream.niy(2);
    if (next == 83 || next == 115) {
      ryt(92);
      if (CurrentStream.niy(1) == 83 || CurrentStream.niy(1) == 115) {
        CurrentStream.niy();
        return;
      }

      UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
      RecoverFromError(error);
      throw error;
    }

    if (next != 48 && next != 53 && next != 55) throw new LexicalError(string.Empty, 132, 3, CurrentStream);

    ryt(92);
    for (int zeros = 0; zeros < 4 && CurrentStream.niy(1) == 48; zeros++) ryt(48);
    int digit = CurrentStream.niy(1);
    if (digit == 53) scn(StringTable.mxj(-726375535));
    else if (digit == 55) scn(StringTable.mxj(-726375544));
    else throw new LexicalError(string.Empty, 130, 0, CurrentStream);

    int tail = CurrentStream.niy(1);
    if (tail == 10 || tail >= 12 && tail <= 13) ScanNewline();
    else if (tail == 32) ryt(32);
  }


  /// <summary>
  /// Same scheme as ScanLetterP for t and T, with errors 139 and 137. ScanLrbtKeyword starts with
  /// it.
  /// </summary>
  public void ScanLetterT() {
    int c = CurrentStream.niy(1);
    if (c == 116) { ryt(116); return; }
    if (c == 84) { ryt(84); return; }
    if (c != 92) throw new LexicalError(string.Empty, 139, 0, CurrentStream);

    int next = CurrentStream.niy(2);
    if (next == 84 || next == 116) {
      ryt(92);
      if (CurrentStream.niy(1) == 84 || CurrentStream.niy(1) == 116) {
        CurrentStream.niy();
        return;
      }

      UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
      RecoverFromError(error);
      throw error;
    }

    if (next != 48 && next != 53 && next != 55) throw new LexicalError(string.Empty, 139, 3, CurrentStream);

    ryt(92);
    for (int zeros = 0; zeros < 4 && CurrentStream.niy(1) == 48; zeros++) ryt(48);
    int digit = CurrentStream.niy(1);
    if (digit == 53) scn(StringTable.mxj(-726375545));
    else if (digit == 55) scn(StringTable.mxj(-726377346));
    else throw new LexicalError(string.Empty, 137, 0, CurrentStream);

    int tail = CurrentStream.niy(1);
    if (tail == 10 || tail >= 12 && tail <= 13) ScanNewline();
    else if (tail == 32) ryt(32);
  }


  /// <summary>
  /// Same scheme as ScanLetterP for u and U, with errors 146 and 144. ScanUrlToken starts with it.
  /// </summary>
  public void ScanLetterU() {
    int c = CurrentStream.niy(1);
    if (c == 117) { ryt(117); return; }
    if (c == 85) { ryt(85); return; }
    if (c != 92) throw new LexicalError(string.Empty, 146, 0, CurrentStream);

    int next = CurrentStream.niy(2);
    if (next == 85 || next == 117) {
      ryt(92);
      if (CurrentStream.niy(1) == 85 || CurrentStream.niy(1) == 117) {
        CurrentStream.niy();
        return;
      }

      UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
      RecoverFromError(error);
      throw error;
    }

    if (next != 48 && next != 53 && next != 55) throw new LexicalError(string.Empty, 146, 3, CurrentStream);

    ryt(92);
    for (int zeros = 0; zeros < 4 && CurrentStream.niy(1) == 48; zeros++) ryt(48);
    int digit = CurrentStream.niy(1);
    if (digit == 53) scn(StringTable.mxj(-726377355));
    else if (digit == 55) scn(StringTable.mxj(-726377364));
    else throw new LexicalError(string.Empty, 144, 0, CurrentStream);

    int tail = CurrentStream.niy(1);
    if (tail == 10 || tail >= 12 && tail <= 13) ScanNewline();
    else if (tail == 32) ryt(32);
  }


  /// <summary>
  /// Same scheme as ScanLetterP for y and Y, with errors 153 and 151.
  /// </summary>
  public void ScanLetterY() {
    int c = CurrentStream.niy(1);
    if (c == 121) { ryt(121); return; }
    if (c == 89) { ryt(89); return; }
    if (c != 92) throw new LexicalError(string.Empty, 153, 0, CurrentStream);

    int next = CurrentStream.niy(2);
    if (next == 89 || next == 121) {
      ryt(92);
      if (CurrentStream.niy(1) == 89 || CurrentStream.niy(1) == 121) {
        CurrentStream.niy();
        return;
      }

      UnexpectedCharError error = new UnexpectedCharError((TokenSet)null, CurrentStream);
      RecoverFromError(error);
      throw error;
    }

    if (next != 48 && next != 53 && next != 55) throw new LexicalError(string.Empty, 153, 3, CurrentStream);

    ryt(92);
    for (int zeros = 0; zeros < 4 && CurrentStream.niy(1) == 48; zeros++) ryt(48);
    int digit = CurrentStream.niy(1);
    if (digit == 53) scn(StringTable.mxj(-726377381));
    else if (digit == 55) scn(StringTable.mxj(-726377390));
    else throw new LexicalError(string.Empty, 151, 0, CurrentStream);

    int tail = CurrentStream.niy(1);
    if (tail == 10 || tail >= 12 && tail <= 13) ScanNewline();
    else if (tail == 32) ryt(32);
  }


  /// <summary>
  /// Entry point for scanning one token. stringScanner.pby (the matcher given ClassifyChar as its
  /// handler) returns a case from 1 to 67, and the chosen scanner consumes the token and sets afxt
  /// and afxs. A result outside that range returns without scanning.
  /// </summary>
  public override void ScanNextToken() {
    switch (stringScanner.pby(CurrentStream)) {
      default: return;
      case 1: ScanHash(); return;
      case 2: ScanCaret(); return;
      case 3: ScanPipe(); return;
      case 4: ScanColumn(); return;
      case 5: ScanGeneralSibling(); return;
      case 6: ScanDoubleHyphen(); return;
      case 7: ScanWordKeyword(); return;
      case 8: ScanImportRule(); return;
      case 9: ScanVendorAtRule(); return;
      case 10: ScanKeywordC(); return;
      case 11: ScanKeywordE(); return;
      case 12: ScanNotKeyword(); return;
      case 13: ScanAndKeyword(); return;
      case 14: ScanOnlyKeyword(); return;
      case 15: ScanKeywordT(); return;
      case 16: ScanReservedWord(); return;
      case 17: ScanKeywordV(); return;
      case 18: ScanRightParenKeyword(); return;
      case 19: ScanKeywordM(); return;
      case 20: ScanCharsetRule(); return;
      case 21: ScanAtDashRule(); return;
      case 22: ScanDotIdentifier(); return;
      case 23: ScanQuotedString(); return;
      case 24: ScanHashName(); return;
      case 25: ScanNthFormula(); return;
      case 26: ScanSignedInteger(); return;
      case 27: ScanSignedPercentage(); return;
      case 28: ScanSignedDimension(); return;
      case 29: ScanUrlToken(); return;
      case 30: ScanUnicodeRange(); return;
      case 31: ScanKeywordY(); return;
      case 32: ScanKeywordZ(); return;
      case 33: ScanSemicolon(); return;
      case 34: ScanColon(); return;
      case 35: ScanComma(); return;
      case 36: ScanQuestionMark(); return;
      case 37: ScanPercent(); return;
      case 38: ScanEquals(); return;
      case 39: ScanSlash(); return;
      case 40: ScanGreaterThan(); return;
      case 41: ScanLessThan(); return;
      case 42: ScanOpenBrace(); return;
      case 43: ScanCloseBrace(); return;
      case 44: ScanSingleQuote(); return;
      case 45: ScanDoubleQuote(); return;
      case 46: ScanOpenParen(); return;
      case 47: ScanCloseParen(); return;
      case 48: ScanOpenBracket(); return;
      case 49: ScanCloseBracket(); return;
      case 50: ScanBang(); return;
      case 51: ScanTilde(); return;
      case 52: ScanMinus(); return;
      case 53: ScanPlus(); return;
      case 54: ScanStar(); return;
      case 55: ScanWhitespace(); return;
      case 56: ScanBlockComment(); return;
      case 57: ScanLineComment(); return;
      case 58: ScanCdo(); return;
      case 59: ScanDashParen(); return;
      case 60: ScanCdc(); return;
      case 61: ScanLrbtKeyword(); return;
      case 62: ScanIncludeMatch(); return;
      case 63: ScanDashMatch(); return;
      case 64: ScanPrefixMatch(); return;
      case 65: ScanSuffixMatch(); return;
      case 66: ScanSubstringMatch(); return;
      case 67: ScanStringLiteral(); return;
    }
  }
}
