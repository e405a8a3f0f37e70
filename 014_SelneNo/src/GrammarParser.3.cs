/*
 * A recursive-descent parser that picks grammar alternatives by peeking at token type codes on
 * Target (GetIndex(1), sometimes GetIndex(2)). It consumes expected tokens with ParseRule plus a
 * follow set and builds its tree through the Builder emitter. Each rule method records its first
 * token, gathers matched tokens in TokenSlot objects and sub-results in ConvertingValueProvider
 * objects, then assembles a tree with BecomeRoot and Set, releases the root and stamps it with its
 * first and last token. Every nested rule call sits between PushFollowSet and a decrement of
 * SharedState.FollowDepth. The recovery helpers share SharedState.LastErrorIndex so that an error
 * repeated at one position still moves the input forward.
 */
#nullable disable
#pragma warning disable 108, 109

using System;
using System.Text;

internal sealed partial class GrammarParser : SourceStateAdapter {
    /// <summary>
    /// Returns the Builder that every rule method uses to create, link and release nodes.
    /// </summary>
    public IDynamicObject GetEmitter() {
        return Builder;
    }

    /// <summary>
    /// Replaces the Builder. The rule methods call it without a null check, so it has to be set
    /// before any Parse* entry point runs.
    /// </summary>
    public void SetEmitter(IDynamicObject emitter) {
        Builder = emitter;
    }

    /// <summary>
    /// Static access to the same TokenNames array that GetTokenNames returns; the field reference
    /// is handed out, so callers share one array.
    /// </summary>
    public static string[] GetKeywordNames() {
        return TokenNames;
    }

    [System.Runtime.CompilerServices.SpecialName]
    override public string[] GetTokenNames() {
        return TokenNames;
    }

    [System.Runtime.CompilerServices.SpecialName]
    override public string GetRuleName() {
        return StringTable.GetString(1522974899);
    }

    /// <summary>
    /// Entry point that runs ParseClauseList and casts the tree stored in its result to
    /// WrapperNode; a value of any other type makes the cast throw InvalidCastException.
    /// </summary>
    public WrapperNode ParseClauses() {
        return (WrapperNode)ParseClauseList().GetValue();
    }

    /// <summary>
    /// Entry point for the alias-list rule; it has the same cast rule as ParseClauses.
    /// </summary>
    public WrapperNode ParseSources() {
        return (WrapperNode)ParseAliasList().GetValue();
    }

    /// <summary>
    /// Entry point that calls ParsePrimary directly and casts its value to WrapperNode.
    /// </summary>
    public WrapperNode ParseFilters() {
        return (WrapperNode)ParsePrimary().GetValue();
    }

    /// <summary>
    /// Builds a one-node tree: an empty root from GetNew with a single node of the given type and
    /// text attached. The recovery helpers return it as a placeholder, so callers still get a node
    /// after an error.
    /// </summary>
    private object BuildNode(int type, string text) {
        object root = Builder.GetNew();
        object node = Builder.CreateNode(type, text);
        Builder.Set(root, node);
        return root;
    }

    /// <summary>
    /// Simplest recovery path: report the error, let RecoverFromError move Target past it, then
    /// hand back a placeholder node of the given type and text.
    /// </summary>
    private object ReportError(int type, string text, ImageLoadException error) {
        ReportException(error);
        RecoverFromError(Target, error);
        return BuildNode(type, text);
    }

    /// <summary>
    /// Recovery that skips tokens until one whose owner matches and whose tag is in stopSet has
    /// been consumed. Before skipping it compares SharedState.LastErrorIndex with
    /// Target.GetPrevious(). If the last error was recorded at this same position, Target.Reset()
    /// is called, the call the skip loops use to step past an inspected token. This forces
    /// progress, so two errors in a row at one spot cannot loop forever.
    /// </summary>
    private object ParseSingleWhere(int type, string text, GrammarSymbol stopSet, ImageLoadException error) {
        ReportException(error);
        if (SharedState.LastErrorIndex == Target.GetPrevious()) Target.Reset();
        // Records where this error happened for the repeat check on the next error.
        SharedState.LastErrorIndex = Target.GetPrevious();
        // OnBeforeRecovery and OnAfterRecovery bracket the skipping and must stay in this order
        // around it.
        OnBeforeRecovery();
        SkipUntilMatch(Target, stopSet);
        OnAfterRecovery();
        return BuildNode(type, text);
    }

    /// <summary>
    /// Looks at the token at position 1 and stops at once if it is not an EscapedTextToken.
    /// Otherwise it consumes the token through Reset. The exit test runs after the consumption, so
    /// the token that satisfies both Matches() and stopSet is itself consumed. For stopSet {95} and
    /// input a, b, 95, c, the loop consumes a, b and 95 and leaves c next.
    /// </summary>
    private void SkipUntilMatch(IColorSpaceResolver input, GrammarSymbol stopSet) {
        EscapedTextToken token = null;
        do {
            if (!(input.GetColorSpaceByIndex(1) is EscapedTextToken)) break;
            token = (EscapedTextToken)input.GetColorSpaceByIndex(1);
            input.Reset();
        } while (!(token.GetOwner().Matches() && stopSet.Contains(token.GetTag())));
    }

    /// <summary>
    /// Same recovery skeleton as ParseSingleWhere, but the stop test checks the owner state against
    /// the given match kind and state.
    /// </summary>
    private object ParseJoinWhere(int type, string text, GrammarSymbol stopSet, PatternParser.ParserState.MatchKind kind, 
                    PatternParser.ParserState state, ImageLoadException error) {
        ReportException(error);
        if (SharedState.LastErrorIndex == Target.GetPrevious()) Target.Reset();
        SharedState.LastErrorIndex = Target.GetPrevious();
        OnBeforeRecovery();
        SkipUntilMatchPair(Target, stopSet, kind, state);
        OnAfterRecovery();
        return BuildNode(type, text);
    }

    /// <summary>
    /// Same consume-through loop as SkipUntilMatch. The owner test is Matches(kind, state), and the
    /// matching token is still consumed before the loop exits.
    /// </summary>
    private void SkipUntilMatchPair(IColorSpaceResolver input, GrammarSymbol stopSet, PatternParser.ParserState.MatchKind kind, PatternParser.ParserState state) {
        EscapedTextToken token = null;
        do {
            if (!(input.GetColorSpaceByIndex(1) is EscapedTextToken)) break;
            token = (EscapedTextToken)input.GetColorSpaceByIndex(1);
            input.Reset();
        } while (!(token.GetOwner().Matches(kind, state) && stopSet.Contains(token.GetTag())));
    }

    /// <summary>
    /// Same recovery skeleton, but skipping stops at a token that fits either of two tag-set and
    /// state pairs. It delegates to SkipToAnyMatch.
    /// </summary>
    private object ParseWithTwoFilters(int type, string text, PatternParser.ParserState.MatchKind kind, 
                    ImageLoadException error, GrammarSymbol firstSet, PatternParser.ParserState firstState, GrammarSymbol secondSet, PatternParser.ParserState secondState) {
        ReportException(error);
        if (SharedState.LastErrorIndex == Target.GetPrevious()) Target.Reset();
        SharedState.LastErrorIndex = Target.GetPrevious();
        OnBeforeRecovery();
        SkipToAnyMatch(Target, kind, firstSet, firstState, secondSet, secondState);
        OnAfterRecovery();
        return BuildNode(type, text);
    }

