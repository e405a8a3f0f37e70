/*
 * Builds the parser's state table: each field holds one LexemeDispatcher, a named state that maps
 * lexemes to handler methods of a single shared HandlerCache, with one or more default handlers
 * and a character table from CharTables or from a base state. The constructor creates every state
 * once. Some states start from scratch, and others start from an existing state and override a few
 * entries, so a base state must be assigned before any state built from it. Public getters hand
 * the states to the parser, whose handlers push, pop and replace them on its state stack. Two
 * static helpers close a phrase query and rebuild the query tree around a binary operator.
 */
using GalnoRas.Search.QueryParser;

internal sealed partial class QueryGrammar
{
    /// <summary>
    /// One field per parser state. Each is assigned exactly once, in the constructor, through its
    /// private setter overload, and only the constructor calls those setters here.
    /// </summary>
    private LexemeDispatcher rootReading;
    private LexemeDispatcher queryExpectation;
    private LexemeDispatcher unaryQueryExpectation;
    private LexemeDispatcher wordReading;
    private LexemeDispatcher wordAndWhitespaceReading;
    private LexemeDispatcher wordPatternQuestionMarkReading;
    private LexemeDispatcher wordPatternReading;
    private LexemeDispatcher wordPatternMinCharsReading;
    private LexemeDispatcher wordPatternTildeReading;
    private LexemeDispatcher wordPatternMaxCharsReading;
    private LexemeDispatcher wordPatternClosingParenthesisReading;
    private LexemeDispatcher parenthesizedQueryArgument;
    private LexemeDispatcher regexPatternExpectation;
    private LexemeDispatcher regexQueryWasRead;
    private LexemeDispatcher numericRangeSecondNumber;
    private LexemeDispatcher nonRegexQueryWasRead;
    private LexemeDispatcher dateRangeFirstDate;
    private LexemeDispatcher dateRangeSecondDate;
    private LexemeDispatcher phraseQueryItemExpectation;
    private LexemeDispatcher phraseQueryWordReading;
    private LexemeDispatcher phraseQueryQuestionMarkWasRead;
    private LexemeDispatcher phraseQueryWordPatternReading;
    private LexemeDispatcher phraseQueryWildcardFirstNumber;
    private LexemeDispatcher phraseQueryWildcardTilda;
    private LexemeDispatcher phraseQueryWildcardSecondNumber;
    private LexemeDispatcher escapeSequenceReading;
    private LexemeDispatcher hexDigit0Reading;
    private LexemeDispatcher hexDigit1Reading;
    private LexemeDispatcher hexDigit2Reading;
    private LexemeDispatcher hexDigit3Reading;

