internal sealed partial class ExpressionParser : NodeAdapter
{
    public IDynamicAccessor GetSession2()
    {
        return Builder;
    }

    public void SetSession(IDynamicAccessor accessor)
    {
        Builder = accessor;
    }

    /// <summary>
    /// Returns the shared memberNames array itself, not a copy, so a caller that writes into it
    /// changes what GetRuleNames returns as well.
    /// </summary>
    public static string[] GetMemberNames()
    {
        return memberNames;
    }

    public override string[] GetRuleNames()
    {
        return memberNames;
    }

    public override string GetSourceName2()
    {
        return ResourceStrings2.GetString(-923475061);
    }

    /// <summary>
    /// Parses through ParseSelectAndFrom and casts that rule's context to ChainLink; on a recovered
    /// error the context is whatever Builder.Resolve produced.
    /// </summary>
    public ChainLink ParseSelectList()
    {
        return (ChainLink)ParseSelectAndFrom().GetContext();
    }

    public ChainLink ParseInsertClause()
    {
        return (ChainLink)ParseOuterQuery().GetContext();
    }

    public ChainLink ParseWhereClause()
    {
        return (ChainLink)ParseTerm2().GetContext();
    }

    /// <summary>
    /// Builds a one-field node: it acquires an empty node from Builder, makes a value from the
    /// token type and text, and attaches that value as the node's field.
    /// </summary>
    private object BuildResult(int type, string text)
    {
        object result = Builder.Acquire();
        object value = Builder.GetValue(type, text);
        Builder.SetField(result, value);
        return result;
    }

    /// <summary>
    /// Reports the error and recovers through the base recovery before building the placeholder
    /// node, so the caller always gets a node even after a failure.
    /// </summary>
    private object RunParse(int type, string text, ReferenceResolutionException error)
    {
        ReportError(error);
        RecoverFromError(Lexer, error);
        return BuildResult(type, text);
    }

    /// <summary>
    /// Recovery shared by ParseCommand, ParseCommandWithFilter, RunFilteredParse and
    /// RunParseWithFilter: report the error, call Lexer.Reset if the last error was recorded at the
    /// same Lexer.GetLength value, record the current value, skip inside OnParseStart/OnParseEnd,
    /// then return a BuildResult node.
    /// </summary>
    private object ParseCommand(int type, string text, BitSet2 follow, ReferenceResolutionException error)
    {
        ReportError(error);
        // Two errors in a row at the same GetLength value trigger a Reset before skipping;
        // otherwise only the new value is stored for the next comparison.
        if (state.LastErrorIndex == Lexer.GetLength())
        {
            Lexer.Reset();
        }
        state.LastErrorIndex = Lexer.GetLength();
        OnParseStart();
        SkipToMatch(Lexer, follow);
        OnParseEnd();
        return BuildResult(type, text);
    }

    /// <summary>
    /// Walks forward while the item at lookahead 1 is a RouteSegment, calling Reset on each one; it
    /// stops at the first non-segment, or at a segment whose target is at top level and whose id is
    /// in stopSet.
    /// </summary>
    private void SkipToMatch(IItemSet items, BitSet2 stopSet)
    {
        RouteSegment segment = null;
        while (true)
        {
            if (!(items.GetItemAt(1) is RouteSegment))
            {
                break;
            }
            segment = (RouteSegment)items.GetItemAt(1);
            // Reset runs before the stop test, so the segment that ends the loop has also had
            // Reset called on it, unlike in SkipUntilFilteredMatch.
            items.Reset();
            if (segment.GetTarget().AtTopLevel())
            {
                if (stopSet.Get(segment.GetId()))
                {
                    break;
                }
            }
        }
    }

    private object ParseCommandWithFilter(int type, string text, BitSet2 follow, RegexParser.ParseState.CloserKind closer, RegexParser.ParseState parseState, ReferenceResolutionException error)
    {
        ReportError(error);
        if (state.LastErrorIndex == Lexer.GetLength())
        {
            Lexer.Reset();
        }
        state.LastErrorIndex = Lexer.GetLength();
        OnParseStart();
        SkipToFilteredMatch(Lexer, follow, closer, parseState);
        OnParseEnd();
        return BuildResult(type, text);
    }