    /// <summary>
    /// Same recovery skeleton that stops before the matching token. ParseExpression uses it with
    /// MatchKind.Any and a null state.
    /// </summary>
    private object ParseWithFilter(int type, string text, GrammarSymbol stopSet, 
                    PatternParser.ParserState.MatchKind kind, PatternParser.ParserState state, ImageLoadException error) {
        ReportException(error);
        if (SharedState.LastErrorIndex == Target.GetPrevious()) Target.Reset();
        SharedState.LastErrorIndex = Target.GetPrevious();
        OnBeforeRecovery();
        SkipToMatch(Target, stopSet, kind, state);
        OnAfterRecovery();
        return BuildNode(type, text);
    }

    /// <summary>
    /// Unlike SkipUntilMatch, this loop tests the token before consuming it and calls Reset only
    /// when the token does not match. The matching token therefore stays at position 1 for the next
    /// ParseRule. For stopSet {95, 100} and input a, b, 95, it consumes a and b and stops with 95
    /// next. A token at position 1 that is not an EscapedTextToken also ends the loop without
    /// consuming it.
    /// </summary>
    private void SkipToMatch(IColorSpaceResolver input, GrammarSymbol stopSet, PatternParser.ParserState.MatchKind kind, PatternParser.ParserState state) {
        EscapedTextToken token = null;
        bool found = false;
        do {
            if (!(input.GetColorSpaceByIndex(1) is EscapedTextToken)) break;
            token = (EscapedTextToken)input.GetColorSpaceByIndex(1);
            found = token.GetOwner().Matches(kind, state) && stopSet.Contains(token.GetTag());
            if (!found) input.Reset();
        } while (!found);
    }

    /// <summary>
    /// Tries the first state and set, then the second state and set against the same token, with
    /// the same match kind. The loop stops before the first token that satisfies either pair and
    /// consumes every token it passes.
    /// </summary>
    private void SkipToAnyMatch(IColorSpaceResolver input, PatternParser.ParserState.MatchKind kind, GrammarSymbol firstSet, PatternParser.ParserState firstState, 
                    GrammarSymbol secondSet, PatternParser.ParserState secondState) {
        EscapedTextToken token = null;
        bool found = false;
        do {
            if (!(input.GetColorSpaceByIndex(1) is EscapedTextToken)) break;
            token = (EscapedTextToken)input.GetColorSpaceByIndex(1);
            found = token.GetOwner().Matches(kind, firstState) && firstSet.Contains(token.GetTag());
            if (!found) found = token.GetOwner().Matches(kind, secondState) && secondSet.Contains(token.GetTag());
            if (!found) input.Reset();
        } while (!found);
    }

    /// <summary>
    /// Returns the parser state that owns a token, or null when the region is not an
    /// EscapedTextToken.
    /// </summary>
    private PatternParser.ParserState GetBindingOf(IRegion region) {
        if (region is EscapedTextToken) return ((EscapedTextToken)region).GetOwner();
        return null;
    }

    /// <summary>
    /// Always throws a NumberedEntry built from the decision number and the input, so it never
    /// returns a value.
    /// </summary>
    protected object ThrowUnexpected(IIndexProvider input, int decision, GrammarSymbol follow) {
        throw new NumberedEntry(decision, input);
    }

    /// <summary>
    /// Grammar: zero or more type-98 tokens followed by exactly one order item. Only the order item
    /// reaches the tree, as the single child of a type-51 node with fixed text. The separator
    /// tokens are gathered but not attached. For input 98 98 X, two separators are collected and
    /// the result is root → 51 → X.
    /// </summary>
    private GrammarParser.AliasList ParseAliasList() {
        GrammarParser.AliasList result;
        object root;
        object child;
        IRegion separator = null;
        GrammarParser.ExpressionListNode item;
        ConvertingValueProvider items;
        int choice;
        bool done;
        // The labels passed to TokenSlot and ConvertingValueProvider come from StringTable ids and
        // only name these collections for the Builder.
        TokenSlot separators = new TokenSlot(Builder, StringTable.GetString(1522988215));
        items = new ConvertingValueProvider(Builder, StringTable.GetString(1522988197));
        result = new GrammarParser.AliasList();
        // The token at position 1 is recorded as the start of this rule's span before anything is
        // consumed.
        result.SetFirstTarget(Target.GetColorSpaceByIndex(1));
        root = null;
        try {
            do {
                // Choice 2 is the default and ends the loop; only a next token of type 98 selects
                // choice 1 and consumes another separator.
                choice = 2;
                if (Target.GetIndex(1) == 98) {
                    choice = 1;
                }
                done = false;
                switch (choice) {
                case 1:
                    separator = (IRegion)ParseRule(Target, 98, FollowAliasSeparator);
                    separators.Add(separator);
                    break;
                default:
                    done = true;
                    break;
                }
            } while (!done);
            // Each nested rule call is wrapped the same way: push the follow set used while it
            // runs, then decrement SharedState.FollowDepth once it returns. Keep the two paired,
            // or the follow-set depth drifts for all later rules.
            PushFollowSet(FollowAliasItem);
            item = ParseOrderItem();
            SharedState.FollowDepth--;
            items.Add(item.GetValue());
            result.SetValue(root);
            new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
            // From here the tree is rebuilt: a fresh root, plus a child that BecomeRoot turns into
            // a type-51 node over an empty list.
            root = Builder.GetNew();
            child = Builder.GetNew();
            child = Builder.BecomeRoot(Builder.CreateNode(51, StringTable.GetString(1522990702)), child);
            // items holds exactly one value here because the order item is added exactly once
            // above.
            Builder.Set(child, items.Next());
            Builder.Set(root, child);
            result.SetValue(root);
            result.SetValue(root);
            // The token at position -1 is the last token consumed, so the span runs from the first
            // lookahead token to the end of the order item.
            result.SetSecondTarget(Target.GetColorSpaceByIndex(-1));
            // The released root becomes the rule's value and is then stamped with the start and
            // end tokens recorded above.
            result.SetValue(Builder.Release(root));
            Builder.Assign(result.GetValue(), (IRegion)result.GetFirstTarget(), (IRegion)result.GetSecondTarget());
        } catch (ImageLoadException error) {
            ReportException(error);
            RecoverFromError(Target, error);
            result.SetValue(Builder.Create(Target, (IRegion)result.GetFirstTarget(), Target.GetColorSpaceByIndex(-1), error));
        }
        return result;
    }