    public QueryGrammar(QueryParser2 parser)
    {
        // Each state built from scratch takes one of these four tables as its third argument: the
        // two regex states use charMask, the escape state uses allowedChars, HexDigit0 uses
        // hexDigitChars, and every other such state uses specialChars. States built from a base
        // pass that base dispatcher instead.
        var charMask = CharTables.GetCharMask();
        var specialChars = CharTables.GetSpecialChars();
        var allowedChars = CharTables.GetAllowedChars();
        var hexDigitChars = CharTables.GetHexDigitChars();
        // The 22 spellings of a hexadecimal digit, with a to f in both lower and upper case so
        // either case is accepted. The same array is the lexeme key set for all four hex-digit
        // states.
        string[] hexDigits = new string[]
        {
            "0",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "a",
            "b",
            "c",
            "d",
            "e",
            "f",
            "A",
            "B",
            "C",
            "D",
            "E",
            "F"
        };
        // Every handler registered below is a method of this one shared HandlerCache instance.
        var handlers = HandlerCache.Instance;
        // Root_Reading registers no lexeme entries, only a default handler.
        this.RootReading(new LexemeDispatcher("Root_Reading", parser, specialChars)
            .SetDefaultHandler(handlers.OnRootReadingEnd));
        // The three-argument AddHandlers form maps the first lexeme and every extra spelling in
        // the array to the same handler, so both ! and NOT reach OnQueryExpectationNot.
        this.QueryExpectation(new LexemeDispatcher("Query_Expectation", parser, specialChars)
            .SetDefaultHandler(handlers.OnQueryExpectationText)
            .AddHandlers(" ", handlers.OnQueryExpectationSpace)
            .AddHandlers("?", handlers.OnQueryExpectationQuestionMark)
            .AddHandlers("(", handlers.OnQueryExpectationOpenParen)
            .AddHandlers(")", handlers.OnQueryExpectationCloseParen)
            .AddHandlers("\\", handlers.OnQueryExpectationBackslash)
            .AddHandlers("\"", handlers.OnQueryExpectationQuote)
            .AddHandlers("^", handlers.OnQueryExpectationCaret)
            .AddHandlers("!", handlers.OnQueryExpectationNot, new string[] { "NOT" }));
        // SetDefaultHandler is chained twice, with the End handler first and the Text handler
        // second; most reading states below use the same pairing. The colon entry's array sends
        // eleven operator and bracket spellings, including the word forms AND and OR, to one
        // operator handler.
        this.PhraseQueryWordPatternReading(new LexemeDispatcher("PhraseQuery_WordPatternReading", parser, specialChars)
            .SetDefaultHandler(handlers.OnPhraseWordPatternEnd)
            .SetDefaultHandler(handlers.OnPhraseWordPatternText)
            .AddHandlers(":", handlers.OnPhraseWordPatternOperator, new string[]
            {
                "(",
                ")",
                "!",
                "^",
                "~",
                "&",
                "AND",
                "|",
                "||",
                "OR"
            })
            .AddHandlers(" ", handlers.OnPhraseWordPatternSpace)
            .AddHandlers("*", handlers.OnPhraseWordPatternAsterisk)
            .AddHandlers("?", handlers.OnPhraseWordPatternQuestionMark)
            .AddHandlers("\"", handlers.OnPhraseWordPatternQuote));
        // Built from PhraseQueryWordPatternReading, so that state must already be assigned. It
        // replaces the default text handler and sets its own ( entry on top of the base state's
        // entries.
        this.PhraseQueryQuestionMarkWasRead(new LexemeDispatcher("PhraseQuery_QuestionMarkWasRead", parser, this.PhraseQueryWordPatternReading())
            .ReplaceDefaultHandler(handlers.OnPhraseQuestionMarkText)
            .SetHandlers("(", handlers.OnPhraseQuestionMarkOpenParen));
        // Has a single default handler. Nine operator and bracket characters share one handler,
        // and unlike the neighbouring phrase states the word forms AND and OR are not among them.
        this.PhraseQueryWordReading(new LexemeDispatcher("PhraseQuery_WordReading", parser, specialChars)
            .SetDefaultHandler(handlers.OnPhraseWordText)
            .AddHandlers("(", handlers.OnPhraseWordOperator, new string[]
            {
                ")",
                ":",
                "&",
                "|",
                "!",
                "^",
                "~",
                "*"
            })
            .AddHandlers(" ", handlers.OnPhraseWordSpace)
            .AddHandlers("?", handlers.OnPhraseWordQuestionMark)
            .AddHandlers("\\", handlers.OnPhraseWordBackslash)
            .AddHandlers("\"", handlers.OnPhraseWordQuote));
        // The operator array covers twelve spellings in all, including both ~ and ~~ and the word
        // forms AND and OR. Backslash, *, ?, space and the quote each get their own handler.
        this.PhraseQueryItemExpectation(new LexemeDispatcher("PhraseQuery_ItemExpectation", parser, specialChars)
            .SetDefaultHandler(handlers.OnPhraseItemEnd)
            .SetDefaultHandler(handlers.OnPhraseItemText)
            .AddHandlers("\\", handlers.OnPhraseItemBackslash)
            .AddHandlers("*", handlers.OnPhraseItemAsterisk)
            .AddHandlers("?", handlers.OnPhraseItemQuestionMark)
            .AddHandlers(" ", handlers.OnPhraseItemSpace)
            .AddHandlers("\"", handlers.OnPhraseItemQuote)
            .AddHandlers("(", handlers.OnPhraseItemOperator, new string[]
            {
                ")",
                "!",
                "^",
                "&",
                "AND",
                "|",
                "||",
                "OR",
                "~",
                "~~",
                ":"
            }));
        // The operator array adds * to the item state's twelve spellings, thirteen in all. This
        // state is also the base for PhraseQueryWildcardSecondNumber, so it must be built before
        // that one.
        this.PhraseQueryWildcardFirstNumber(new LexemeDispatcher("PhraseQuery_WildcardFirstNumber", parser, specialChars)
            .SetDefaultHandler(handlers.OnWildcardFirstNumberEnd)
            .SetDefaultHandler(handlers.OnWildcardFirstNumberText)
            .AddHandlers("\"", handlers.OnWildcardFirstNumberQuote)
            .AddHandlers(" ", handlers.OnWildcardFirstNumberSpace)
            .AddHandlers("(", handlers.OnWildcardFirstNumberOperator, new string[]
            {
                ")",
                "!",
                "^",
                "&",
                "AND",
                "|",
                "||",
                "OR",
                "~",
                "~~",
                "*",
                ":"
            }));
        // Because * and ~~ have dedicated handlers here, the operator array leaves them out while
        // still sending a single ~ to the operator handler.
        this.PhraseQueryWildcardTilda(new LexemeDispatcher("PhraseQuery_WildcardTilda", parser, specialChars)
            .SetDefaultHandler(handlers.OnWildcardTildaEnd)
            .SetDefaultHandler(handlers.OnWildcardTildaText)
            .AddHandlers(" ", handlers.OnWildcardTildaSpace)
            .AddHandlers("*", handlers.OnWildcardTildaAsterisk)
            .AddHandlers("~~", handlers.OnWildcardTildaDoubleTilde)
            .AddHandlers("\"", handlers.OnWildcardTildaQuote)
            .AddHandlers("(", handlers.OnWildcardTildaOperator, new string[]
            {
                ")",
                "!",
                "^",
                "&",
                "AND",
                "|",
                "||",
                "OR",
                "~",
                ":"
            }));
        // Starts from the first-number state and replaces both default handlers, End first and
        // Text second, plus the quote entry. Its space and operator entries come from the
        // first-number state.
        this.PhraseQueryWildcardSecondNumber(new LexemeDispatcher("PhraseQuery_WildcardSecondNumber", parser, this.PhraseQueryWildcardFirstNumber())
            .ReplaceDefaultHandler(handlers.OnWildcardSecondNumberEnd)
            .ReplaceDefaultHandler(handlers.OnWildcardSecondNumberText)
            .SetHandlers("\"", handlers.OnWildcardSecondNumberQuote));
        // Derived from QueryExpectation, so it must come after that assignment. It sets a default
        // handler and its own ^ entry on top of the base state's entries, such as ! and NOT.
        this.UnaryQueryExpectation(new LexemeDispatcher("UnaryQuery_Expectation", parser, this.QueryExpectation())
            .SetDefaultHandler(handlers.OnUnaryQueryEnd)
            .SetHandlers("^", handlers.OnUnaryQueryCaret));
        // & and AND go to one handler, and |, || and OR go to another. ) ! ^ ~ and : share
        // OnWordPatternOperator. This state is the base of the question-mark state built next.
        this.WordPatternReading(new LexemeDispatcher("WordPattern_Reading", parser, specialChars)
            .SetDefaultHandler(handlers.OnWordPatternEnd)
            .SetDefaultHandler(handlers.OnWordPatternText)
            .SetHandlers("(", handlers.OnWordPatternOpenParen)
            .AddHandlers(":", handlers.OnWordPatternOperator, new string[]
            {
                ")",
                "!",
                "^",
                "~"
            })
            .AddHandlers("&", handlers.OnWordPatternAnd, new string[] { "AND" })
            .AddHandlers("|", handlers.OnWordPatternOr, new string[] { "||", "OR" })
            .AddHandlers(" ", handlers.OnWordPatternSpace)
            .AddHandlers("?", handlers.OnWordPatternQuestionMark));
        // Starts from WordPatternReading, replaces only the default text handler and sets its own
        // ( entry.
        this.WordPatternQuestionMarkReading(new LexemeDispatcher("WordPattern_QuestionMarkWasRead", parser, this.WordPatternReading())
            .ReplaceDefaultHandler(handlers.OnPatternQuestionMarkText)
            .SetHandlers("(", handlers.OnPatternQuestionMarkOpenParen));
        // Registers no lexemes, only the End and Text default pair. The max-chars state below is
        // built the same way.
        this.WordPatternMinCharsReading(new LexemeDispatcher("WordPattern_MinCharsReading", parser, specialChars)
            .SetDefaultHandler(handlers.OnMinCharsEnd)
            .SetDefaultHandler(handlers.OnMinCharsText));
        // A second ~ has its own handler here. Anything else reaches one of the two default
        // handlers.
        this.WordPatternTildeReading(new LexemeDispatcher("WordPattern_TildeReading", parser, specialChars)
            .SetDefaultHandler(handlers.OnPatternTildeEnd)
            .SetDefaultHandler(handlers.OnPatternTildeText)
            .AddHandlers("~", handlers.OnPatternTildeTilde));
        this.WordPatternMaxCharsReading(new LexemeDispatcher("WordPattern_MaxCharsReading", parser, specialChars)
            .SetDefaultHandler(handlers.OnMaxCharsEnd)
            .SetDefaultHandler(handlers.OnMaxCharsText));
        // Only ) is registered. Every other lexeme reaches one of the default handlers.
        this.WordPatternClosingParenthesisReading(new LexemeDispatcher("WordPattern_ClosingParenthesisReading", parser, specialChars)
            .SetDefaultHandler(handlers.OnPatternClosingParenEnd)
            .SetDefaultHandler(handlers.OnPatternClosingParenText)
            .AddHandlers(")", handlers.OnPatternClosingParenCloseParen));
        // Must be built before WordReading, which starts from it. ~ and ~~ are registered as
        // separate entries with different handlers, and & with AND and | with || and OR share
        // handlers as in the other states.
        this.WordAndWhitespaceReading(new LexemeDispatcher("WordAndWhitespace_WasRead", parser, specialChars)
            .SetDefaultHandler(handlers.OnWordWasReadEnd)
            .AddHandlers(" ", handlers.OnWordWasReadSpace)
            .AddHandlers(":", handlers.OnWordWasReadColon)
            .AddHandlers("&", handlers.OnWordWasReadAnd, new string[] { "AND" })
            .AddHandlers("|", handlers.OnWordWasReadOr, new string[] { "||", "OR" })
            .AddHandlers("~", handlers.OnWordWasReadTilde)
            .AddHandlers("~~", handlers.OnWordWasReadDoubleTilde)
            .AddHandlers("(", handlers.OnWordWasReadOpenParen)
            .AddHandlers(")", handlers.OnWordWasReadCloseParen));
        // Starts from WordAndWhitespaceReading, so that state's entries for :, &, |, ~, ~~, ( and
        // ) are the starting point while a word is read. SetHandlers gives it its own space
        // handler, and !, ^ and * share one operator handler.
        this.WordReading(new LexemeDispatcher("Word_Reading", parser, this.WordAndWhitespaceReading())
            .SetDefaultHandler(handlers.OnWordReadingText)
            .SetHandlers(" ", handlers.OnWordReadingSpace)
            .AddHandlers("!", handlers.OnWordReadingOperator, new string[] { "^", "*" })
            .AddHandlers("\\", handlers.OnWordReadingBackslash)
            .AddHandlers("?", handlers.OnWordReadingQuestionMark));
        // Both regex states use charMask instead of specialChars. RegexQueryWasRead, built next,
        // registers only a default handler.
        this.RegexPatternExpectation(new LexemeDispatcher("RegexQuery_PatternExpectation", parser, charMask)
            .SetDefaultHandler(handlers.OnRegexPatternEnd)
            .SetDefaultHandler(handlers.OnRegexPatternText));
        this.RegexQueryWasRead(new LexemeDispatcher("RegexQuery_WasRead", parser, charMask)
            .SetDefaultHandler(handlers.OnRegexQueryEnd));
        // Only space and ) are registered. Everything else goes to the default handler.
        this.ParenthesizedQueryArgument(new LexemeDispatcher("ParenthesizedQuery_Argument", parser, specialChars)
            .SetDefaultHandler(handlers.OnParenthesizedArgumentEnd)
            .AddHandlers(" ", handlers.OnParenthesizedArgumentSpace)
            .SetHandlers(")", handlers.OnParenthesizedArgumentCloseParen));
        // ~ and ~~ are separate entries with their own handlers. The second-date state has a )
        // entry instead.
        this.DateRangeFirstDate(new LexemeDispatcher("DateRangeQuery_FirstDate", parser, specialChars)
            .SetDefaultHandler(handlers.OnFirstDateEnd)
            .SetDefaultHandler(handlers.OnFirstDateText)
            .AddHandlers("~", handlers.OnFirstDateTilde)
            .AddHandlers("~~", handlers.OnFirstDateDoubleTilde));
        this.DateRangeSecondDate(new LexemeDispatcher("DateRangeQuery_SecondDate", parser, specialChars)
            .SetDefaultHandler(handlers.OnSecondDateEnd)
            .SetDefaultHandler(handlers.OnSecondDateText)
            .AddHandlers(")", handlers.OnSecondDateCloseParen));
        // Only space is registered, beside the End and Text default pair.
        this.NumericRangeSecondNumber(new LexemeDispatcher("NumericRangeQuery_SecondNumber", parser, specialChars)
            .SetDefaultHandler(handlers.OnSecondNumberEnd)
            .SetDefaultHandler(handlers.OnSecondNumberText)
            .AddHandlers(" ", handlers.OnSecondNumberSpace));
        // ApplyBinaryOperator and CompletePhraseQuery both use a state of this name, obtained
        // through parser.GetBuilder(). This state maps & and AND to one handler and |, || and OR
        // to another.
        this.NonRegexQueryWasRead(new LexemeDispatcher("NonRegexQuery_WasRead", parser, specialChars)
            .SetDefaultHandler(handlers.OnNonRegexQueryEnd)
            .AddHandlers(" ", handlers.OnNonRegexQuerySpace)
            .AddHandlers("&", handlers.OnNonRegexQueryAnd, new string[] { "AND" })
            .AddHandlers("|", handlers.OnNonRegexQueryOr, new string[] { "||", "OR" })
            .AddHandlers(")", handlers.OnNonRegexQueryCloseParen));
        // Uses allowedChars. Twelve characters that act as operators, brackets or escapes
        // elsewhere in the grammar go to OnEscapeSequenceSpecial, while s and u each have their
        // own handler.
        this.EscapeSequenceReading(new LexemeDispatcher("EscapeSequence_Reading", parser, allowedChars)
            .SetDefaultHandler(handlers.OnEscapeSequenceEnd)
            .SetDefaultHandler(handlers.OnEscapeSequenceText)
            .AddHandlers("(", handlers.OnEscapeSequenceSpecial, new string[]
            {
                ")",
                ":",
                "\"",
                "&",
                "|",
                "!",
                "^",
                "~",
                "*",
                "?",
                "\\"
            })
            .AddHandlers("s", handlers.OnEscapeSequenceS)
            .AddHandlers("u", handlers.OnEscapeSequenceUnicode));
        // Base of the other three hex-digit states, so it must be built before them. Every one of
        // the 22 hexDigits spellings maps to OnHexDigit0Digit.
        this.HexDigit0Reading(new LexemeDispatcher("HexDigit0_Reading", parser, hexDigitChars)
            .SetDefaultHandler(handlers.OnHexDigit0End)
            .SetDefaultHandler(handlers.OnHexDigit0Text)
            .AddHandlers(hexDigits, handlers.OnHexDigit0Digit));
        // HexDigit1 to HexDigit3 each start from HexDigit0 and set only their own digit handler,
        // so they share its character table and default handlers.
        this.HexDigit1Reading(new LexemeDispatcher("HexDigit1_Reading", parser, this.HexDigit0Reading())
            .SetHandlers(hexDigits, handlers.OnHexDigit1Digit));
        this.HexDigit2Reading(new LexemeDispatcher("HexDigit2_Reading", parser, this.HexDigit0Reading())
            .SetHandlers(hexDigits, handlers.OnHexDigit2Digit));
        this.HexDigit3Reading(new LexemeDispatcher("HexDigit3_Reading", parser, this.HexDigit0Reading())
            .SetHandlers(hexDigits, handlers.OnHexDigit3Digit));
    }

