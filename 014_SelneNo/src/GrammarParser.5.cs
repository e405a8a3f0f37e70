internal sealed partial class GrammarParser : SourceStateAdapter {
    /// <summary>
    /// Nesting counter for ParseInvocation: raised on entry and lowered at the end of a successful
    /// parse, so it is nonzero while an invocation is being parsed.
    /// </summary>
    private int depth;
    /// <summary>
    /// Builder used by every parse method here to create nodes, attach child values, bind them to
    /// source spans and build error nodes.
    /// </summary>
    protected IDynamicObject Builder;

    /// <summary>
    /// Chooses one of four arms from a single token of lookahead (kind 61, 10, 12, or a
    /// primary-start kind) and returns the built value in a CallNode. On ImageLoadException it
    /// returns an error node instead of propagating.
    /// </summary>
    private GrammarParser.CallNode ParseStatement2() {
        GrammarParser.CallNode zep0 = new GrammarParser.CallNode();
        // Read before any token is consumed; together with agwe(-1) taken at the end, it bounds
        // the span given to Builder.Assign and to the error node in the catch block.
        zep0.SetFirstTarget(this.Target.agwe(1));
        object zep6 = null;
        int zep7;
        // One slot per token kind the arms may consume. ConvertingValueProvider slots hold values
        // returned by sub-rules; each is local, so recursive calls never share them.
        TokenSlot stream117 = new TokenSlot(this.Builder, StringTable.GetString(1522987439));
        TokenSlot stream61 = new TokenSlot(this.Builder, StringTable.GetString(1522988846));
        TokenSlot stream98 = new TokenSlot(this.Builder, StringTable.GetString(1522988215));
        TokenSlot stream100 = new TokenSlot(this.Builder, StringTable.GetString(1522987368));
        TokenSlot stream95 = new TokenSlot(this.Builder, StringTable.GetString(1522988827));
        TokenSlot stream10 = new TokenSlot(this.Builder, StringTable.GetString(1522988961));
        ConvertingValueProvider operandStream = new ConvertingValueProvider(this.Builder, StringTable.GetString(1522987057));
        ConvertingValueProvider blockStream = new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988667));
        try
        {
            // Picks the arm from lookahead kind only. Any kind not listed throws LabeledSpan
            // before anything is consumed. For example, kind 10 sets zep7 to 3 and kind 12 sets it
            // to 4.
            switch (this.Target.GetIndex(1))
            {
            case 8:
            case 20:
            case 21:
            case 22:
            case 28:
            case 31:
            case 35:
            case 40:
            case 42:
            case 43:
            case 44:
            case 45:
            case 49:
            case 60:
            case 62:
            case 63:
            case 64:
            case 79:
            case 86:
            case 87:
            case 88:
            case 91:
            case 103:
            case 105:
            case 112:
            case 113:
            case 117:
                zep7 = 1;
                break;
            case 61:
                zep7 = 2;
                break;
            case 10:
                zep7 = 3;
                break;
            case 12:
                zep7 = 4;
                break;
            default:
                throw new LabeledSpan(string.Empty, 90, 0, (IIndexProvider) this.Target);
            }
            switch (zep7)
            {
            case 1:
                // Kind 117 appears in the arm-1 set only as an optional prefix. After it is
                // consumed, ParsePrimary must find one of its own start kinds next. For example,
                // 117 followed by 31 takes ParsePrimary's kind-31 arm.
                int zep1 = 117 == this.Target.GetIndex(1) ? 1 : 2;
                if (zep1 == 1)
                {
                    IRegion zep2 = (IRegion) this.ParseRule(this.Target, 117, GrammarParser.alga);
                    stream117.Add(zep2);
                }
                // Each PushFollowSet before a sub-rule call is paired with the arif.axpk decrement
                // just after it. Keep the pair together around the call, or the two will no longer
                // balance.
                this.PushFollowSet(GrammarParser.AddRuleBeta);
                GrammarParser.OperandNode3 zep3 = this.ParsePrimary();
                this.arif.axpk--;
                operandStream.Add(zep3.GetValue());
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                // The stored value for this arm is the single operand ParsePrimary produced, taken
                // with Next from operandStream.
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, operandStream.Next());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            case 2:
                // Arm 2: kind 61, then any run of 98s, then a loop over block starts and kind-100
                // groups, and finally kind 95.
                IRegion zep4 = (IRegion) this.ParseRule(this.Target, 61, GrammarParser.ListRuleGamma);
                stream61.Add(zep4);
                while (this.Target.GetIndex(1) == 98)
                {
                    IRegion zep5 = (IRegion) this.ParseRule(this.Target, 98, GrammarParser.ListRuleDelta);
                    stream98.Add(zep5);
                }

                // Repeats until the lookahead is neither a block start nor 100. Zero iterations is
                // allowed, so 61 followed directly by 95 parses.
                bool flag4 = false;
                while (!flag4)
                {
                    // Block-start kinds route to ParseBlock. Kind 100 starts a group that may
                    // carry its own trailing 98s. Any other kind ends the loop and leaves that
                    // token for the kind-95 match below.
                    switch (this.Target.GetIndex(1))
                    {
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
                        zep7 = 1;
                        break;
                    case 100:
                        zep7 = 2;
                        break;
                    default:
                        zep7 = 3;
                        break;
                    }
                    switch (zep7)
                    {
                    case 1:
                        this.PushFollowSet(GrammarParser.alge);
                        GrammarParser.AltrNode zep8 = this.ParseBlock();
                        this.arif.axpk--;
                        // Block values are only collected in blockStream. The value built for this
                        // arm does not read them.
                        blockStream.Add(zep8.GetValue());
                        break;
                    case 2:
                        IRegion zep9 = (IRegion) this.ParseRule(this.Target, 100, GrammarParser.StatementRuleZeta);
                        stream100.Add(zep9);
                        while (this.Target.GetIndex(1) == 98)
                        {
                            IRegion zep10 = (IRegion) this.ParseRule(this.Target, 98, GrammarParser.algg);
                            stream98.Add(zep10);
                        }
                        break;
                    default:
                        flag4 = true;
                        break;
                    }
                }

                // Kind 95 is required after the loop. Whatever token ended the loop is handed to
                // ParseRule here.
                IRegion zep12 = (IRegion) this.ParseRule(this.Target, 95, GrammarParser.algh);
                stream95.Add(zep12);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                // The arm's value is a fresh node from Builder.aezz with a fixed number and
                // string. The tokens consumed in this arm are not part of it.
                this.Builder.Set(zep6, this.Builder.aezz(26, StringTable.GetString(1522990316)));
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            case 3:
                // Arm 3: kind 10 plus any trailing 98s. The value is built from the kind-10 slot
                // through ckpx.
                IRegion zep13 = (IRegion) this.ParseRule(this.Target, 10, GrammarParser.algi);
                stream10.Add(zep13);
                while (this.Target.GetIndex(1) == 98)
                {
                    IRegion zep15 = (IRegion) this.ParseRule(this.Target, 98, GrammarParser.TermRuleKappa);
                    stream98.Add(zep15);
                }

                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, stream10.ckpx());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            case 4:
                // Arm 4 creates the holder before matching kind 12 and stores the aezz result for
                // the matched region directly. It does not go through a TokenSlot.
                zep6 = this.Builder.GetNew();
                IRegion zep17 = (IRegion) this.ParseRule(this.Target, 12, GrammarParser.GroupRuleLambda);
                object zep16 = this.Builder.aezz(zep17);
                this.Builder.Set(zep6, zep16);
                break;
            }
            // Reached only when no exception occurred. It closes the span opened at entry.
            zep0.SetSecondTarget(this.Target.agwe(-1));
            // Every arm sets zep6, so Release always gets the node built by the chosen arm.
            zep0.SetValue(this.Builder.Release(zep6));
            this.Builder.Assign(zep0.GetValue(), (IRegion) zep0.GetFirstTarget(), (IRegion) zep0.GetSecondTarget());
        }
        catch (ImageLoadException ex)
        {
            // Error path: report, run recovery on the token source, then store an error node over
            // the span from entry to agwe(-1). The caller still gets a non-null node.
            this.ReportException(ex);
            this.RecoverFromError(this.Target, ex);
            zep0.SetValue(this.Builder.Create(this.Target, (IRegion) zep0.GetFirstTarget(), this.Target.agwe(-1), ex));
        }
        // Always returns zep0, so callers read GetValue without checking whether an error
        // happened.
        return zep0;
    }

    /// <summary>
    /// Parses either a lone kind-40 token or a kind-42 form. The kind-42 form takes optional 98s,
    /// an optional argument list, and then a required 96. Errors go to ParseJoinWhere with a follow
    /// set rather than to the usual report-and-recover sequence.
    /// </summary>
    private GrammarParser.ValueSlot16 ParseInvocation() {
        GrammarParser.ValueSlot16 zep0 = new GrammarParser.ValueSlot16();
        zep0.SetFirstTarget(this.Target.agwe(1));
        object zep6 = null;
        int branch;
        TokenSlot stream40 = new TokenSlot(this.Builder, StringTable.GetString(1522987987));
        TokenSlot stream42 = new TokenSlot(this.Builder, StringTable.GetString(1522987976));
        TokenSlot stream98 = new TokenSlot(this.Builder, StringTable.GetString(1522988215));
        TokenSlot stream96 = new TokenSlot(this.Builder, StringTable.GetString(1522987117));
        ConvertingValueProvider argumentStream = new ConvertingValueProvider(this.Builder, StringTable.GetString(1522987863));
        // Increments before the try. The matching decrement is the last step inside the try.
        this.depth++;
        try
        {
            // Only kinds 40 and 42 are valid here. ParsePrimary calls this method for exactly
            // those two kinds.
            switch (this.Target.GetIndex(1))
            {
            case 40:
                branch = 1;
                break;
            case 42:
                branch = 2;
                break;
            default:
                throw new LabeledSpan(string.Empty, 93, 0, (IIndexProvider) this.Target);
            }
            switch (branch)
            {
            case 1:
                IRegion zep1 = (IRegion) this.ParseRule(this.Target, 40, GrammarParser.algl);
                stream40.Add(zep1);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, stream40.ckpx());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            case 2:
                // Kind-42 arm. The token captured here becomes the root through stream42.ckpx()
                // when the value is built below.
                IRegion zep2 = (IRegion) this.ParseRule(this.Target, 42, GrammarParser.SequenceRuleNu);
                stream42.Add(zep2);
                while (this.Target.GetIndex(1) == 98)
                {
                    IRegion zep3 = (IRegion) this.ParseRule(this.Target, 98, GrammarParser.algn);
                    stream98.Add(zep3);
                }

                int num;
                // Tests whether an argument list starts. This set is the primary-start kinds plus
                // 10, 12, 61, 63 and 117, which matches the kinds ParseStatement2 accepts. Any
                // other kind skips straight to the required 96, so an empty argument list is
                // valid.
                switch (this.Target.GetIndex(1))
                {
                case 8:
                case 10:
                case 12:
                case 20:
                case 21:
                case 22:
                case 28:
                case 31:
                case 35:
                case 40:
                case 42:
                case 43:
                case 44:
                case 45:
                case 49:
                case 60:
                case 61:
                case 62:
                case 63:
                case 64:
                case 79:
                case 86:
                case 87:
                case 88:
                case 91:
                case 103:
                case 105:
                case 112:
                case 113:
                case 117:
                    num = 1;
                    break;
                default:
                    num = 2;
                    break;
                }
                if (num == 1)
                {
                    this.PushFollowSet(GrammarParser.algo);
                    GrammarParser.ArgumentListNode zep4 = this.ParseArgumentList();
                    this.arif.axpk--;
                    argumentStream.Add(zep4.GetValue());
                }
                // Kind 96 is required whether or not an argument list was parsed.
                IRegion zep5 = (IRegion) this.ParseRule(this.Target, 96, GrammarParser.ItemRulePi);
                stream96.Add(zep5);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                object zep7 = this.Builder.GetNew();
                // apde combines the kind-42 token node with a fresh node. The argument value, if
                // there is one, is then passed to Builder.Set on the result.
                object obj = this.Builder.apde(stream42.ckpx(), zep7);
                // Uses if rather than while because the grammar admits at most one argument-list
                // value here.
                if (argumentStream.HasNext())
                    this.Builder.Set(obj, argumentStream.Next());
                // Reset follows the read so the provider is rewound after this use.
                argumentStream.Reset();
                this.Builder.Set(zep6, obj);
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            }
            zep0.SetSecondTarget(this.Target.agwe(-1));
            zep0.SetValue(this.Builder.Release(zep6));
            this.Builder.Assign(zep0.GetValue(), (IRegion) zep0.GetFirstTarget(), (IRegion) zep0.GetSecondTarget());
            // Only the success path decrements the counter.
            this.depth--;
        }
        catch (ImageLoadException ex)
        {
            // Recovery hands kinds 96 and 95 to ParseJoinWhere as the follow set, and the node it
            // returns becomes this method's value.
            GrammarSymbol follow = GrammarSymbol.zef(96, 95);
            zep0.SetValue(this.ParseJoinWhere(56, StringTable.GetString(1522987943), follow, (PatternParser.ParserState.duw)1, null, ex));
        }
        return zep0;
    }

    /// <summary>
    /// Main operand rule. Most start kinds are single tokens whose value comes from the matching
    /// slot's ckpx. Kind 105 goes to ParseIdentifierRef, 40 and 42 go to ParseInvocation, and 64
    /// and 60 begin bracketed operand sequences. Every arm may be followed by any number of kind-98
    /// tokens.
    /// </summary>
    private GrammarParser.OperandNode3 ParsePrimary()
    {
        GrammarParser.OperandNode3 zep0 = new GrammarParser.OperandNode3();
        zep0.SetFirstTarget(this.Target.agwe(1));
        object zep6 = null;
        // One TokenSlot per accepted start kind, plus 96, 94 and 98 for closers and trailers. Each
        // recursive call gets its own set.
        TokenSlot stream45 = new TokenSlot(this.Builder, StringTable.GetString(1522988997));
        TokenSlot stream20 = new TokenSlot(this.Builder, StringTable.GetString(1522987930));
        TokenSlot stream79 = new TokenSlot(this.Builder, StringTable.GetString(1522987645));
        TokenSlot stream87 = new TokenSlot(this.Builder, StringTable.GetString(1522987630));
        TokenSlot stream31 = new TokenSlot(this.Builder, StringTable.GetString(1522987591));
        TokenSlot stream113 = new TokenSlot(this.Builder, StringTable.GetString(1522987384));
        TokenSlot stream44 = new TokenSlot(this.Builder, StringTable.GetString(1522987581));
        TokenSlot stream112 = new TokenSlot(this.Builder, StringTable.GetString(1522987564));
        TokenSlot stream49 = new TokenSlot(this.Builder, StringTable.GetString(1522987547));
        TokenSlot stream21 = new TokenSlot(this.Builder, StringTable.GetString(1522987393));
        TokenSlot stream22 = new TokenSlot(this.Builder, StringTable.GetString(1522988545));
        TokenSlot stream43 = new TokenSlot(this.Builder, StringTable.GetString(1522987766));
        TokenSlot stream62 = new TokenSlot(this.Builder, StringTable.GetString(1522987746));
        TokenSlot stream91 = new TokenSlot(this.Builder, StringTable.GetString(1522987741));
        TokenSlot stream63 = new TokenSlot(this.Builder, StringTable.GetString(1522987720));
        TokenSlot stream86 = new TokenSlot(this.Builder, StringTable.GetString(1522987670));
        TokenSlot stream35 = new TokenSlot(this.Builder, StringTable.GetString(1522987650));
        TokenSlot stream103 = new TokenSlot(this.Builder, StringTable.GetString(1522987123));
        TokenSlot stream88 = new TokenSlot(this.Builder, StringTable.GetString(1522986367));
        TokenSlot stream8 = new TokenSlot(this.Builder, StringTable.GetString(1522986350));
        TokenSlot stream28 = new TokenSlot(this.Builder, StringTable.GetString(1522986309));
        TokenSlot stream64 = new TokenSlot(this.Builder, StringTable.GetString(1522987442));
        TokenSlot stream96 = new TokenSlot(this.Builder, StringTable.GetString(1522987117));
        TokenSlot stream60 = new TokenSlot(this.Builder, StringTable.GetString(1522986291));
        TokenSlot stream94 = new TokenSlot(this.Builder, StringTable.GetString(1522986284));
        TokenSlot stream98 = new TokenSlot(this.Builder, StringTable.GetString(1522988215));
        ConvertingValueProvider identifierStream = new ConvertingValueProvider(this.Builder, StringTable.GetString(1522986265));
        ConvertingValueProvider invocationStream = new ConvertingValueProvider(this.Builder, StringTable.GetString(1522986251));
        ConvertingValueProvider operandStream = new ConvertingValueProvider(this.Builder, StringTable.GetString(1522987057));
        try
        {
            // Dispatches on lookahead alone. There is exactly one arm per kind, except that 40 and
            // 42 share the invocation arm.
            switch (this.Target.GetIndex(1))
            {
            // Single-token arm: match the kind, store the token, and make its ckpx result the
            // value. The arms for 20, 79, 87, 31, 113, 44, 112, 49, 21, 22, 43, 62, 91, 63, 86,
            // 35, 103, 88, 8 and 28 follow the same steps with their own kind and slot.
            case 45:
                IRegion zep1 = (IRegion) this.ParseRule(this.Target, 45, GrammarParser.PrefixRuleRho);
                stream45.Add(zep1);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, stream45.ckpx());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            case 20:
                IRegion zep2 = (IRegion) this.ParseRule(this.Target, 20, GrammarParser.algr);
                stream20.Add(zep2);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, stream20.ckpx());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            case 79:
                IRegion zep3 = (IRegion) this.ParseRule(this.Target, 79, GrammarParser.algs);
                stream79.Add(zep3);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, stream79.ckpx());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            case 87:
                IRegion zep4 = (IRegion) this.ParseRule(this.Target, 87, GrammarParser.CountRuleUpsilon);
                stream87.Add(zep4);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, stream87.ckpx());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            case 31:
                IRegion zep5 = (IRegion) this.ParseRule(this.Target, 31, GrammarParser.LiteralRulePhi);
                stream31.Add(zep5);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, stream31.ckpx());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            // Kind 105 does not consume a token here. ParseIdentifierRef consumes it, and its
            // value comes back through identifierStream.
            case 105:
                this.PushFollowSet(GrammarParser.CallRuleChi);
                GrammarParser.IdentifierNode zep7 = this.ParseIdentifierRef();
                this.arif.axpk--;
                identifierStream.Add(zep7.GetValue());
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, identifierStream.Next());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            case 113:
                IRegion zep8 = (IRegion) this.ParseRule(this.Target, 113, GrammarParser.StringRulePsi);
                stream113.Add(zep8);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, stream113.ckpx());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            case 44:
                IRegion zep9 = (IRegion) this.ParseRule(this.Target, 44, GrammarParser.NameRuleOmega);
                stream44.Add(zep9);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, stream44.ckpx());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            case 112:
                IRegion zep10 = (IRegion) this.ParseRule(this.Target, 112, GrammarParser.algy);
                stream112.Add(zep10);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, stream112.ckpx());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            case 49:
                IRegion zep11 = (IRegion) this.ParseRule(this.Target, 49, GrammarParser.ClassRuleBeta2);
                stream49.Add(zep11);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, stream49.ckpx());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            case 21:
                IRegion zep12 = (IRegion) this.ParseRule(this.Target, 21, GrammarParser.alha);
                stream21.Add(zep12);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, stream21.ckpx());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            case 22:
                IRegion zep13 = (IRegion) this.ParseRule(this.Target, 22, GrammarParser.WildcardRuleDelta2);
                stream22.Add(zep13);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, stream22.ckpx());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            case 43:
                IRegion zep14 = (IRegion) this.ParseRule(this.Target, 43, GrammarParser.AnchorRuleEpsilon2);
                stream43.Add(zep14);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, stream43.ckpx());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            case 62:
                IRegion zep15 = (IRegion) this.ParseRule(this.Target, 62, GrammarParser.alhd);
                stream62.Add(zep15);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, stream62.ckpx());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            case 91:
                IRegion zep16 = (IRegion) this.ParseRule(this.Target, 91, GrammarParser.alhe);
                stream91.Add(zep16);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, stream91.ckpx());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            case 63:
                IRegion zep17 = (IRegion) this.ParseRule(this.Target, 63, GrammarParser.CondRuleTheta2);
                stream63.Add(zep17);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, stream63.ckpx());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            case 86:
                IRegion zep18 = (IRegion) this.ParseRule(this.Target, 86, GrammarParser.CaseRuleIota2);
                stream86.Add(zep18);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, stream86.ckpx());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            case 35:
                IRegion zep19 = (IRegion) this.ParseRule(this.Target, 35, GrammarParser.CommentRuleKappa2);
                stream35.Add(zep19);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, stream35.ckpx());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            case 103:
                IRegion zep20 = (IRegion) this.ParseRule(this.Target, 103, GrammarParser.alhi);
                stream103.Add(zep20);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, stream103.ckpx());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            case 88:
                IRegion zep21 = (IRegion) this.ParseRule(this.Target, 88, GrammarParser.ModeRuleMu2);
                stream88.Add(zep21);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, stream88.ckpx());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            case 8:
                IRegion zep22 = (IRegion) this.ParseRule(this.Target, 8, GrammarParser.OptionalRuleNu2);
                stream8.Add(zep22);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, stream8.ckpx());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            // Dispatch into ParseInvocation, which itself accepts only 40 and 42.
            case 40:
            case 42:
                this.PushFollowSet(GrammarParser.LabelRuleXi2);
                GrammarParser.ValueSlot16 zep23 = this.ParseInvocation();
                this.arif.axpk--;
                invocationStream.Add(zep23.GetValue());
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, invocationStream.Next());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            case 28:
                IRegion zep24 = (IRegion) this.ParseRule(this.Target, 28, GrammarParser.GuardRuleOmicron2);
                stream28.Add(zep24);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                this.Builder.Set(zep6, stream28.ckpx());
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            // Kind 64 opens a sequence of zero or more nested primaries and needs kind 96 to close
            // it. For example, 64 31 113 96 gives two operands, both added under one node.
            case 64:
                IRegion zep25 = (IRegion) this.ParseRule(this.Target, 64, GrammarParser.BracketRulePi2);
                stream64.Add(zep25);
                bool flag = false;
                // Loops while the lookahead is a primary-start kind. These are the same kinds this
                // method's outer switch accepts, so every nested call can succeed on its first
                // token. The first other kind ends the loop.
                while (!flag)
                {
                    int num;
                    switch (this.Target.GetIndex(1))
                    {
                    case 8:
                    case 20:
                    case 21:
                    case 22:
                    case 28:
                    case 31:
                    case 35:
                    case 40:
                    case 42:
                    case 43:
                    case 44:
                    case 45:
                    case 49:
                    case 60:
                    case 62:
                    case 63:
                    case 64:
                    case 79:
                    case 86:
                    case 87:
                    case 88:
                    case 91:
                    case 103:
                    case 105:
                    case 112:
                    case 113:
                        num = 1;
                        break;
                    default:
                        num = 2;
                        break;
                    }
                    if (num == 1)
                    {
                        this.PushFollowSet(GrammarParser.alho);
                        GrammarParser.OperandNode3 zep32 = this.ParsePrimary();
                        this.arif.axpk--;
                        operandStream.Add(zep32.GetValue());
                    }
                    else
                        flag = true;
                }
                // A missing 96 is left to ParseRule. The loop has already stopped at whatever
                // token came next.
                IRegion zep26 = (IRegion) this.ParseRule(this.Target, 96, GrammarParser.BracketEndRuleSigma2);
                stream96.Add(zep26);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                object zep27 = this.Builder.GetNew();
                // The node for a 64-sequence is rooted at an aezz node with a fixed number and
                // string, so every 64-sequence shares the same root kind whatever its contents.
                object obj1 = this.Builder.apde(this.Builder.aezz(85, StringTable.GetString(1522989148)), zep27);
                // while, not if: every operand collected by the loop is passed to Builder.Set on
                // obj1 in order. With zero operands, only the root remains.
                while (operandStream.HasNext())
                    this.Builder.Set(obj1, operandStream.Next());
                // Rewinds the shared local provider once the operands are consumed.
                operandStream.Reset();
                this.Builder.Set(zep6, obj1);
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            // Kind 60 works like the 64 arm but must close with kind 94, and its root comes from a
            // different fixed aezz call.
            case 60:
                IRegion zep28 = (IRegion) this.ParseRule(this.Target, 60, GrammarParser.BraceRuleTau2);
                stream60.Add(zep28);
                bool flag2 = false;
                while (!flag2)
                {
                    int num;
                    switch (this.Target.GetIndex(1))
                    {
                    case 8:
                    case 20:
                    case 21:
                    case 22:
                    case 28:
                    case 31:
                    case 35:
                    case 40:
                    case 42:
                    case 43:
                    case 44:
                    case 45:
                    case 49:
                    case 60:
                    case 62:
                    case 63:
                    case 64:
                    case 79:
                    case 86:
                    case 87:
                    case 88:
                    case 91:
                    case 103:
                    case 105:
                    case 112:
                    case 113:
                        num = 1;
                        break;
                    default:
                        num = 2;
                        break;
                    }
                    if (num == 1)
                    {
                        this.PushFollowSet(GrammarParser.alhr);
                        GrammarParser.OperandNode3 zep33 = this.ParsePrimary();
                        this.arif.axpk--;
                        operandStream.Add(zep33.GetValue());
                    }
                    else
                        flag2 = true;
                }
                IRegion zep29 = (IRegion) this.ParseRule(this.Target, 94, GrammarParser.alhs);
                stream94.Add(zep29);
                zep0.SetValue(zep6);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep6 = this.Builder.GetNew();
                object zep30 = this.Builder.GetNew();
                object obj2 = this.Builder.apde(this.Builder.aezz(13, StringTable.GetString(1522990494)), zep30);
                while (operandStream.HasNext())
                    this.Builder.Set(obj2, operandStream.Next());
                operandStream.Reset();
                this.Builder.Set(zep6, obj2);
                zep0.SetValue(zep6);
                zep0.SetValue(zep6);
                break;
            // Unlisted kinds throw before anything is consumed. That includes 117, 10, 12 and 61,
            // which the callers' sets accept.
            default:
                throw new LabeledSpan(string.Empty, 96, 0, (IIndexProvider) this.Target);
            }
            // Trailing kind-98 tokens are consumed after any arm, including bracketed sequences,
            // so 31 98 98 is one primary.
            while (this.Target.GetIndex(1) == 98)
            {
                IRegion zep31 = (IRegion) this.ParseRule(this.Target, 98, GrammarParser.alht);
                stream98.Add(zep31);
            }

            zep0.SetSecondTarget(this.Target.agwe(-1));
            zep0.SetValue(this.Builder.Release(zep6));
            this.Builder.Assign(zep0.GetValue(), (IRegion) zep0.GetFirstTarget(), (IRegion) zep0.GetSecondTarget());
        }
        catch (ImageLoadException ex)
        {
            this.ReportException(ex);
            this.RecoverFromError(this.Target, ex);
            zep0.SetValue(this.Builder.Create(this.Target, (IRegion) zep0.GetFirstTarget(), this.Target.agwe(-1), ex));
        }
        return zep0;
    }

    /// <summary>
    /// Builds one value from a definition followed by any number of term-definition pairs. Each
    /// piece is passed to Builder.Set on the same node, in source order. For example, D T D T D
    /// gives five Set calls on obj1.
    /// </summary>
    private GrammarParser.ClauseNode ParseAlternatives()
    {
        GrammarParser.ClauseNode zep0 = new GrammarParser.ClauseNode();
        zep0.SetFirstTarget(this.Target.agwe(1));
        try
        {
            // obj1 is created inside the try, so on failure the catch builds an error node and
            // obj1 is dropped.
            object obj1 = this.Builder.GetNew();
            this.PushFollowSet(GrammarParser.ChoiceRulePsi2);
            GrammarParser.DefinitionNode zep6 = this.ParseDefinition();
            this.arif.axpk--;
            this.Builder.Set(obj1, zep6.GetValue());
            bool flag = false;
            while (!flag)
            {
                int num;
                // The loop continues only on 43, 88, 98 or 110, exactly the kinds ParseTerm
                // accepts. If these sets drift apart, ParseTerm can throw where the loop expected
                // a match.
                switch (this.Target.GetIndex(1))
                {
                case 43:
                case 88:
                case 98:
                case 110:
                    num = 1;
                    break;
                default:
                    num = 2;
                    break;
                }
                if (num == 1)
                {
                    // Each term must be followed by a definition. A trailing term with no
                    // definition fails inside the second ParseDefinition.
                    this.PushFollowSet(GrammarParser.ChoiceSepRuleOmega2);
                    GrammarParser.ValueSlot39 zep7 = this.ParseTerm();
                    this.arif.axpk--;
                    this.Builder.Set(obj1, zep7.GetValue());
                    this.PushFollowSet(GrammarParser.ChoiceTailRuleAlpha3);
                    GrammarParser.DefinitionNode zep8 = this.ParseDefinition();
                    this.arif.axpk--;
                    this.Builder.Set(obj1, zep8.GetValue());
                }
                else
                    flag = true;
            }
            zep0.SetSecondTarget(this.Target.agwe(-1));
            // Unlike the other methods, this one has no arm switch. obj1 is always the value
            // released.
            zep0.SetValue(this.Builder.Release(obj1));
            this.Builder.Assign(zep0.GetValue(), (IRegion) zep0.GetFirstTarget(), (IRegion) zep0.GetSecondTarget());
        }
        catch (ImageLoadException ex)
        {
            this.ReportException(ex);
            this.RecoverFromError(this.Target, ex);
            zep0.SetValue(this.Builder.Create(this.Target, (IRegion) zep0.GetFirstTarget(), this.Target.agwe(-1), ex));
        }
        return zep0;
    }

    /// <summary>
    /// Maps one of four separator forms to a fixed aezz node. Kinds 43, 88 and 110 may each carry
    /// trailing 98s, while a lone 98 is a form of its own. The matched tokens are kept only in
    /// local slots and do not go into the value.
    /// </summary>
    private GrammarParser.ValueSlot39 ParseTerm()
    {
        GrammarParser.ValueSlot39 zep0 = new GrammarParser.ValueSlot39();
        zep0.SetFirstTarget(this.Target.agwe(1));
        object zep3 = null;
        int branch;
        TokenSlot stream43 = new TokenSlot(this.Builder, StringTable.GetString(1522987766));
        TokenSlot stream98 = new TokenSlot(this.Builder, StringTable.GetString(1522988215));
        TokenSlot stream88 = new TokenSlot(this.Builder, StringTable.GetString(1522986367));
        TokenSlot stream110 = new TokenSlot(this.Builder, StringTable.GetString(1522986490));
        try
        {
            // A 98 seen first takes arm 4. A 98 seen after a 43, 88 or 110 is absorbed by that
            // arm's trailing loop instead. So 43 98 98 is one term, not three.
            switch (this.Target.GetIndex(1))
            {
            case 43:
                branch = 1;
                break;
            case 88:
                branch = 2;
                break;
            case 110:
                branch = 3;
                break;
            case 98:
                branch = 4;
                break;
            default:
                throw new LabeledSpan(string.Empty, 102, 0, (IIndexProvider) this.Target);
            }
            switch (branch)
            {
            case 1:
                IRegion zep1 = (IRegion) this.ParseRule(this.Target, 43, GrammarParser.TermHeadRuleBeta3);
                stream43.Add(zep1);
                while (this.Target.GetIndex(1) == 98)
                {
                    IRegion zep2 = (IRegion) this.ParseRule(this.Target, 98, GrammarParser.alhy);
                    stream98.Add(zep2);
                }

                zep0.SetValue(zep3);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep3 = this.Builder.GetNew();
                // Each arm's value is a fixed aezz node that depends only on which arm ran, with a
                // different number and string per arm.
                this.Builder.Set(zep3, this.Builder.aezz(19, StringTable.GetString(1522990148)));
                zep0.SetValue(zep3);
                zep0.SetValue(zep3);
                break;
            case 2:
                IRegion zep4 = (IRegion) this.ParseRule(this.Target, 88, GrammarParser.ExprHeadRuleDelta3);
                stream88.Add(zep4);
                while (this.Target.GetIndex(1) == 98)
                {
                    IRegion zep5 = (IRegion) this.ParseRule(this.Target, 98, GrammarParser.alia);
                    stream98.Add(zep5);
                }

                zep0.SetValue(zep3);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep3 = this.Builder.GetNew();
                this.Builder.Set(zep3, this.Builder.aezz(5, StringTable.GetString(1522990348)));
                zep0.SetValue(zep3);
                zep0.SetValue(zep3);
                break;
            case 3:
                IRegion zep6 = (IRegion) this.ParseRule(this.Target, 110, GrammarParser.alib);
                stream110.Add(zep6);
                while (this.Target.GetIndex(1) == 98)
                {
                    IRegion zep7 = (IRegion) this.ParseRule(this.Target, 98, GrammarParser.alic);
                    stream98.Add(zep7);
                }

                zep0.SetValue(zep3);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep3 = this.Builder.GetNew();
                this.Builder.Set(zep3, this.Builder.aezz(89, StringTable.GetString(1522989073)));
                zep0.SetValue(zep3);
                zep0.SetValue(zep3);
                break;
            case 4:
                // Arm 4 consumes exactly one 98. A further 98 then ends ParseTerm and is seen by
                // ParseAlternatives as the start of the next term, after the required definition.
                IRegion zep8 = (IRegion) this.ParseRule(this.Target, 98, GrammarParser.alid);
                stream98.Add(zep8);
                zep0.SetValue(zep3);
                new ConvertingValueProvider(this.Builder, StringTable.GetString(1522988189), zep0.GetValue());
                zep3 = this.Builder.GetNew();
                this.Builder.Set(zep3, this.Builder.aezz(30, StringTable.GetString(1522990241)));
                zep0.SetValue(zep3);
                zep0.SetValue(zep3);
                break;
            }
            // Same closing sequence as the other rules: end the span, release the held node, and
            // bind it to the span through Builder.Assign.
            zep0.SetSecondTarget(this.Target.agwe(-1));
            zep0.SetValue(this.Builder.Release(zep3));
            this.Builder.Assign(zep0.GetValue(), (IRegion) zep0.GetFirstTarget(), (IRegion) zep0.GetSecondTarget());
        }
        catch (ImageLoadException ex)
        {
            this.ReportException(ex);
            this.RecoverFromError(this.Target, ex);
            zep0.SetValue(this.Builder.Create(this.Target, (IRegion) zep0.GetFirstTarget(), this.Target.agwe(-1), ex));
        }
        return zep0;
    }
}
