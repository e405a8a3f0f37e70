internal sealed partial class GrammarParser : SourceStateAdapter
{
    /// <summary>
    /// Matcher for DFA 125, of type HandlerBase. It is null until InitializeRules runs.
    /// </summary>
    protected HandlerBase handlerMatcher;
    /// <summary>
    /// Matcher for DFA 132, of type ChannelState. InitializeRules creates it together with the
    /// other four matchers.
    /// </summary>
    protected ChannelState LexicalRules;
    /// <summary>
    /// Matcher for DFA 135, of type RepeatLookahead. Like the other matchers, it is created with
    /// this parser as its owner.
    /// </summary>
    protected RepeatLookahead Source;
    /// <summary>
    /// Matcher for DFA 21, of type ExpressionRules. InitializeRules assigns it.
    /// </summary>
    protected ExpressionRules expressionMatcher;
    /// <summary>
    /// Matcher for DFA 64, of type DeclarationRules. InitializeRules assigns it.
    /// </summary>
    protected DeclarationRules declarationMatcher;
    /// <summary>
    /// Tree builder shared by every TokenSlot and ConvertingValueProvider created in BuildRootNode.
    /// It makes the new root containers, attaches children, finishes roots with Release, records
    /// token spans with Assign and builds error nodes with Create.
    /// </summary>
    protected IDynamicObject Builder;

    /// <summary>
    /// Matches exactly one item, chosen by the type of the next input token, and returns it as a
    /// one-node tree in a SubqueryNode. The SubqueryNode also holds the first and last token
    /// covered. Twenty token types are matched directly, and type 105 delegates to
    /// ParseIdentifierRef. For any other type it throws before consuming anything.
    /// </summary>
    private SubqueryNode BuildRootNode()
    {
        object tree;
        // The first token is recorded before anything is consumed, so the span later given to
        // Assign or Create starts at the item that was matched.
        SubqueryNode result = new SubqueryNode();
        result.SetFirstTarget(Target.GetToken(1));
        // The tree stays null until a branch rewrites it. If an exception is caught before that,
        // the error path builds its node without ever using this tree.
        tree = null;

        // The slots are named after the token type they collect: stream79 holds type 79, stream87
        // holds type 87, and so on. Only the slot of the branch taken receives a token. The others
        // are built and stay empty for this call.
        TokenSlot stream79 = new TokenSlot(Builder, StringTable.GetString(1522987645));
        TokenSlot stream87 = new TokenSlot(Builder, StringTable.GetString(1522987630));
        TokenSlot stream31 = new TokenSlot(Builder, StringTable.GetString(1522987591));
        TokenSlot stream113 = new TokenSlot(Builder, StringTable.GetString(1522987384));
        TokenSlot stream112 = new TokenSlot(Builder, StringTable.GetString(1522987564));
        TokenSlot stream49 = new TokenSlot(Builder, StringTable.GetString(1522987547));
        TokenSlot stream22 = new TokenSlot(Builder, StringTable.GetString(1522988545));
        TokenSlot stream43 = new TokenSlot(Builder, StringTable.GetString(1522987766));
        TokenSlot stream62 = new TokenSlot(Builder, StringTable.GetString(1522987746));
        TokenSlot stream91 = new TokenSlot(Builder, StringTable.GetString(1522987741));
        TokenSlot stream86 = new TokenSlot(Builder, StringTable.GetString(1522987670));
        TokenSlot stream35 = new TokenSlot(Builder, StringTable.GetString(1522987650));
        TokenSlot stream103 = new TokenSlot(Builder, StringTable.GetString(1522987123));
        TokenSlot stream38 = new TokenSlot(Builder, StringTable.GetString(1522987796));
        TokenSlot stream69 = new TokenSlot(Builder, StringTable.GetString(1522986395));
        TokenSlot stream88 = new TokenSlot(Builder, StringTable.GetString(1522986367));
        TokenSlot stream28 = new TokenSlot(Builder, StringTable.GetString(1522986309));
        TokenSlot stream96 = new TokenSlot(Builder, StringTable.GetString(1522987117));
        TokenSlot stream122 = new TokenSlot(Builder, StringTable.GetString(1522986055));
        TokenSlot stream123 = new TokenSlot(Builder, StringTable.GetString(1522986039));
        // Case 105 collects a rule result rather than a matched token. Its value is stored here
        // and read back with Next() instead of NextNode().
        ConvertingValueProvider identifierStream = new ConvertingValueProvider(Builder, StringTable.GetString(1522986265));

        try
        {
            // Each case label is also the token type passed to ParseRule, so lookahead and match
            // always agree. For example, when the next token has type 43, case 43 matches it,
            // stores it in stream43, and the tree becomes a fresh root holding that token.
            switch (Target.GetIndex(1))
            {
                case 79:
                {
                    // ParseRule consumes the expected type-79 token with the third argument as
                    // given. The result is cast to IRegion because the slot stores regions.
                    IRegion matched = (IRegion)ParseRule(Target, 79, almo);
                    // The matched token is queued so the rewrite below can take it back out as a
                    // node.
                    stream79.Add(matched);
                    // Before the rewrite, the result value is set to the current tree, which is
                    // still null here.
                    result.SetValue(tree);
                    new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                    // A fresh root container is created. The token from the slot then becomes its
                    // content, so the returned tree is the matched token alone.
                    tree = Builder.GetNew();
                    // NextNode hands back the token that was just added. With exactly one Add
                    // before it, this call has one element to return.
                    Builder.Set(tree, stream79.NextNode());
                    // The result is updated so it carries the rewritten tree rather than null.
                    result.SetValue(tree);
                    break;
                }
                case 87:
                {
                    // Same pattern as case 79, for token type 87 and stream87.
                    IRegion matched = (IRegion)ParseRule(Target, 87, almp);
                    stream87.Add(matched);
                    result.SetValue(tree);
                    new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                    tree = Builder.GetNew();
                    Builder.Set(tree, stream87.NextNode());
                    result.SetValue(tree);
                    break;
                }
                case 31:
                {
                    // Same pattern for token type 31. The ParseRule call, the slot and the case
                    // label all use the same number.
                    IRegion matched = (IRegion)ParseRule(Target, 31, TokenTy);
                    stream31.Add(matched);
                    result.SetValue(tree);
                    new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                    tree = Builder.GetNew();
                    Builder.Set(tree, stream31.NextNode());
                    result.SetValue(tree);
                    break;
                }
                case 105:
                {
                    // Pushes almr before entering the sub-rule. The pointer decrement after the
                    // call pops it again, so pushes and pops stay paired on the normal path.
                    PushFollowSet(almr);
                    // Unlike the other branches, this one runs a full sub-rule. The IdentifierNode
                    // it returns carries the sub-rule's tree in its value.
                    IdentifierNode identifier = ParseIdentifierRef();
                    State.FollowSetPointer--;
                    // The sub-rule's tree value is stored in identifierStream, not the
                    // IdentifierNode itself.
                    identifierStream.Add(identifier.GetValue());
                    result.SetValue(tree);
                    new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                    tree = Builder.GetNew();
                    // Next() returns the tree that was stored above, and it becomes the content of
                    // the new root. The result is built the same way as in the token branches.
                    Builder.Set(tree, identifierStream.Next());
                    result.SetValue(tree);
                    break;
                }
                case 113:
                {
                    // Token type 113 goes to stream113. The branch is otherwise identical to case
                    // 79.
                    IRegion matched = (IRegion)ParseRule(Target, 113, alms);
                    stream113.Add(matched);
                    result.SetValue(tree);
                    new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                    tree = Builder.GetNew();
                    Builder.Set(tree, stream113.NextNode());
                    result.SetValue(tree);
                    break;
                }
                case 112:
                {
                    // Token type 112 has its own slot, stream112, separate from stream113.
                    IRegion matched = (IRegion)ParseRule(Target, 112, almt);
                    stream112.Add(matched);
                    result.SetValue(tree);
                    new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                    tree = Builder.GetNew();
                    Builder.Set(tree, stream112.NextNode());
                    result.SetValue(tree);
                    break;
                }
                case 49:
                {
                    // Type 49 follows the same match, queue and rewrite sequence.
                    IRegion matched = (IRegion)ParseRule(Target, 49, almu);
                    stream49.Add(matched);
                    result.SetValue(tree);
                    new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                    tree = Builder.GetNew();
                    Builder.Set(tree, stream49.NextNode());
                    result.SetValue(tree);
                    break;
                }
                case 22:
                {
                    // Type 22 is matched with TokenEnd as the third argument.
                    IRegion matched = (IRegion)ParseRule(Target, 22, TokenEnd);
                    stream22.Add(matched);
                    result.SetValue(tree);
                    new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                    tree = Builder.GetNew();
                    Builder.Set(tree, stream22.NextNode());
                    result.SetValue(tree);
                    break;
                }
                case 43:
                {
                    // Type 43 is the case traced in the example at the switch.
                    IRegion matched = (IRegion)ParseRule(Target, 43, TokenFor);
                    stream43.Add(matched);
                    result.SetValue(tree);
                    new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                    tree = Builder.GetNew();
                    Builder.Set(tree, stream43.NextNode());
                    result.SetValue(tree);
                    break;
                }
                case 62:
                {
                    // Type 62 is matched with TokenGet and collected in stream62.
                    IRegion matched = (IRegion)ParseRule(Target, 62, TokenGet);
                    stream62.Add(matched);
                    result.SetValue(tree);
                    new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                    tree = Builder.GetNew();
                    Builder.Set(tree, stream62.NextNode());
                    result.SetValue(tree);
                    break;
                }
                case 91:
                {
                    // Type 91 follows the same match, queue and rewrite sequence.
                    IRegion matched = (IRegion)ParseRule(Target, 91, almy);
                    stream91.Add(matched);
                    result.SetValue(tree);
                    new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                    tree = Builder.GetNew();
                    Builder.Set(tree, stream91.NextNode());
                    result.SetValue(tree);
                    break;
                }
                case 86:
                {
                    // Type 86 is matched with TokenKey and collected in stream86.
                    IRegion matched = (IRegion)ParseRule(Target, 86, TokenKey);
                    stream86.Add(matched);
                    result.SetValue(tree);
                    new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                    tree = Builder.GetNew();
                    Builder.Set(tree, stream86.NextNode());
                    result.SetValue(tree);
                    break;
                }
                case 35:
                {
                    // Type 35 follows the same match, queue and rewrite sequence.
                    IRegion matched = (IRegion)ParseRule(Target, 35, alna);
                    stream35.Add(matched);
                    result.SetValue(tree);
                    new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                    tree = Builder.GetNew();
                    Builder.Set(tree, stream35.NextNode());
                    result.SetValue(tree);
                    break;
                }
                case 103:
                {
                    // Type 103 is matched with TokenMap and collected in stream103.
                    IRegion matched = (IRegion)ParseRule(Target, 103, TokenMap);
                    stream103.Add(matched);
                    result.SetValue(tree);
                    new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                    tree = Builder.GetNew();
                    Builder.Set(tree, stream103.NextNode());
                    result.SetValue(tree);
                    break;
                }
                case 38:
                {
                    // Type 38 follows the same match, queue and rewrite sequence.
                    IRegion matched = (IRegion)ParseRule(Target, 38, alnc);
                    stream38.Add(matched);
                    result.SetValue(tree);
                    new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                    tree = Builder.GetNew();
                    Builder.Set(tree, stream38.NextNode());
                    result.SetValue(tree);
                    break;
                }
                case 69:
                {
                    // Type 69 follows the same match, queue and rewrite sequence.
                    IRegion matched = (IRegion)ParseRule(Target, 69, alnd);
                    stream69.Add(matched);
                    result.SetValue(tree);
                    new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                    tree = Builder.GetNew();
                    Builder.Set(tree, stream69.NextNode());
                    result.SetValue(tree);
                    break;
                }
                case 88:
                {
                    // Type 88 follows the same match, queue and rewrite sequence.
                    IRegion matched = (IRegion)ParseRule(Target, 88, alne);
                    stream88.Add(matched);
                    result.SetValue(tree);
                    new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                    tree = Builder.GetNew();
                    Builder.Set(tree, stream88.NextNode());
                    result.SetValue(tree);
                    break;
                }
                case 28:
                {
                    // Type 28 follows the same match, queue and rewrite sequence.
                    IRegion matched = (IRegion)ParseRule(Target, 28, alnf);
                    stream28.Add(matched);
                    result.SetValue(tree);
                    new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                    tree = Builder.GetNew();
                    Builder.Set(tree, stream28.NextNode());
                    result.SetValue(tree);
                    break;
                }
                case 96:
                {
                    // Type 96 follows the same match, queue and rewrite sequence.
                    IRegion matched = (IRegion)ParseRule(Target, 96, alng);
                    stream96.Add(matched);
                    result.SetValue(tree);
                    new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                    tree = Builder.GetNew();
                    Builder.Set(tree, stream96.NextNode());
                    result.SetValue(tree);
                    break;
                }
                case 122:
                {
                    // Type 122 is matched with TokenRed and collected in stream122.
                    IRegion matched = (IRegion)ParseRule(Target, 122, TokenRed);
                    stream122.Add(matched);
                    result.SetValue(tree);
                    new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                    tree = Builder.GetNew();
                    Builder.Set(tree, stream122.NextNode());
                    result.SetValue(tree);
                    break;
                }
                case 123:
                {
                    // Type 123 is the last token branch. It uses stream123, the last slot declared
                    // above.
                    IRegion matched = (IRegion)ParseRule(Target, 123, alni);
                    stream123.Add(matched);
                    result.SetValue(tree);
                    new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), result.GetValue());
                    tree = Builder.GetNew();
                    Builder.Set(tree, stream123.NextNode());
                    result.SetValue(tree);
                    break;
                }
                default:
                    // Reached when the next token's type matches no case label. Nothing has been
                    // consumed at this point. The exception carries an empty message, the number
                    // 146, a 0 and the input.
                    throw new LabeledSpan(string.Empty, 146, 0, (IIndexProvider)Target);
            }

            // The last consumed token (lookback -1) becomes the end of the span. For a single
            // matched token, the start and end are the same token.
            result.SetSecondTarget(Target.GetToken(-1));
            // Release finishes the root before it is stored. The value returned is what Release
            // produces, not the container from GetNew.
            result.SetValue(Builder.Release(tree));
            // Attaches the first and last tokens to the finished tree, so later stages can find
            // where in the input it came from.
            Builder.Assign(result.GetValue(), (IRegion)result.GetFirstTarget(), (IRegion)result.GetSecondTarget());
        }
        catch (ImageLoadException ex)
        {
            // The error is reported first. Recovery then moves the input to a point where parsing
            // can continue.
            ReportException(ex);
            RecoverFromError(Target, ex);
            // Instead of a normal tree, the result value becomes an error node built by the
            // builder. It spans from the recorded first token to the last token consumed during
            // recovery.
            result.SetValue(Builder.Create(Target, (IRegion)result.GetFirstTarget(), Target.GetToken(-1), ex));
        }

        // The result is returned on both the normal and the caught-error paths. Callers tell the
        // two apart by the kind of value inside.
        return result;
    }

    /// <summary>
    /// Creates the five DFA matchers, each owned by this parser. Each constructor only stores
    /// fields, so the order of creation does not matter. It must run before any matcher field is
    /// used, because they are null until then.
    /// </summary>
    private void InitializeRules()
    {
        expressionMatcher = new ExpressionRules(this);
        declarationMatcher = new DeclarationRules(this);
        handlerMatcher = new HandlerBase(this);
        Source = new RepeatLookahead(this);
        LexicalRules = new ChannelState(this);
    }

    /// <summary>
    /// Rule-return holder keeping one tree value in slotValue. GetValue returns null until SetValue
    /// is called. The first and last tokens are held by the PairedBinding base, as BuildRootNode's
    /// calls on SubqueryNode show.
    /// </summary>
    private sealed class ConditionNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Same single-slot holder as ConditionNode. The value is only what SetValue last stored.
    /// </summary>
    private sealed class ValueNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder with the same GetValue and SetValue behaviour as the classes around it.
    /// </summary>
    private sealed class ValueSlot3 : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder. Each SetValue replaces any earlier value, with no merging.
    /// </summary>
    private sealed class OperandNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder. The value is typed as object, so callers must cast it to whatever tree
    /// type the builder produced.
    /// </summary>
    private sealed class NameNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder, the same as OperandNode but a separate type.
    /// </summary>
    private sealed class OperandNode2 : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder whose value starts as null.
    /// </summary>
    private sealed class FromNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder with the same object field as the others.
    /// </summary>
    private sealed class JoinNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder. Despite its name, it stores one object, not a collection.
    /// </summary>
    private sealed class AliasList : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder, with the same layout as OperandNode and OperandNode2.
    /// </summary>
    private sealed class OperandNode3 : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder whose GetValue returns the stored object unchanged.
    /// </summary>
    private sealed class CallNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// DFA matcher number 132, configured entirely from GrammarParser's static Dfa132 tables. Every
    /// instance therefore reads the same tables, and only the owner differs.
    /// </summary>
    protected sealed class ChannelState : FiniteStateMatcher
    {
        public ChannelState(ParserBase parser)
        {
            // The owner is kept so the matcher can work against this parser's input.
            owner = parser;
            // The id is stored in machineId. It matches the table set loaded below.
            machineId = 132;
            eotValues = GrammarParser.Dfa132Eot;
            eofValues = GrammarParser.Dfa132Eof;
            // The Min and Max tables go into rangeStart and rangeEnd. Together they bound the
            // symbol range the matcher works with.
            rangeStart = GrammarParser.Dfa132Min;
            rangeEnd = GrammarParser.Dfa132Max;
            acceptValues = GrammarParser.Dfa132Accept;
            stateLinks = GrammarParser.Dfa132Special;
            transitions = GrammarParser.Dfa132Transition;
        }
    }

    /// <summary>
    /// Single-slot holder for one tree value.
    /// </summary>
    private sealed class LiteralNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder, the same as the other PairedBinding subclasses.
    /// </summary>
    private sealed class ClauseNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder that stores whatever object it is given.
    /// </summary>
    private sealed class SortDirectionNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder, separate from GroupNode2 further down.
    /// </summary>
    private sealed class GroupNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder for one tree value.
    /// </summary>
    private sealed class ValueSlot16 : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder, the same as ValueNode but a separate type.
    /// </summary>
    private sealed class ValueNode2 : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder whose value is null until set.
    /// </summary>
    private sealed class ExpressionNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder for one tree value.
    /// </summary>
    private sealed class OrderingNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder for one tree value.
    /// </summary>
    private sealed class OrNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder, separate from JoinNode.
    /// </summary>
    private sealed class JoinNode2 : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder for one tree value.
    /// </summary>
    private sealed class StatementNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder for one tree value.
    /// </summary>
    private sealed class DefinitionNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// DFA matcher number 21, built from the Dfa21 tables. Its constructor has the same shape as
    /// the other matchers, with only the id and table names changed.
    /// </summary>
    protected sealed class ExpressionRules : FiniteStateMatcher
    {
        public ExpressionRules(ParserBase parser)
        {
            owner = parser;
            // The id 21 goes with the Dfa21 tables assigned below. Changing one without the other
            // would pair the id with the wrong tables.
            machineId = 21;
            eotValues = GrammarParser.Dfa21Eot;
            eofValues = GrammarParser.Dfa21Eof;
            rangeStart = GrammarParser.Dfa21Min;
            rangeEnd = GrammarParser.Dfa21Max;
            acceptValues = GrammarParser.Dfa21Accept;
            stateLinks = GrammarParser.Dfa21Special;
            transitions = GrammarParser.Dfa21Transition;
        }
    }

    /// <summary>
    /// Single-slot holder for one tree value.
    /// </summary>
    private sealed class AltrNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder for one tree value.
    /// </summary>
    private sealed class SelectNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder for one tree value.
    /// </summary>
    private sealed class AlternationNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Returned by BuildRootNode. Its slot holds the finished tree, or the error node built after
    /// recovery.
    /// </summary>
    private sealed class SubqueryNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Returned by ParseIdentifierRef. BuildRootNode reads only its value, which is the sub-rule's
    /// tree.
    /// </summary>
    private sealed class IdentifierNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder for one tree value.
    /// </summary>
    private sealed class AlopNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder. Although named as a list, it stores one object.
    /// </summary>
    private sealed class ExpressionListNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder for one tree value.
    /// </summary>
    private sealed class DeclarationNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder for one tree value.
    /// </summary>
    private sealed class HeaderNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// DFA matcher number 135, built from the Dfa135 tables and stored in the Source field by
    /// InitializeRules.
    /// </summary>
    protected sealed class RepeatLookahead : FiniteStateMatcher
    {
        public RepeatLookahead(ParserBase parser)
        {
            owner = parser;
            machineId = 135;
            eotValues = GrammarParser.Dfa135Eot;
            eofValues = GrammarParser.Dfa135Eof;
            rangeStart = GrammarParser.Dfa135Min;
            rangeEnd = GrammarParser.Dfa135Max;
            acceptValues = GrammarParser.Dfa135Accept;
            stateLinks = GrammarParser.Dfa135Special;
            transitions = GrammarParser.Dfa135Transition;
        }
    }

    /// <summary>
    /// Single-slot holder, separate from RangeNode2.
    /// </summary>
    private sealed class RangeNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder, separate from ConditionNode.
    /// </summary>
    private sealed class ConditionNode2 : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder for one tree value.
    /// </summary>
    private sealed class ClauseListNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// DFA matcher number 64, built from the Dfa64 tables and stored in declarationMatcher.
    /// </summary>
    protected sealed class DeclarationRules : FiniteStateMatcher
    {
        public DeclarationRules(ParserBase parser)
        {
            owner = parser;
            machineId = 64;
            eotValues = GrammarParser.Dfa64Eot;
            eofValues = GrammarParser.Dfa64Eof;
            rangeStart = GrammarParser.Dfa64Min;
            rangeEnd = GrammarParser.Dfa64Max;
            acceptValues = GrammarParser.Dfa64Accept;
            stateLinks = GrammarParser.Dfa64Special;
            transitions = GrammarParser.Dfa64Transition;
        }
    }

    /// <summary>
    /// Single-slot holder, distinct from ClauseListNode.
    /// </summary>
    private sealed class ClauseList : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder, distinct from GroupNode.
    /// </summary>
    private sealed class GroupNode2 : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder for one tree value.
    /// </summary>
    private sealed class GroupKeyNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder for one tree value.
    /// </summary>
    private sealed class ValueSlot39 : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder, the fourth OperandNode variant.
    /// </summary>
    private sealed class OperandNode4 : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder, distinct from RangeNode.
    /// </summary>
    private sealed class RangeNode2 : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// Single-slot holder for one tree value.
    /// </summary>
    private sealed class TermNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }

    /// <summary>
    /// DFA matcher number 125, built from the Dfa125 tables and stored in handlerMatcher.
    /// </summary>
    protected sealed class HandlerBase : FiniteStateMatcher
    {
        public HandlerBase(ParserBase parser)
        {
            owner = parser;
            // The id 125 goes with the Dfa125 tables assigned below.
            machineId = 125;
            eotValues = GrammarParser.Dfa125Eot;
            eofValues = GrammarParser.Dfa125Eof;
            rangeStart = GrammarParser.Dfa125Min;
            rangeEnd = GrammarParser.Dfa125Max;
            acceptValues = GrammarParser.Dfa125Accept;
            stateLinks = GrammarParser.Dfa125Special;
            transitions = GrammarParser.Dfa125Transition;
        }
    }

    /// <summary>
    /// Single-slot holder for one tree value.
    /// </summary>
    private sealed class ArgumentListNode : PairedBinding
    {
        private object slotValue;

        public override object GetValue()
        {
            return slotValue;
        }

        public override void SetValue(object value)
        {
            slotValue = value;
        }
    }
}