    /// <summary>
    /// Each state has a public parameterless getter and a private setter overload of the same name.
    /// Because the overloads differ by parameter, constructor calls such as
    /// this.RootReading(dispatcher) resolve to the setter.
    /// </summary>
    public LexemeDispatcher RootReading()
    {
        return this.rootReading;
    }

    private void RootReading(LexemeDispatcher value)
    {
        this.rootReading = value;
    }

    public LexemeDispatcher QueryExpectation()
    {
        return this.queryExpectation;
    }

    private void QueryExpectation(LexemeDispatcher value)
    {
        this.queryExpectation = value;
    }

    public LexemeDispatcher UnaryQueryExpectation()
    {
        return this.unaryQueryExpectation;
    }

    private void UnaryQueryExpectation(LexemeDispatcher value)
    {
        this.unaryQueryExpectation = value;
    }

    public LexemeDispatcher WordReading()
    {
        return this.wordReading;
    }

    private void WordReading(LexemeDispatcher value)
    {
        this.wordReading = value;
    }

    public LexemeDispatcher WordAndWhitespaceReading()
    {
        return this.wordAndWhitespaceReading;
    }

    private void WordAndWhitespaceReading(LexemeDispatcher value)
    {
        this.wordAndWhitespaceReading = value;
    }

    public LexemeDispatcher WordPatternQuestionMarkReading()
    {
        return this.wordPatternQuestionMarkReading;
    }