    /// <summary>
    /// Loops over any mix of five item kinds, chosen by the next token type, until a token of none
    /// of the kinds appears. The kinds are: type-16 tokens, type-15 tokens, type-98 separators, key
    /// pairs (starting with 100 or 95) and operands. Only operands reach the tree, in input order,
    /// as children of one type-108 node. For input 16 98 X 98 Y, where X and Y begin operands, the
    /// result is root → 108 → X, Y.
    /// </summary>
    private GrammarParser.ClauseList ParseClauseList() {
        int next;
        GrammarParser.ClauseList result;
        object root = null;
        int choice;
        ConvertingValueProvider operands;
        object list;
        IRegion firstKeyword = null;
        IRegion secondKeyword = null;
        IRegion separator = null;
        GrammarParser.ValueNode2 keyPair = null;
        GrammarParser.OperandNode2 operand = null;
        bool done;
        TokenSlot firstKeywords = new TokenSlot(Builder, StringTable.GetString(1522988175));
        TokenSlot secondKeywords = new TokenSlot(Builder, StringTable.GetString(1522988927));
        TokenSlot separators = new TokenSlot(Builder, StringTable.GetString(1522988215));
        ConvertingValueProvider keyPairs = new ConvertingValueProvider(Builder, StringTable.GetString(1522988911));
        operands = new ConvertingValueProvider(Builder, StringTable.GetString(1522988868));
        result = new GrammarParser.ClauseList();
        result.SetFirstTarget(Target.GetColorSpaceByIndex(1));
        try {
            do {
                // Choice 6 is the default for any token not listed below, and it ends the loop.
                choice = 6;
                next = Target.GetIndex(1);
                switch (next) {
                case 16:
                    choice = 1;
                    break;
                case 15:
                    choice = 2;
                    break;
                case 98:
                    choice = 3;
                    break;
                case 100:
                // Both 100 and 95 start a key pair here, so a 95 met in this loop is handed to
                // ParseKeyPair rather than ending the list.
                case 95:
                    choice = 4;
                    break;
                case 8:
                case 10:
                case 18:
                case 20:
                case 21:
                case 22:
                case 25:
                case 28:
                case 31:
                case 35:
                case 38:
                case 41:
                case 43:
                case 44:
                case 45:
                case 47:
                case 49:
                case 58:
                case 60:
                case 62:
                case 67:
                case 69:
                case 74:
                case 79:
                case 84:
                case 86:
                case 87:
                case 88:
                case 91:
                case 96:
                case 103:
                case 105:
                case 112:
                case 113:
                case 118:
                case 122:
                case 123:
                case 124:
                    // This operand-start set is exactly the union of the two sets in
                    // ParseOperand's first switch. A token routed here never reaches
                    // ParseOperand's throwing default.
                    choice = 5;
                    break;
                }
                done = false;
                switch (choice) {
                case 1:
                    firstKeyword = (IRegion)ParseRule(Target, 16, FollowClauseFirstKeyword);
                    firstKeywords.Add(firstKeyword);
                    break;
                case 2:
                    secondKeyword = (IRegion)ParseRule(Target, 15, FollowClauseSecondKeyword);
                    secondKeywords.Add(secondKeyword);
                    break;
                case 3:
                    separator = (IRegion)ParseRule(Target, 98, FollowClauseSeparator);
                    separators.Add(separator);
                    break;
                case 4:
                    // Key pairs are parsed and stored in keyPairs but are not attached to the tree
                    // built below.
                    PushFollowSet(FollowClauseKeyPair);
                    keyPair = ParseKeyPair();
                    SharedState.FollowDepth--;
                    keyPairs.Add(keyPair.GetValue());
                    break;
                case 5:
                    PushFollowSet(FollowClauseOperand);
                    operand = ParseOperand();
                    SharedState.FollowDepth--;
                    operands.Add(operand.GetValue());
                    break;
                default:
                    done = true;
                    break;
                }
            } while (!done);
            result.SetValue(root);
            new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
            root = Builder.GetNew();
            // The type-108 list node is created even when no operand was read, so an empty clause
            // list still yields root → 108 with no children.
            list = Builder.GetNew();
            list = Builder.BecomeRoot(Builder.CreateNode(108, StringTable.GetString(1522989840)), list);
            // Every collected operand value is appended in the order it was parsed.
            while (operands.HasNext()) {
                Builder.Set(list, operands.Next());
            }
            // Reset is called only after the loop has drained the provider.
            operands.Reset();
            Builder.Set(root, list);
            result.SetValue(root);
            result.SetValue(root);
            result.SetSecondTarget(Target.GetColorSpaceByIndex(-1));
            result.SetValue(Builder.Release(root));
            // Same span stamping as in the other rules: from the first lookahead token to the last
            // consumed token.
            Builder.Assign(result.GetValue(), (IRegion)result.GetFirstTarget(), (IRegion)result.GetSecondTarget());
        } catch (ImageLoadException error) {
            ReportException(error);
            RecoverFromError(Target, error);
            result.SetValue(Builder.Create(Target, (IRegion)result.GetFirstTarget(), Target.GetColorSpaceByIndex(-1), error));
        }
        return result;
    }

    /// <summary>
    /// Dispatches on one token of lookahead. A statement-start token goes to ParseStatement and an
    /// expression-start token goes to ParseExpression. The chosen sub-tree becomes the only child
    /// of a new root.
    /// </summary>
    private GrammarParser.OperandNode2 ParseOperand() {
        int next;
        GrammarParser.OperandNode2 result;
        object root = null;
        int choice;
        GrammarParser.StatementNode statement = null;
        GrammarParser.ExpressionNode expression = null;
        result = new GrammarParser.OperandNode2();
        result.SetFirstTarget(Target.GetColorSpaceByIndex(1));
        try {
            next = Target.GetIndex(1);
            switch (next) {
            // These 28 token types are the same statement-start set that ParseExpression's
            // definition branch uses to decide whether another statement follows.
            case 8:
            case 20:
            case 21:
            case 22:
            case 28:
            case 31:
            case 35:
            case 38:
            case 43:
            case 44:
            case 45:
            case 49:
            case 60:
            case 62:
            case 69:
            case 79:
            case 86:
            case 87:
            case 88:
            case 91:
            case 96:
            case 103:
            case 105:
            case 112:
            case 113:
            case 122:
            case 123:
            case 124:
                choice = 1;
                break;
            // Expression starts include the leading keywords that ParseExpression's bracketed
            // forms consume: 118, 41, 25, 67 and 10. They also include 18, a single-token
            // alternative, and 84, the join keyword.
            case 10:
            case 18:
            case 25:
            case 41:
            case 47:
            case 58:
            case 67:
            case 74:
            case 84:
            case 118:
                choice = 2;
                break;
            default:
                // Any other token throws a LabeledSpan with the arguments 3 and 0 and the token
                // stream; no node is built in that case.
                throw new LabeledSpan(string.Empty, 3, 0, 
                    (IIndexProvider)Target);
            }
            switch (choice) {
            case 1:
                root = Builder.GetNew();
                PushFollowSet(FollowOperandStatement);
                statement = ParseStatement();
                SharedState.FollowDepth--;
                Builder.Set(root, statement.GetValue());
                break;
            case 2:
                root = Builder.GetNew();
                PushFollowSet(FollowOperandExpression);
                expression = ParseExpression();
                SharedState.FollowDepth--;
                Builder.Set(root, expression.GetValue());
                break;
            }
            // The end token is read after the nested rule returns, so the span covers the whole
            // statement or expression.
            result.SetSecondTarget(Target.GetColorSpaceByIndex(-1));
            result.SetValue(Builder.Release(root));
            Builder.Assign(result.GetValue(), (IRegion)result.GetFirstTarget(), (IRegion)
                result.GetSecondTarget());
        } catch (ImageLoadException error) {
            ReportException(error);
            RecoverFromError(Target, error);
            result.SetValue(Builder.Create(Target, 
                (IRegion)result.GetFirstTarget(), Target.GetColorSpaceByIndex(-1), error));
        }
        return result;
    }