/// <summary>
/// Describes the dominant-baseline CSS property: its name, its kind, that it is not inherited, Auto
/// as its default, and the keywords it accepts. All instances share one static keyword map.
/// </summary>
internal sealed class DominantBaselineAttribute : PropertyBase
{
    /// <summary>
    /// Maps each accepted keyword to its value code. It is filled once by the static constructor
    /// and shared by all instances.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> valueMap;

    static DominantBaselineAttribute()
    {
        // The static constructor runs once before the type is first used, so the map is full
        // before any GetValueMap call. It adds twelve entries: Auto and Baseline1 through
        // Baseline11.
        valueMap = new NamedDictionary<ValueCodeBase>();
        // Auto is among the mapped keywords, so the default value can also be written explicitly.
        valueMap.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.Auto);
        valueMap.Set(StringTable.GetString(1522927055), CssValues.CssValueSet.Baseline7);
        valueMap.Set(StringTable.GetString(1522926132), CssValues.CssValueSet.Baseline10);
        valueMap.Set(StringTable.GetString(1522926116), CssValues.CssValueSet.Baseline11);
        valueMap.Set(StringTable.GetString(1522927101), CssValues.CssValueSet.Baseline5);
        valueMap.Set(StringTable.GetString(1522927084), CssValues.CssValueSet.Baseline9);
        valueMap.Set(StringTable.GetString(1522926851), CssValues.CssValueSet.Baseline4);
        valueMap.Set(StringTable.GetString(1522927058), CssValues.CssValueSet.Baseline6);
        valueMap.Set(StringTable.GetString(1522926913), CssValues.CssValueSet.Baseline1);
        valueMap.Set(StringTable.GetString(1522926903), CssValues.CssValueSet.Baseline2);
        valueMap.Set(StringTable.GetString(1522926869), CssValues.CssValueSet.Baseline3);
        valueMap.Set(StringTable.GetString(1522926952), CssValues.CssValueSet.Baseline8);
    }

    public override string AttributeName()
    {
        // The property name comes from the string table rather than a literal.
        return StringTable.GetString(1522947779);
    }

    public override CssProperty2 PropertyKind()
    {
        // The enum value identifies this property to code that switches on property kind.
        return CssProperty2.DominantBaseline;
    }

    public override bool IsInherited()
    {
        // Reports the property as non-inherited.
        return false;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        // Returns Auto, the same value code that the Auto keyword maps to in valueMap.
        return CssValues.CssValueSet.Auto;
    }

    public override NamedDictionary<ValueCodeBase> GetValueMap()
    {
        // Returns the shared static instance rather than a copy. Any change a caller makes to it
        // would be seen by every user of this property.
        return valueMap;
    }
}