    private void WordPatternQuestionMarkReading(LexemeDispatcher value)
    {
        this.wordPatternQuestionMarkReading = value;
    }

    public LexemeDispatcher WordPatternReading()
    {
        return this.wordPatternReading;
    }

    private void WordPatternReading(LexemeDispatcher value)
    {
        this.wordPatternReading = value;
    }

    public LexemeDispatcher WordPatternMinCharsReading()
    {
        return this.wordPatternMinCharsReading;
    }

    private void WordPatternMinCharsReading(LexemeDispatcher value)
    {
        this.wordPatternMinCharsReading = value;
    }

    public LexemeDispatcher WordPatternTildeReading()
    {
        return this.wordPatternTildeReading;
    }

    private void WordPatternTildeReading(LexemeDispatcher value)
    {
        this.wordPatternTildeReading = value;
    }

    public LexemeDispatcher WordPatternMaxCharsReading()
    {
        return this.wordPatternMaxCharsReading;
    }

    private void WordPatternMaxCharsReading(LexemeDispatcher value)
    {
        this.wordPatternMaxCharsReading = value;
    }

    public LexemeDispatcher WordPatternClosingParenthesisReading()
    {
        return this.wordPatternClosingParenthesisReading;
    }

    private void WordPatternClosingParenthesisReading(LexemeDispatcher value)
    {
        this.wordPatternClosingParenthesisReading = value;
    }