    /// <summary>
    /// Same walk as SkipToMatch, but the top-level test is made relative to the given closer kind
    /// and parse state.
    /// </summary>
    private void SkipToFilteredMatch(IItemSet items, BitSet2 stopSet, RegexParser.ParseState.CloserKind closer, RegexParser.ParseState parseState)
    {
        RouteSegment segment = null;
        while (true)
        {
            if (!(items.GetItemAt(1) is RouteSegment))
            {
                break;
            }
            segment = (RouteSegment)items.GetItemAt(1);
            items.Reset();
            if (segment.GetTarget().AtTopLevel(closer, parseState))
            {
                if (stopSet.Get(segment.GetId()))
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Uses two stop sets, each with its own parse state, so recovery can stop where either of two
    /// enclosing constructs could resume.
    /// </summary>
    private object RunFilteredParse(int type, string text, RegexParser.ParseState.CloserKind closer, ReferenceResolutionException error, BitSet2 firstSet, RegexParser.ParseState firstState, BitSet2 secondSet, RegexParser.ParseState secondState)
    {
        ReportError(error);
        if (state.LastErrorIndex == Lexer.GetLength())
        {
            Lexer.Reset();
        }
        state.LastErrorIndex = Lexer.GetLength();
        OnParseStart();
        SkipUntilAlternateMatch(Lexer, closer, firstSet, firstState, secondSet, secondState);
        OnParseEnd();
        return BuildResult(type, text);
    }

    private object RunParseWithFilter(int type, string text, BitSet2 follow, RegexParser.ParseState.CloserKind closer, RegexParser.ParseState parseState, ReferenceResolutionException error)
    {
        ReportError(error);
        if (state.LastErrorIndex == Lexer.GetLength())
        {
            Lexer.Reset();
        }
        state.LastErrorIndex = Lexer.GetLength();
        OnParseStart();
        SkipUntilFilteredMatch(Lexer, follow, closer, parseState);
        OnParseEnd();
        return BuildResult(type, text);
    }

    /// <summary>
    /// Here Reset runs only on segments that do not match, so a matching segment stays at lookahead
    /// 1 for the caller to read next.
    /// </summary>
    private void SkipUntilFilteredMatch(IItemSet items, BitSet2 stopSet, RegexParser.ParseState.CloserKind closer, RegexParser.ParseState parseState)
    {
        RouteSegment segment = null;
        bool found = false;
        do
        {
            if (!(items.GetItemAt(1) is RouteSegment))
            {
                break;
            }
            segment = (RouteSegment)items.GetItemAt(1);
            // A segment matches only if both tests pass; because && short-circuits, stopSet is not
            // checked when AtTopLevel is false.
            found = segment.GetTarget().AtTopLevel(closer, parseState) && stopSet.Get(segment.GetId());
            if (!found)
            {
                items.Reset();
            }
        } while (!found);
    }

    /// <summary>
    /// Tries the first set and state, then the second; a segment that passes either test ends the
    /// loop and is left at lookahead 1.
    /// </summary>
    private void SkipUntilAlternateMatch(IItemSet items, RegexParser.ParseState.CloserKind closer, BitSet2 firstSet, RegexParser.ParseState firstState, BitSet2 secondSet, RegexParser.ParseState secondState)
    {
        RouteSegment segment = null;
        bool found = false;
        do
        {
            if (!(items.GetItemAt(1) is RouteSegment))
            {
                break;
            }
            segment = (RouteSegment)items.GetItemAt(1);
            found = segment.GetTarget().AtTopLevel(closer, firstState) && firstSet.Get(segment.GetId());
            if (!found)
            {
                found = segment.GetTarget().AtTopLevel(closer, secondState) && secondSet.Get(segment.GetId());
            }
            if (!found)
            {
                items.Reset();
            }
        } while (!found);
    }

    /// <summary>
    /// Returns the parse state that a RouteSegment targets, or null for any other token.
    /// </summary>
    private RegexParser.ParseState GetNodeKey(IIdentityProperties node)
    {
        if (node is RouteSegment)
        {
            return ((RouteSegment)node).GetTarget();
        }
        return null;
    }

    /// <summary>
    /// Always throws an IndexedItem built from the token type and input and never returns normally.
    /// </summary>
    protected object ThrowUnexpected(ICounterState input, int tokenType, BitSet2 follow)
    {
        throw new IndexedItem(tokenType, input);
    }

    /// <summary>
    /// Reads zero or more type-98 tokens, then one block from ParseBlock2, and wraps that block's
    /// context as the only field of a child node that is combined with a type-51 value under a new
    /// root.
    /// </summary>
    private ValueSlot25 ParseOuterQuery()
    {
        ValueSlot25 result = new ValueSlot25();
        // The first lookahead token is saved as the start of the result's span; the -1 token taken
        // after parsing becomes its end.
        result.SetPayload(Lexer.GetItemAt(1));
        object root = null;
        object child;
        IIdentityProperties token = null;
        BlockNode block = null;
        FilterPipeline blocks;
        int alternative;
        bool done;
        ItemProvider3 tokens = new ItemProvider3(Builder, ResourceStrings2.GetString(-923468210));
        blocks = new FilterPipeline(Builder, ResourceStrings2.GetString(-923468208));
        try
        {
            do
            {
                alternative = 2;
                // The loop goes on only while the next token type is 98; any other type ends it,
                // so the count of these tokens can be zero.
                if (Lexer.Advance(1) == 98)
                {
                    alternative = 1;
                }
                done = false;
                if (alternative == 1)
                {
                    token = (IIdentityProperties)ParseWithRecovery(Lexer, 98, TokenOpen);
                    tokens.Add(token);
                }
                else
                {
                    done = true;
                }
            } while (!done);
            // The follow set is pushed before ParseBlock2 and popped right after it; the push and
            // pop must stay paired or later recovery reads the wrong follow set.
            PushSet(TokenClose);
            block = ParseBlock2();
            state.FollowStackPointer--;
            blocks.Add(block.GetContext());
            result.SetContext(root);
            new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = Builder.Acquire();
            child = Builder.Acquire();
            child = Builder.Combine(Builder.GetValue(51, ResourceStrings2.GetString(-923469677)), child);
            // blocks holds exactly one entry at this point, so a single GetNext call attaches it.
            Builder.SetField(child, blocks.GetNext());
            Builder.SetField(root, child);
            result.SetContext(root);
            result.SetContext(root);
            result.SetMetadata(Lexer.GetItemAt(-1));
            // The result's context is replaced by the evaluated tree, and SetBoundaries then ties
            // it to the start and end tokens saved earlier.
            result.SetContext(Builder.Evaluate(root));
            Builder.SetBoundaries(result.GetContext(), (IIdentityProperties)result.GetPayload(), (IIdentityProperties)result.GetMetadata());
        }
        catch (ReferenceResolutionException error)
        {
            ReportError(error);
            RecoverFromError(Lexer, error);
            result.SetContext(Builder.Resolve(Lexer, (IIdentityProperties)result.GetPayload(), Lexer.GetItemAt(-1), error));
        }
        return result;
    }

    /// <summary>
    /// Loops over a mix of number, string, identifier, value-list and operand items until the
    /// lookahead fits none of them; only the operand contexts are attached, in order, to a type-108
    /// node under the new root.
    /// </summary>
    private ValueSlot26 ParseSelectAndFrom()
    {
        int lookahead;
        ValueSlot26 result = new ValueSlot26();
        result.SetPayload(Lexer.GetItemAt(1));
        object root = null;
        int alternative;
        FilterPipeline operands;
        object child;
        IIdentityProperties number = null;
        IIdentityProperties text = null;
        IIdentityProperties identifier = null;
        ValueSlot16 list = null;
        ValueSlot11 operand = null;
        bool done;
        ItemProvider3 numbers = new ItemProvider3(Builder, ResourceStrings2.GetString(-923468282));
        ItemProvider3 strings = new ItemProvider3(Builder, ResourceStrings2.GetString(-923468266));
        ItemProvider3 identifiers = new ItemProvider3(Builder, ResourceStrings2.GetString(-923468210));
        FilterPipeline lists = new FilterPipeline(Builder, ResourceStrings2.GetString(-923467802));
        operands = new FilterPipeline(Builder, ResourceStrings2.GetString(-923467777));
        try
        {
            do
            {
                alternative = 6;
                // One token of lookahead picks the alternative. For example, 16 parses a number,
                // 95 or 100 parses a value list, 122 parses an operand, and a type such as 1 that
                // no case names keeps alternative 6 and ends the loop.
                lookahead = Lexer.Advance(1);
                switch (lookahead)
                {
                    case 16:
                        alternative = 1;
                        break;
                    case 15:
                        alternative = 2;
                        break;
                    case 98:
                        alternative = 3;
                        break;
                    case 95:
                    case 100:
                        alternative = 4;
                        break;
                    // These types are the union of the two case lists in ParseOperand, so
                    // ParseOperand is entered only when it can choose a branch; a change to either
                    // list has to be made in both places.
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
                        alternative = 5;
                        break;
                }
                done = false;
                switch (alternative)
                {
                    case 1:
                        number = (IIdentityProperties)ParseWithRecovery(Lexer, 16, TokenNumber);
                        numbers.Add(number);
                        break;
                    case 2:
                        text = (IIdentityProperties)ParseWithRecovery(Lexer, 15, TokenString);
                        strings.Add(text);
                        break;
                    case 3:
                        identifier = (IIdentityProperties)ParseWithRecovery(Lexer, 98, TokenIdentifier);
                        identifiers.Add(identifier);
                        break;
                    case 4:
                        // Each sub-rule call is wrapped in a push of its follow set and a
                        // decrement of FollowStackPointer, and the sub-rules catch
                        // ReferenceResolutionException themselves, so the pop still runs after a
                        // recovered error.
                        PushSet(TokenList);
                        list = ParseValueList();
                        state.FollowStackPointer--;
                        lists.Add(list.GetContext());
                        break;
                    case 5:
                        PushSet(TokenExpression);
                        operand = ParseOperand();
                        state.FollowStackPointer--;
                        operands.Add(operand.GetContext());
                        break;
                    default:
                        done = true;
                        break;
                }
            } while (!done);
            result.SetContext(root);
            new FilterPipeline(Builder, ResourceStrings2.GetString(-923468248), result.GetContext());
            root = Builder.Acquire();
            child = Builder.Acquire();
            child = Builder.Combine(Builder.GetValue(108, ResourceStrings2.GetString(-923468925)), child);
            // Every collected operand becomes one more field on the child, in source order; Reset
            // then rewinds the operands pipeline.
            while (operands.HasNext())
            {
                Builder.SetField(child, operands.GetNext());
            }
            operands.Reset();
            Builder.SetField(root, child);
            result.SetContext(root);
            result.SetContext(root);
            result.SetMetadata(Lexer.GetItemAt(-1));
            result.SetContext(Builder.Evaluate(root));
            Builder.SetBoundaries(result.GetContext(), (IIdentityProperties)result.GetPayload(), (IIdentityProperties)result.GetMetadata());
        }
        catch (ReferenceResolutionException error)
        {
            ReportError(error);
            RecoverFromError(Lexer, error);
            result.SetContext(Builder.Resolve(Lexer, (IIdentityProperties)result.GetPayload(), Lexer.GetItemAt(-1), error));
        }
        return result;
    }

    /// <summary>
    /// Chooses between ParseTypeSpecifier and ParseStatement from one lookahead token and stores
    /// the chosen rule's context as the only field of a new root.
    /// </summary>
    private ValueSlot11 ParseOperand()
    {
        int alternative = 0;
        ValueSlot11 result = new ValueSlot11();
        result.SetPayload(Lexer.GetItemAt(1));
        object root = null;
        ErrorSlot typeSpecifier = null;
        ValueSlot36 statement = null;
        try
        {
            int lookahead = Lexer.Advance(1);
            // The first case list sends the input to the type specifier and the second to the
            // statement; any other token type throws NamedSpan with an empty message.
            switch (lookahead)
            {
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
                    alternative = 1;
                    break;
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
                    alternative = 2;
                    break;
                default:
                    throw new NamedSpan(string.Empty, 3, 0, Lexer);
            }
            switch (alternative)
            {
                case 1:
                    root = Builder.Acquire();
                    // The follow set pushed here is the one in effect if ParseTypeSpecifier has to
                    // recover, and it is popped as soon as the sub-rule returns.
                    PushSet(TokenQualifier);
                    typeSpecifier = ParseTypeSpecifier();
                    state.FollowStackPointer--;
                    Builder.SetField(root, typeSpecifier.GetContext());
                    break;
                case 2:
                    root = Builder.Acquire();
                    PushSet(TokenSubquery);
                    statement = ParseStatement();
                    state.FollowStackPointer--;
                    Builder.SetField(root, statement.GetContext());
                    break;
            }
            // Root is set on both branches, because the default case throws before this point, so
            // Evaluate always gets a node built in this call.
            result.SetMetadata(Lexer.GetItemAt(-1));
            result.SetContext(Builder.Evaluate(root));
            Builder.SetBoundaries(result.GetContext(), (IIdentityProperties)result.GetPayload(), (IIdentityProperties)result.GetMetadata());
        }
        catch (ReferenceResolutionException error)
        {
            ReportError(error);
            RecoverFromError(Lexer, error);
            result.SetContext(Builder.Resolve(Lexer, (IIdentityProperties)result.GetPayload(), Lexer.GetItemAt(-1), error));
        }
        return result;
    }
}