    /// <summary>
    /// ExpressionMatcher.Match picks one of eleven alternatives from lookahead. Alternatives 1 to 4
    /// and 9 delegate to another rule or take a single token. Alternatives 5 to 8 and 11 share one
    /// pattern: keyword, optional type-98 separators, opener 61, separators, a body, closer 95.
    /// Alternative 10 is a flat literal. Unlike the other rules, a failure resynchronizes on a
    /// closing token through ParseWithFilter instead of calling RecoverFromError.
    /// </summary>
    private GrammarParser.ExpressionNode ParseExpression() {
        object root;
        int statementToken;
        GrammarParser.ExpressionNode result;
        int blockToken;
        TokenSlot separators;
        ConvertingValueProvider bodies;
        TokenSlot openers;
        TokenSlot closers;
        object mappingRoot;
        object definitionRoot;
        ConvertingValueProvider definitionStatements;
        ConvertingValueProvider definitionClauses;
        object headerRoot;
        object sectionRoot;
        int lookahead;
        IRegion literalQualifier = null;
        IRegion simpleToken = null;
        IRegion headerKeyword = null;
        IRegion headerLeadingSeparator = null;
        IRegion headerOpen = null;
        IRegion headerInnerSeparator = null;
        IRegion headerClose = null;
        IRegion sectionKeyword = null;
        IRegion sectionLeadingSeparator = null;
        IRegion sectionOpen = null;
        IRegion sectionInnerSeparator = null;
        IRegion sectionClose = null;
        IRegion mappingKeyword = null;
        IRegion mappingLeadingSeparator = null;
        IRegion mappingName = null;
        IRegion mappingNameSeparator = null;
        IRegion mappingOpen = null;
        IRegion mappingInnerSeparator = null;
        IRegion mappingClose = null;
        IRegion definitionKeyword = null;
        IRegion definitionLeadingSeparator = null;
        IRegion definitionOpen = null;
        IRegion definitionInnerSeparator = null;
        IRegion definitionStatementSeparator = null;
        IRegion definitionClose = null;
        IRegion literalKeyword = null;
        IRegion literalSeparator = null;
        IRegion literalQualifierSeparator = null;
        IRegion literalEnd = null;
        IRegion blockKeyword = null;
        IRegion blockLeadingSeparator = null;
        IRegion blockOpen = null;
        IRegion blockClose = null;
        GrammarParser.JoinNode joinClause = null;
        GrammarParser.JoinNode2 join = null;
        GrammarParser.SelectNode select = null;
        GrammarParser.ExpressionListNode headerBody = null;
        GrammarParser.ExpressionListNode sectionBody = null;
        GrammarParser.ExpressionListNode mappingBody = null;
        GrammarParser.ClauseListNode clauseList = null;
        GrammarParser.StatementNode statement = null;
        GrammarParser.AlopNode whereClause = null;
        GrammarParser.AltrNode block = null;
        object qualifierNode = null;
        object simpleNode = null;
        object separatorNode = null;
        object qualifierSeparatorNode = null;
        object endNode = null;
        TokenSlot headerKeywords = new TokenSlot(Builder, StringTable.GetString(1522988851));
        separators = new TokenSlot(Builder, StringTable.GetString(1522988215));
        openers = new TokenSlot(Builder, StringTable.GetString(1522988846));
        closers = new TokenSlot(Builder, StringTable.GetString(1522988827));
        TokenSlot sectionKeywords = new TokenSlot(Builder, StringTable.GetString(1522989044));
        TokenSlot mappingKeywords = new TokenSlot(Builder, StringTable.GetString(1522989027));
        TokenSlot mappingNames = new TokenSlot(Builder, StringTable.GetString(1522988997));
        TokenSlot definitionKeywords = new TokenSlot(Builder, StringTable.GetString(1522988983));
        TokenSlot blockKeywords;
        int headerLeadChoice;
        bool headerLeadDone;
        int headerInnerChoice;
        bool headerInnerDone;
        int sectionLeadChoice;
        bool sectionLeadDone;
        int sectionInnerChoice;
        bool sectionInnerDone;
        int mappingLeadChoice;
        bool mappingLeadDone;
        int mappingNameChoice;
        bool mappingNameDone;
        int mappingInnerChoice;
        bool mappingInnerDone;
        int definitionLeadChoice;
        bool definitionLeadDone;
        int clausesChoice, definitionInnerChoice;
        bool definitionInnerDone;
        int statementChoice;
        bool statementsDone;
        int statementSeparatorChoice;
        bool statementSeparatorDone;
        int literalSeparatorChoice;
        bool literalSeparatorDone;
        int qualifierChoice, qualifierSeparatorChoice;
        bool qualifierSeparatorDone;
        int blockLeadChoice;
        bool blockLeadDone;
        int blockBodyChoice;
        bool blockBodyDone;
        bodies = new ConvertingValueProvider(Builder, StringTable.GetString(1522988197));
        definitionClauses = new ConvertingValueProvider(Builder, StringTable.GetString(1522988959));
        definitionStatements = new ConvertingValueProvider(Builder, StringTable.GetString(1522988942));
        blockKeywords = new TokenSlot(Builder, StringTable.GetString(1522988961));
        ConvertingValueProvider blockBodies = new ConvertingValueProvider(Builder, StringTable.GetString(1522988667));
        result = new GrammarParser.ExpressionNode();
        result.SetFirstTarget(Target.GetColorSpaceByIndex(1));
        root = null;
        try {
            // Alternatives 10 and 11 both begin with a type-10 token, so only the matcher's deeper
            // lookahead tells them apart. A result outside 1 to 11 runs no case, and the null root
            // goes to Release unchanged.
            int alternative = ExpressionMatcher.Match(Target);
            switch (alternative) {
            case 1:
                root = Builder.GetNew();
                // Alternative 1: a single type-18 token becomes the only node under the root.
                simpleToken = (IRegion)ParseRule(Target, 18, FollowExpressionLiteral);
                simpleNode = Builder.CreateNode(simpleToken);
                Builder.Set(root, simpleNode);
                break;
            case 2:
                root = Builder.GetNew();
                PushFollowSet(FollowExpressionJoinClause);
                joinClause = ParseJoinClause();
                SharedState.FollowDepth--;
                Builder.Set(root, joinClause.GetValue());
                break;
            case 3:
                root = Builder.GetNew();
                PushFollowSet(FollowExpressionJoin);
                join = ParseJoin();
                SharedState.FollowDepth--;
                Builder.Set(root, join.GetValue());
                break;
            case 4:
                root = Builder.GetNew();
                PushFollowSet(FollowExpressionSelect);
                select = ParseSelectStatement();
                SharedState.FollowDepth--;
                Builder.Set(root, select.GetValue());
                break;
            case 5:
                // Alternative 5: keyword 118, separators, 61, separators, an order item, 95. In
                // the tree the keyword becomes the parent of the body. Opener, closer and
                // separators are collected but not attached. For input 118 98 61 B 95 the result
                // is root → 118 → B.
                headerKeyword = (IRegion)ParseRule(Target, 118, FollowHeaderKeyword);
                headerKeywords.Add(headerKeyword);
                do {
                    headerLeadChoice = 2;
                    if (Target.GetIndex(1) == 98) headerLeadChoice = 1;
                    headerLeadDone = false;
                    switch (headerLeadChoice) {
                    case 1:
                        headerLeadingSeparator = 
                            (IRegion)ParseRule(Target, 98, FollowHeaderLeadingSeparator);
                        separators.Add(headerLeadingSeparator);
                        break;
                    default:
                        headerLeadDone = true;
                        break;
                    }
                } while (!headerLeadDone);
                // Each ParseRule call here must find the stated type next; otherwise it raises the
                // error that the catch block at the end of this method handles.
                headerOpen = (IRegion)ParseRule(Target, 61, FollowHeaderOpen);
                openers.Add(headerOpen);
                do {
                    headerInnerChoice = 2;
                    if (Target.GetIndex(1) == 98) headerInnerChoice = 1;
                    headerInnerDone = false;
                    switch (headerInnerChoice) {
                    case 1:
                        headerInnerSeparator = 
                            (IRegion)ParseRule(Target, 98, FollowHeaderInnerSeparator);
                        separators.Add(headerInnerSeparator);
                        break;
                    default:
                        headerInnerDone = true;
                        break;
                    }
                } while (!headerInnerDone);
                PushFollowSet(FollowHeaderBody);
                headerBody = ParseOrderItem();
                SharedState.FollowDepth--;
                bodies.Add(headerBody.GetValue());
                headerClose = (IRegion)ParseRule(Target, 95, FollowHeaderClose);
                closers.Add(headerClose);
                result.SetValue(root);
                new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                root = Builder.GetNew();
                headerRoot = Builder.GetNew();
                // NextNode turns the stored keyword token into a node, and BecomeRoot places it
                // above the empty list so the body becomes its child.
                headerRoot = Builder.BecomeRoot(headerKeywords.NextNode(), headerRoot);
                Builder.Set(headerRoot, bodies.Next());
                Builder.Set(root, headerRoot);
                result.SetValue(root);
                result.SetValue(root);
                break;
            case 6:
                // Alternative 6 repeats alternative 5's shape with keyword 41: that keyword
                // becomes the parent of the order-item body.
                sectionKeyword = (IRegion)ParseRule(Target, 41, FollowSectionKeyword);
                sectionKeywords.Add(sectionKeyword);
                do {
                    sectionLeadChoice = 2;
                    if (Target.GetIndex(1) == 98) sectionLeadChoice = 1;
                    sectionLeadDone = false;
                    switch (sectionLeadChoice) {
                    case 1:
                        sectionLeadingSeparator = 
                            (IRegion)ParseRule(Target, 98, FollowSectionLeadingSeparator);
                        separators.Add(sectionLeadingSeparator);
                        break;
                    default:
                        sectionLeadDone = true;
                        break;
                    }
                } while (!sectionLeadDone);
                sectionOpen = (IRegion)ParseRule(Target, 61, FollowSectionOpen);
                openers.Add(sectionOpen);
                do {
                    sectionInnerChoice = 2;
                    if (Target.GetIndex(1) == 98) sectionInnerChoice = 1;
                    sectionInnerDone = false;
                    switch (sectionInnerChoice) {
                    case 1:
                        sectionInnerSeparator = 
                            (IRegion)ParseRule(Target, 98, FollowSectionInnerSeparator);
                        separators.Add(sectionInnerSeparator);
                        break;
                    default:
                        sectionInnerDone = true;
                        break;
                    }
                } while (!sectionInnerDone);
                PushFollowSet(FollowSectionBody);
                sectionBody = ParseOrderItem();
                SharedState.FollowDepth--;
                bodies.Add(sectionBody.GetValue());
                sectionClose = (IRegion)ParseRule(Target, 95, FollowSectionClose);
                closers.Add(sectionClose);
                result.SetValue(root);
                new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                root = Builder.GetNew();
                sectionRoot = Builder.GetNew();
                // The body is taken from the shared bodies provider; only one body is added per
                // alternative, so Next returns this branch's body.
                sectionRoot = Builder.BecomeRoot(sectionKeywords.NextNode(), sectionRoot);
                Builder.Set(sectionRoot, bodies.Next());
                Builder.Set(root, sectionRoot);
                result.SetValue(root);
                result.SetValue(root);
                break;
            case 7:
                // Alternative 7: keyword 25, separators, a type-45 name, separators, 61,
                // separators, an order item, 95. The keyword becomes the parent of two children,
                // the name first and the body second.
                mappingKeyword = (IRegion)ParseRule(Target, 25, FollowMappingKeyword);
                mappingKeywords.Add(mappingKeyword);
                do {
                    mappingLeadChoice = 2;
                    if (Target.GetIndex(1) == 98) mappingLeadChoice = 1;
                    mappingLeadDone = false;
                    switch (mappingLeadChoice) {
                    case 1:
                        mappingLeadingSeparator = 
                            (IRegion)ParseRule(Target, 98, FollowMappingLeadingSeparator);
                        separators.Add(mappingLeadingSeparator);
                        break;
                    default:
                        mappingLeadDone = true;
                        break;
                    }
                } while (!mappingLeadDone);
                mappingName = (IRegion)ParseRule(Target, 45, FollowMappingName);
                mappingNames.Add(mappingName);
                do {
                    mappingNameChoice = 2;
                    if (Target.GetIndex(1) == 98) mappingNameChoice = 1;
                    mappingNameDone = false;
                    switch (mappingNameChoice) {
                    case 1:
                        mappingNameSeparator = 
                            (IRegion)ParseRule(Target, 98, FollowMappingNameSeparator);
                        separators.Add(mappingNameSeparator);
                        break;
                    default:
                        mappingNameDone = true;
                        break;
                    }
                } while (!mappingNameDone);
                mappingOpen = (IRegion)ParseRule(Target, 61, FollowMappingOpen);
                openers.Add(mappingOpen);
                do {
                    mappingInnerChoice = 2;
                    if (Target.GetIndex(1) == 98) mappingInnerChoice = 1;
                    mappingInnerDone = false;
                    switch (mappingInnerChoice) {
                    case 1:
                        mappingInnerSeparator = (IRegion)ParseRule(Target, 98, FollowMappingInnerSeparator);
                        separators.Add(mappingInnerSeparator);
                        break;
                    default:
                        mappingInnerDone = true;
                        break;
                    }
                } while (!mappingInnerDone);
                PushFollowSet(FollowMappingBody);
                mappingBody = ParseOrderItem();
                SharedState.FollowDepth--;
                bodies.Add(mappingBody.GetValue());
                mappingClose = 
                    (IRegion)ParseRule(Target, 95, FollowMappingClose);
                closers.Add(mappingClose);
                result.SetValue(root);
                new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                root = Builder.GetNew();
                mappingRoot = Builder.GetNew();
                mappingRoot = Builder.BecomeRoot(mappingKeywords.NextNode(), mappingRoot);
                // The name is attached before the body, which fixes the child order that consumers
                // of this node see.
                Builder.Set(mappingRoot, mappingNames.NextNode());
                Builder.Set(mappingRoot, bodies.Next());
                Builder.Set(root, mappingRoot);
                result.SetValue(root);
                result.SetValue(root);
                break;
            case 8:
                // Alternative 8: keyword 67, separators, an optional clause list, 61, separators,
                // then zero or more statements each followed by separators, then 95. In the tree
                // the keyword is the parent of the clause list, if any, followed by every
                // statement in order. For input 67 61 S1 98 S2 95 the result is root → 67 → S1,
                // S2.
                definitionKeyword = (IRegion)ParseRule(Target, 67, FollowDefinitionKeyword);
                definitionKeywords.Add(definitionKeyword);
                do {
                    definitionLeadChoice = 2;
                    if (Target.GetIndex(1) == 98) definitionLeadChoice = 1;
                    definitionLeadDone = false;
                    switch (definitionLeadChoice) {
                    case 1:
                        definitionLeadingSeparator = (IRegion)ParseRule(Target, 98, FollowDefinitionLeadingSeparator);
                        separators.Add(definitionLeadingSeparator);
                        break;
                    default:
                        definitionLeadDone = true;
                        break;
                    }
                } while (!definitionLeadDone);
                clausesChoice = 2;
                // The clause list is parsed only when the next token is 45, 64, 77 or 82. Any
                // other token goes straight on to the required opener 61.
                lookahead = Target.GetIndex(1);
                switch (lookahead) {
                case 45:
                case 64:
                case 77:
                case 82:
                    clausesChoice = 1;
                    break;
                }
                if (clausesChoice == 1) {
                    PushFollowSet(FollowDefinitionClauses);
                    clauseList = ParseClauseList2();
                    SharedState.FollowDepth--;
                    definitionClauses.Add(clauseList.GetValue());
                }
                definitionOpen = (IRegion)ParseRule(Target, 61, FollowDefinitionOpen);
                openers.Add(definitionOpen);
                do {
                    definitionInnerChoice = 2;
                    if (Target.GetIndex(1) == 98) definitionInnerChoice = 1;
                    definitionInnerDone = false;
                    switch (definitionInnerChoice) {
                    case 1:
                        definitionInnerSeparator = 
                            (IRegion)ParseRule(Target, 98, FollowDefinitionInnerSeparator);
                        separators.Add(definitionInnerSeparator);
                        break;
                    default:
                        definitionInnerDone = true;
                        break;
                    }
                } while (!definitionInnerDone);
                // Statements repeat while the next token is in the statement-start set. The first
                // token outside it ends the list and must then be the closer 95.
                do {
                    statementChoice = 2;
                    statementToken = Target.GetIndex(1);
                    switch (statementToken) {
                    case 8:
                    case 20:
                    case 21:
                    case 22:
                    case 28:
                    case 31:
                    case 35:
                    case 38:
                    case 43:
                    case 44:
                    case 45:
                    case 49:
                    case 60:
                    case 62:
                    case 69:
                    case 79:
                    case 86:
                    case 87:
                    case 88:
                    case 91:
                    case 96:
                    case 103:
                    case 105:
                    case 112:
                    case 113:
                    case 122:
                    case 123:
                    case 124:
                        statementChoice = 1;
                        break;
                    }
                    statementsDone = false;
                    switch (statementChoice) {
                    case 1:
                        PushFollowSet(FollowDefinitionStatement);
                        statement = ParseStatement();
                        SharedState.FollowDepth--;
                        definitionStatements.Add(statement.GetValue());
                        // Separators after each statement are optional and unlimited, so 67 61 S1
                        // 98 98 S2 95 parses like the single-separator form.
                        do {
                            statementSeparatorChoice = 2;
                            if (Target.GetIndex(1) == 98) statementSeparatorChoice = 1;
                            statementSeparatorDone = false;
                            switch (statementSeparatorChoice) {
                            case 1:
                                definitionStatementSeparator = (IRegion)ParseRule(Target, 98, FollowDefinitionStatementSeparator);
                                separators.Add(definitionStatementSeparator);
                                break;
                            default:
                                statementSeparatorDone = true;
                                break;
                            }
                        } while (!statementSeparatorDone);
                        break;
                    default:
                        statementsDone = true;
                        break;
                    }
                } while (!statementsDone);
                definitionClose = (IRegion)ParseRule(Target, 95, FollowDefinitionClose);
                closers.Add(definitionClose);
                result.SetValue(root);
                new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                root = Builder.GetNew();
                definitionRoot = Builder.GetNew();
                definitionRoot = Builder.BecomeRoot(definitionKeywords.NextNode(), definitionRoot);
                // At most one clause list can exist, so a single check attaches it ahead of the
                // statements.
                if (definitionClauses.HasNext()) {
                    Builder.Set(definitionRoot, definitionClauses.Next());
                }
                definitionClauses.Reset();
                while (definitionStatements.HasNext()) {
                    Builder.Set(definitionRoot, definitionStatements.Next());
                }
                definitionStatements.Reset();
                Builder.Set(root, definitionRoot);
                result.SetValue(root);
                result.SetValue(root);
                break;
            case 9:
                root = Builder.GetNew();
                PushFollowSet(FollowExpressionWhere);
                // Alternative 9 delegates to ParseWhereClause and wraps its value in a new root.
                whereClause = ParseWhereClause();
                SharedState.FollowDepth--;
                Builder.Set(root, whereClause.GetValue());
                break;
            case 10:
                {
                    // Alternative 10 builds a flat tree: every token consumed here, including
                    // separators, becomes a sibling node directly under the root, with no
                    // BecomeRoot. The pattern is type 10, separators, an optional type-107
                    // qualifier with its own separators, then a required type-100 end. For input
                    // 10 98 107 100 the root gets four sibling nodes in that order.
                    root = Builder.GetNew();
                    literalKeyword = (IRegion)ParseRule(Target, 10, 
                        FollowLiteralKeyword);
                    var literalNode = Builder.CreateNode(literalKeyword);
                    Builder.Set(root, literalNode);
                    do {
                        literalSeparatorChoice = 2;
                        if (Target.GetIndex(1) == 98) literalSeparatorChoice = 1;
                        literalSeparatorDone = false;
                        switch (literalSeparatorChoice) {
                        case 1:
                            literalSeparator = (IRegion)ParseRule(Target, 98, 
                                FollowLiteralSeparator);
                            separatorNode = Builder.CreateNode(literalSeparator);
                            Builder.Set(root, separatorNode);
                            break;
                        default:
                            literalSeparatorDone = true;
                            break;
                        }
                    } while (!literalSeparatorDone);
                    qualifierChoice = 2;
                    // The qualifier is optional: only a next token of type 107 takes this branch,
                    // and otherwise parsing goes straight to the end token.
                    if (Target.GetIndex(1) == 107) qualifierChoice = 1;
                    switch (qualifierChoice) {
                    case 1:
                        literalQualifier = (IRegion)ParseRule(Target, 107, FollowLiteralQualifier);
                        qualifierNode = Builder.CreateNode(literalQualifier);
                        Builder.Set(root, qualifierNode);
                        do {
                            qualifierSeparatorChoice = 2;
                            if (Target.GetIndex(1) == 98) qualifierSeparatorChoice = 1;
                            qualifierSeparatorDone = false;
                            switch (qualifierSeparatorChoice) {
                            case 1:
                                literalQualifierSeparator = 
                                    (IRegion)ParseRule(Target, 98, FollowLiteralQualifierSeparator);
                                qualifierSeparatorNode = Builder.CreateNode(literalQualifierSeparator);
                                Builder.Set(root, qualifierSeparatorNode);
                                break;
                            default:
                                qualifierSeparatorDone = true;
                                break;
                            }
                        } while (!qualifierSeparatorDone);
                        break;
                    default:
                        break;
                    }
                    literalEnd = (IRegion)ParseRule(Target, 100, FollowLiteralEnd);
                    endNode = Builder.CreateNode(literalEnd);
                    Builder.Set(root, endNode);
                }
                break;
            case 11:
                // Alternative 11: type 10, separators, 61, zero or more blocks, 95. The tree does
                // not hold the keyword or the parsed blocks. The root gets a single type-56 node
                // with fixed text, the same type and text the error path below uses.
                blockKeyword = (IRegion)ParseRule(Target, 10, FollowBlockKeyword);
                blockKeywords.Add(blockKeyword);
                do {
                    blockLeadChoice = 2;
                    if (Target.GetIndex(1) == 98) blockLeadChoice = 1;
                    blockLeadDone = false;
                    switch (blockLeadChoice) {
                    case 1:
                        blockLeadingSeparator = 
                            (IRegion)ParseRule(Target, 98, FollowBlockLeadingSeparator);
                        separators.Add(blockLeadingSeparator);
                        break;
                    default:
                        blockLeadDone = true;
                        break;
                    }
                } while (!blockLeadDone);
                blockOpen = 
                    (IRegion)ParseRule(Target, 61, FollowBlockOpen);
                openers.Add(blockOpen);
                do {
                    blockBodyChoice = 2;
                    blockToken = Target.GetIndex(1);
                    // The block-start set differs from the statement-start set. It adds 42 and 64
                    // and omits 96, 122, 123 and 124, so a statement start such as 96 ends the
                    // block list here.
                    switch (blockToken) {
                    case 8:
                    case 20:
                    case 21:
                    case 22:
                    case 28:
                    case 31:
                    case 35:
                    case 38:
                    case 42:
                    case 43:
                    case 44:
                    case 45:
                    case 49:
                    case 60:
                    case 62:
                    case 64:
                    case 69:
                    case 79:
                    case 86:
                    case 87:
                    case 88:
                    case 91:
                    case 103:
                    case 105:
                    case 112:
                    case 113:
                        blockBodyChoice = 1;
                        break;
                    }
                    blockBodyDone = false;
                    switch (blockBodyChoice) {
                    case 1:
                        PushFollowSet(FollowBlockBody);
                        block = ParseBlock();
                        SharedState.FollowDepth--;
                        blockBodies.Add(block.GetValue());
                        break;
                    default:
                        blockBodyDone = true;
                        break;
                    }
                } while (!blockBodyDone);
                blockClose = (IRegion)ParseRule(Target, 95, FollowBlockClose);
                closers.Add(blockClose);
                result.SetValue(root);
                new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                root = Builder.GetNew();
                // Only the fixed type-56 node is attached; blockKeywords and blockBodies are
                // filled above but not read here.
                Builder.Set(root, Builder.CreateNode(56, StringTable.GetString(
                    1522990844)));
                result.SetValue(root);
                result.SetValue(root);
                break;
            }
            // Shared tail for all alternatives: the last consumed token ends the span, and the
            // released root becomes the value.
            result.SetSecondTarget(Target.GetColorSpaceByIndex(-1));
            result.SetValue(Builder.Release(root));
            Builder.Assign(result.GetValue(), (IRegion)result.GetFirstTarget(), (IRegion)
                result.GetSecondTarget());
        } catch (ImageLoadException error) {
            // Resynchronizes on 95 or 100, the tokens that close the bracketed alternatives and
            // the literal alternative. SkipToMatch stops before such a token, so it is still there
            // for the next ParseRule. With MatchKind.Any and a null state, only the tag decides
            // where skipping stops.
            GrammarSymbol resyncSet = GrammarSymbol.Of(95, 100);
            result.SetValue(ParseWithFilter(56, StringTable.GetString(1522990844), resyncSet, 
                PatternParser.ParserState.MatchKind.Any, (PatternParser.ParserState)null, error));
        }
        return result;
    }