    public LexemeDispatcher ParenthesizedQueryArgument()
    {
        return this.parenthesizedQueryArgument;
    }

    private void ParenthesizedQueryArgument(LexemeDispatcher value)
    {
        this.parenthesizedQueryArgument = value;
    }

    public LexemeDispatcher RegexPatternExpectation()
    {
        return this.regexPatternExpectation;
    }

    private void RegexPatternExpectation(LexemeDispatcher value)
    {
        this.regexPatternExpectation = value;
    }

    public LexemeDispatcher RegexQueryWasRead()
    {
        return this.regexQueryWasRead;
    }

    private void RegexQueryWasRead(LexemeDispatcher value)
    {
        this.regexQueryWasRead = value;
    }

    public LexemeDispatcher NumericRangeSecondNumber()
    {
        return this.numericRangeSecondNumber;
    }

    private void NumericRangeSecondNumber(LexemeDispatcher value)
    {
        this.numericRangeSecondNumber = value;
    }

    public LexemeDispatcher NonRegexQueryWasRead()
    {
        return this.nonRegexQueryWasRead;
    }

    private void NonRegexQueryWasRead(LexemeDispatcher value)
    {
        this.nonRegexQueryWasRead = value;
    }

    public LexemeDispatcher DateRangeFirstDate()
    {
        return this.dateRangeFirstDate;
    }

    private void DateRangeFirstDate(LexemeDispatcher value)
    {
        this.dateRangeFirstDate = value;
    }

    public LexemeDispatcher DateRangeSecondDate()
    {
        return this.dateRangeSecondDate;
    }

    private void DateRangeSecondDate(LexemeDispatcher value)
    {
        this.dateRangeSecondDate = value;
    }

    public LexemeDispatcher PhraseQueryItemExpectation()
    {
        return this.phraseQueryItemExpectation;
    }

    private void PhraseQueryItemExpectation(LexemeDispatcher value)
    {
        this.phraseQueryItemExpectation = value;
    }

    public LexemeDispatcher PhraseQueryWordReading()
    {
        return this.phraseQueryWordReading;
    }

    private void PhraseQueryWordReading(LexemeDispatcher value)
    {
        this.phraseQueryWordReading = value;
    }

    public LexemeDispatcher PhraseQueryQuestionMarkWasRead()
    {
        return this.phraseQueryQuestionMarkWasRead;
    }

    private void PhraseQueryQuestionMarkWasRead(LexemeDispatcher value)
    {
        this.phraseQueryQuestionMarkWasRead = value;
    }

    public LexemeDispatcher PhraseQueryWordPatternReading()
    {
        return this.phraseQueryWordPatternReading;
    }