    /// <summary>
    /// Grammar: keyword 84, separators, an optional target part, separators, 61, separators, an
    /// order item, zero or more select clauses, 95. In the tree the keyword is the parent of, in
    /// order: the target name if present, the query if present, the body, and a type-101 node
    /// holding every select. For input 84 45 61 B 95 the result is 84 → 45, B, 101.
    /// </summary>
    private GrammarParser.JoinNode2 ParseJoin() {
        GrammarParser.JoinNode2 result;
        object joinRoot;
        object root = null;
        TokenSlot targets;
        ConvertingValueProvider queries, selects;
        object selectRoot;
        TokenSlot separators;
        int secondToken, targetChoice;
        IRegion joinKeyword = null;
        IRegion leadingSeparator = null;
        IRegion target = null;
        IRegion queryTarget = null;
        IRegion targetSeparator = null;
        IRegion openToken = null;
        IRegion innerSeparator = null;
        IRegion closeToken = null;
        GrammarParser.ConditionNode2 query = null;
        GrammarParser.ConditionNode2 queryOnly = null;
        GrammarParser.ExpressionListNode body = null;
        GrammarParser.OrNode selectClause = null;
        TokenSlot joinKeywords = new TokenSlot(Builder, StringTable.GetString(1522988648));
        separators = new TokenSlot(Builder, StringTable.GetString(1522988215));
        targets = new TokenSlot(Builder, StringTable.GetString(1522988997));
        ConvertingValueProvider bodies;
        int leadChoice;
        bool leadDone;
        int targetPresentChoice, next, targetNext, targetSeparatorChoice;
        bool targetSeparatorDone;
        int innerChoice;
        bool innerDone;
        int selectChoice;
        bool selectsDone;
        TokenSlot openers = new TokenSlot(Builder, StringTable.GetString(1522988846));
        TokenSlot closers = new TokenSlot(Builder, StringTable.GetString(1522988827));
        queries = new ConvertingValueProvider(Builder, StringTable.GetString(1522988635));
        bodies = new ConvertingValueProvider(Builder, StringTable.GetString(1522988197));
        selects = new ConvertingValueProvider(Builder, StringTable.GetString(1522988592));
        result = new GrammarParser.JoinNode2();
        result.SetFirstTarget(Target.GetColorSpaceByIndex(1));
        root = null;
        try {
            joinKeyword = (IRegion)ParseRule(Target, 84, FollowJoinKeyword);
            joinKeywords.Add(joinKeyword);
            do {
                leadChoice = 2;
                if (Target.GetIndex(1) == 98) leadChoice = 1;
                leadDone = false;
                switch (leadChoice) {
                case 1:
                    leadingSeparator = (IRegion)ParseRule(Target, 98, FollowJoinLeadingSeparator);
                    separators.Add(leadingSeparator);
                    break;
                default:
                    leadDone = true;
                    break;
                }
            } while (!leadDone);
            targetPresentChoice = 2;
            next = Target.GetIndex(1);
            // The target part is entered only when the next token is 21 or 45; any other token
            // goes straight on to the required opener 61.
            switch (next) {
            case 21:
            case 45:
                targetPresentChoice = 1;
                break;
            default:
                break;
            }
            switch (targetPresentChoice) {
            case 1:
                targetNext = Target.GetIndex(1);
                switch (targetNext) {
                case 45:
                    // A leading 45 is ambiguous, so a second token of lookahead decides. A
                    // following 61 or 98 means a bare target name, while a following 21 means a
                    // name followed by a query. Any other second token throws a LabeledSpan with
                    // the arguments 23 and 1.
                    secondToken = Target.GetIndex(2);
                    switch (secondToken) {
                    case 61:
                    case 98:
                        targetChoice = 1;
                        break;
                    case 21:
                        targetChoice = 2;
                        break;
                    default:
                        throw new LabeledSpan(string.Empty, 
                            23, 1, (IIndexProvider)Target);
                    }
                    break;
                case 21:
                    // A leading 21 starts a query with no name in front of it.
                    targetChoice = 3;
                    break;
                default:
                    throw new LabeledSpan(string.Empty, 23, 
                        0, (IIndexProvider)Target);
                }
                // Exactly one of these three cases runs, so targets and queries each hold at most
                // one entry, and the single HasNext checks below are enough.
                switch (targetChoice) {
                case 1:
                    target = (IRegion)ParseRule(Target, 45, FollowJoinTarget);
                    targets.Add(target);
                    break;
                case 2:
                    queryTarget = (IRegion)ParseRule(Target, 45, FollowJoinQueryTarget);
                    targets.Add(queryTarget);
                    PushFollowSet(FollowJoinQuery);
                    query = ParseQuery();
                    SharedState.FollowDepth--;
                    queries.Add(query.GetValue());
                    break;
                case 3:
                    PushFollowSet(FollowJoinQueryOnly);
                    queryOnly = ParseQuery();
                    SharedState.FollowDepth--;
                    queries.Add(queryOnly.GetValue());
                    break;
                }
                do {
                    targetSeparatorChoice = 2;
                    if (Target.GetIndex(1) == 98) targetSeparatorChoice = 1;
                    targetSeparatorDone = false;
                    switch (targetSeparatorChoice) {
                    case 1:
                        targetSeparator = 
                            (IRegion)ParseRule(Target, 98, FollowJoinTargetSeparator);
                        separators.Add(targetSeparator);
                        break;
                    default:
                        targetSeparatorDone = true;
                        break;
                    }
                } while (!targetSeparatorDone);
                break;
            default:
                break;
            }
            openToken = (IRegion)ParseRule(Target, 61, FollowJoinOpen);
            openers.Add(openToken);
            do {
                innerChoice = 2;
                if (Target.GetIndex(1) == 98) innerChoice = 1;
                innerDone = false;
                switch (innerChoice) {
                case 1:
                    innerSeparator = (IRegion)ParseRule(Target, 98, FollowJoinInnerSeparator);
                    separators.Add(innerSeparator);
                    break;
                default:
                    innerDone = true;
                    break;
                }
            } while (!innerDone);
            PushFollowSet(FollowJoinBody);
            body = ParseOrderItem();
            SharedState.FollowDepth--;
            bodies.Add(body.GetValue());
            do {
                selectChoice = 2;
                // Select clauses repeat while the next token is 66; the first other token ends the
                // list and must then be the closer 95.
                if (Target.GetIndex(1) == 66) selectChoice = 1;
                selectsDone = false;
                switch (selectChoice) {
                case 1:
                    PushFollowSet(FollowJoinSelect);
                    selectClause = ParseSelectClause();
                    SharedState.FollowDepth--;
                    selects.Add(selectClause.GetValue());
                    break;
                default:
                    selectsDone = true;
                    break;
                }
            } while (!selectsDone);
            closeToken = (IRegion)ParseRule(Target, 95, FollowJoinClose);
            closers.Add(closeToken);
            result.SetValue(root);
            new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
            root = Builder.GetNew();
            joinRoot = Builder.GetNew();
            joinRoot = Builder.BecomeRoot(joinKeywords.NextNode(), joinRoot);
            // The name token becomes a node only if one was read; a join without a target part
            // skips it.
            if (targets.HasNext()) {
                Builder.Set(joinRoot, targets.NextNode());
            }
            targets.Reset();
            if (queries.HasNext()) {
                Builder.Set(joinRoot, queries.Next());
            }
            queries.Reset();
            Builder.Set(joinRoot, bodies.Next());
            // The type-101 node is always attached, so a join with no select clauses still has an
            // empty 101 child after the body.
            selectRoot = Builder.GetNew();
            selectRoot = Builder.BecomeRoot(Builder.CreateNode(101, StringTable.GetString(1522989193)), selectRoot);
            while (selects.HasNext()) {
                Builder.Set(selectRoot, selects.Next());
            }
            selects.Reset();
            Builder.Set(joinRoot, selectRoot);
            Builder.Set(root, joinRoot);
            result.SetValue(root);
            result.SetValue(root);
            result.SetSecondTarget(Target.GetColorSpaceByIndex(-1));
            // The released root becomes the value and is stamped with the span from the keyword to
            // the closing token.
            result.SetValue(Builder.Release(root));
            Builder.Assign(result.GetValue(), (IRegion)result.GetFirstTarget(), (IRegion)
                result.GetSecondTarget());
        } catch (ImageLoadException error) {
            // Same recovery as the other rules: report, let RecoverFromError move the input
            // forward, then store an error node covering the tokens read so far.
            ReportException(error);
            RecoverFromError(Target, error);
            result.SetValue(Builder.Create(Target, (IRegion)result.GetFirstTarget(), 
                Target.GetColorSpaceByIndex(-1), error));
        }
        return result;
    }
}