    private void PhraseQueryWordPatternReading(LexemeDispatcher value)
    {
        this.phraseQueryWordPatternReading = value;
    }

    public LexemeDispatcher PhraseQueryWildcardFirstNumber()
    {
        return this.phraseQueryWildcardFirstNumber;
    }

    private void PhraseQueryWildcardFirstNumber(LexemeDispatcher value)
    {
        this.phraseQueryWildcardFirstNumber = value;
    }

    public LexemeDispatcher PhraseQueryWildcardTilda()
    {
        return this.phraseQueryWildcardTilda;
    }

    private void PhraseQueryWildcardTilda(LexemeDispatcher value)
    {
        this.phraseQueryWildcardTilda = value;
    }

    public LexemeDispatcher PhraseQueryWildcardSecondNumber()
    {
        return this.phraseQueryWildcardSecondNumber;
    }

    private void PhraseQueryWildcardSecondNumber(LexemeDispatcher value)
    {
        this.phraseQueryWildcardSecondNumber = value;
    }

    public LexemeDispatcher EscapeSequenceReading()
    {
        return this.escapeSequenceReading;
    }

    private void EscapeSequenceReading(LexemeDispatcher value)
    {
        this.escapeSequenceReading = value;
    }

    public LexemeDispatcher HexDigit0Reading()
    {
        return this.hexDigit0Reading;
    }

    private void HexDigit0Reading(LexemeDispatcher value)
    {
        this.hexDigit0Reading = value;
    }

    public LexemeDispatcher HexDigit1Reading()
    {
        return this.hexDigit1Reading;
    }

    private void HexDigit1Reading(LexemeDispatcher value)
    {
        this.hexDigit1Reading = value;
    }

    public LexemeDispatcher HexDigit2Reading()
    {
        return this.hexDigit2Reading;
    }

    private void HexDigit2Reading(LexemeDispatcher value)
    {
        this.hexDigit2Reading = value;
    }

    public LexemeDispatcher HexDigit3Reading()
    {
        return this.hexDigit3Reading;
    }

    private void HexDigit3Reading(LexemeDispatcher value)
    {
        this.hexDigit3Reading = value;
    }

    /// <summary>
    /// Runs when a phrase closes and checks how many children the query on top of the parser's
    /// query stack has. Zero or one child raises a syntax error with a separate message for each
    /// case. Only two or more children let parsing continue: the current state is replaced with
    /// NonRegexQueryWasRead. For example, a phrase holding a and b has two children and passes,
    /// while a phrase holding only a gets the at-least-two-terms error.
    /// </summary>
    private static void CompletePhraseQuery(QueryParser2 parser, string lexeme)
    {
        var query = parser.PeekQuery();
        var count = query.GetChildCount();
        if (count == 0)
        {
            parser.ThrowSyntaxError("Phrase search query does not contain terms.");
        }
        else
        {
            if (count == 1)
            {
                parser.ThrowSyntaxError("Phrase search query must contain at least two terms.");
            }
            else
            {
                // ReplaceState swaps the top state instead of pushing another one, so the finished
                // phrase leaves NonRegexQueryWasRead in the place of the phrase state.
                parser.ReplaceState(parser.GetBuilder().NonRegexQueryWasRead());
            }
        }
    }

    /// <summary>
    /// Rebuilds the tree when a binary operator is met. The finished left operand is detached and
    /// hung under a new node of operatorType, and then the parser is prepared to read the right
    /// operand. queryType is set on the current query only if it has no type yet.
    /// </summary>
    private static void ApplyBinaryOperator(QueryParser2 parser, QueryType queryType, QueryType operatorType)
    {
        parser.SetTypeIfEmpty(queryType);
        // Pops the operand just read together with its state.
        var operand = parser.PopQuery();
        parser.PopState();
        // Each NonRegexQueryWasRead below marks an operator node pushed by an earlier call of this
        // method, so the loop climbs past all of them and the widest finished query becomes the
        // left operand. In a & b | c, reaching | pops b's query, finds the marker left by &, pops
        // the & node and uses it as the left operand of |.
        while (parser.PeekState() == parser.GetBuilder().NonRegexQueryWasRead())
        {
            operand = parser.PopQuery();
            parser.PopState();
        }
        // Detaches the operand by removing its parent's last child, so the operand must have been
        // the child added last.
        operand.GetParent().RemoveLastChild();
        var node = new QueryNode();
        node.SetQueryType(operatorType);
        node.AddChild(operand);
        parser.PushQueryNode(node);
        // Push order matters. NonRegexQueryWasRead goes under UnaryQueryExpectation, so after the
        // right operand is read and its state popped, the marker that the next operator's loop
        // looks for is on top. The empty query pushed in between is the query the right operand is
        // read into.
        parser.PushState(parser.GetBuilder().NonRegexQueryWasRead());
        parser.PushQuery();
        parser.PushState(parser.GetBuilder().UnaryQueryExpectation());
    }

    private sealed partial class HandlerCache
    {
        /// <summary>
        /// The single handler instance, created once by the static initializer and referenced by
        /// every dispatcher built in the constructor.
        /// </summary>
        public static readonly HandlerCache Instance = new HandlerCache();
    }
}
