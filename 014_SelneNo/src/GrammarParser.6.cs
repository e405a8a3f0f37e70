internal sealed partial class GrammarParser : SourceStateAdapter
{
    /// <summary>
    /// Read only by ParseAlternation's second form. After the first term, that loop parses another
    /// 22-separated term only while Match on Target returns 1. The choice cannot rest on the first
    /// value alone, because a 98 there may begin either the separators before a 22 or the trailing
    /// separators before the closing 96.
    /// </summary>
    protected GrammarParser.HandlerBase AlternationDecision;

    /// <summary>
    /// Plays the same role as AlternationDecision, but inside ParseTerm2's fourth case. Its Match
    /// result of 1 continues the 22-separated term list, and any other result ends the list.
    /// </summary>
    protected GrammarParser.ChannelState LexicalRules;

    /// <summary>
    /// ParseTerm2 reads Match on Target once to pick one of its eight cases. Cases 3 and 4 both
    /// begin with ParseRange2, so the first value alone cannot tell them apart. If the result is
    /// outside 1 to 8, no case runs and obj stays null when it reaches Release.
    /// </summary>
    protected GrammarParser.RepeatLookahead Source;

    /// <summary>
    /// Shared by every parse method. GetNew starts a value, Set attaches children to it, apde and
    /// aezz make or wrap nodes, Release finishes the value, Assign ties it to its start and end
    /// spans, and Create builds the error value in the catch blocks. The same instance is also
    /// handed to each TokenSlot and ConvertingValueProvider.
    /// </summary>
    protected IDynamicObject Builder;

    // Methods.

    private GrammarParser.DefinitionNode ParseDefinition()
    {
        // Parses a definition in one of two forms, chosen by the first value from
        // Target.GetIndex(1). The values 8, 45 or 124 select form 1: an optional header, then one
        // required 45 or 8, any number of operands, and any number of 98s. The values 20, 21, 44
        // or 60 select form 2: one or more operands, then any number of 98s. Any other value
        // throws LabeledSpan 109 before anything is consumed.
        GrammarParser.DefinitionNode a = new GrammarParser.DefinitionNode();
        // Taken before any input is used, so the start span covers the whole definition. It is
        // paired later with the agwe(-1) end span in both Assign and the error path's Create.
        a.SetFirstTarget(Target.agwe(1));
        object obj = null;
        object obj8;
        object obj9;
        object obj10;
        int num;
        int num3;
        IRegion convertedAsCurrentObj = null;
        IRegion convertedY = null;
        IRegion convertedAsCurrentObj2 = null;
        IRegion convertedAsCurrentObj3 = null;
        GrammarParser.HeaderNode convertedC = null;
        GrammarParser.OperandNode convertedY2 = null;
        GrammarParser.OperandNode convertedAsCurrentObj4 = null;

        // Each collector gathers results of one kind. x holds the 45 result, y the 8 result, x2
        // the 98 results, asCurrentObj the header value, and c the operand values. The result tree
        // is built from these collectors once parsing of the form is done.
        TokenSlot x = new TokenSlot(Builder, StringTable.GetString(1522988997));
        TokenSlot y = new TokenSlot(Builder, StringTable.GetString(1522986350));
        TokenSlot x2 = new TokenSlot(Builder, StringTable.GetString(1522988215));
        ConvertingValueProvider asCurrentObj = new ConvertingValueProvider(Builder, StringTable.GetString(1522986452));
        ConvertingValueProvider c = new ConvertingValueProvider(Builder, StringTable.GetString(1522986435));
        try
        {
            num = Target.GetIndex(1);
            // The two sets do not overlap, so exactly one form is chosen. Form 2's set is the same
            // set the operand loops test, which means form 2 always finds its first operand at
            // once.
            if (num == 8 || num == 45 || num == 124)
            {
                num3 = 1;
            }
            else if (num >= 20 && num <= 21 || (num == 44 || num == 60))
            {
                num3 = 2;
            }
            else
            {
                throw new LabeledSpan(string.Empty, 109, 0, Target);
            }
            switch (num3)
            {
                case 1:
                    {
                        // num4 defaults to 2, which skips the header. The header is parsed when
                        // the first value is 124, or when it is 45 or 8 and the second value is
                        // 124. For example, 45 then 124 takes the header path, while 45 then 20
                        // goes straight to the required 45.
                        int num4 = 2;
                        int num5 = Target.GetIndex(1);
                        switch (num5)
                        {
                            case 45:
                                if (Target.GetIndex(2) == 124)
                                {
                                    num4 = 1;
                                }
                                break;

                            case 8:
                                if (Target.GetIndex(2) == 124)
                                {
                                    num4 = 1;
                                }
                                break;

                            case 124:
                                num4 = 1;
                                break;
                        }
                        if (num4 == 1)
                        {
                            // Every nested parse call in this class sits between PushFollowSet
                            // before it and arif.axpk-- after it. Keep each pair together when
                            // adding or moving a call.
                            PushFollowSet(alie);
                            convertedC = ParseHeaderItem();
                            arif.axpk--;
                            asCurrentObj.Add(convertedC.GetValue());
                        }
                        // After the optional header, a 45 or an 8 is still required. With input 45
                        // 124 45, the header takes the first 45 and the 124, and the second 45 is
                        // then taken here. Any other value throws LabeledSpan 104.
                        int num6 = Target.GetIndex(1);
                        int num16;
                        if (num6 == 45)
                        {
                            num16 = 1;
                        }
                        else
                        {
                            if (num6 != 8)
                            {
                                throw new LabeledSpan(string.Empty, 104, 0, Target);
                            }
                            num16 = 2;
                        }
                        switch (num16)
                        {
                            case 1:
                                convertedAsCurrentObj = (IRegion)ParseRule(Target, 45, alif);
                                x.Add(convertedAsCurrentObj);
                                break;

                            case 2:
                                convertedY = (IRegion)ParseRule(Target, 8, alig);
                                y.Add(convertedY);
                                break;
                        }
                        // Loops while the first value is 20, 21, 44 or 60. These are exactly the
                        // four cases ParseOperand3 accepts, so that method's LabeledSpan 111
                        // cannot arise from here. Zero operands is allowed in this form.
                        while (true)
                        {
                            int num20 = 2;
                            int num21 = Target.GetIndex(1);
                            if (num21 >= 20 && num21 <= 21 || (num21 == 44 || num21 == 60))
                            {
                                num20 = 1;
                            }
                            if (num20 != 1)
                            {
                                break;
                            }
                            PushFollowSet(alih);
                            convertedY2 = ParseOperand3();
                            arif.axpk--;
                            c.Add(convertedY2.GetValue());
                        }
                        // A 98 is consumed here only when the value after it is one of 22, 43, 61,
                        // 88, 98 or 110. For example, with 98 98 45 the first 98 is taken because
                        // a 98 follows it, and the second stops the loop because 45 follows it.
                        // That 98 is left for the caller.
                        while (true)
                        {
                            int num28 = 2;
                            if (Target.GetIndex(1) == 98)
                            {
                                int num22 = Target.GetIndex(2);
                                switch (num22)
                                {
                                    case 22:
                                    case 43:
                                    case 61:
                                    case 88:
                                    case 98:
                                    case 110:
                                        num28 = 1;
                                        break;
                                }
                            }
                            if (num28 != 1)
                            {
                                break;
                            }
                            convertedAsCurrentObj2 = (IRegion)ParseRule(Target, 98, alii);
                            x2.Add(convertedAsCurrentObj2);
                        }
                        a.SetValue(obj);
                        new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), a.GetValue());
                        // Builds the result tree. obj is the root, and obj9 is a node made by apde
                        // from the aezz(99, ...) item. obj10 is a second such node from aezz(33,
                        // ...). obj10 receives the header value and then whichever of the 45 or 8
                        // results was collected. obj10 goes into obj9 before the operands, which
                        // keeps that order in the tree.
                        obj = Builder.GetNew();
                        obj9 = Builder.GetNew();
                        obj9 = Builder.apde(Builder.aezz(99, StringTable.GetString(1522989224)), obj9);
                        obj10 = Builder.GetNew();
                        obj10 = Builder.apde(Builder.aezz(33, StringTable.GetString(1522990216)), obj10);
                        // Each single-item collector is read at most once, because at most one
                        // header and exactly one of x or y were filled above. Each collector is
                        // Reset right after it is read.
                        if (asCurrentObj.HasNext())
                        {
                            Builder.Set(obj10, asCurrentObj.Next());
                        }
                        asCurrentObj.Reset();
                        if (x.HasNext())
                        {
                            Builder.Set(obj10, x.ckpx());
                        }
                        x.Reset();
                        if (y.HasNext())
                        {
                            Builder.Set(obj10, y.ckpx());
                        }
                        y.Reset();
                        Builder.Set(obj9, obj10);
                        // Every operand value is attached in the order it was parsed. With no
                        // operands, obj9 holds only obj10.
                        while (c.HasNext())
                        {
                            Builder.Set(obj9, c.Next());
                        }
                        c.Reset();
                        Builder.Set(obj, obj9);
                        a.SetValue(obj);
                        a.SetValue(obj);
                        break;
                    }

                case 2:
                    {
                        // num18 counts operands. A pass that finds no operand ends the loop only
                        // when num18 is at least 1; otherwise it throws IndexedItem 107. For input
                        // 44 20 98, two operands are parsed and the loop stops at the 98 with
                        // num18 = 2.
                        int num18 = 0;
                        while (true)
                        {
                            int num30 = 2;
                            int num31 = Target.GetIndex(1);
                            if (num31 >= 20 && num31 <= 21 || (num31 == 44 || num31 == 60))
                            {
                                num30 = 1;
                            }
                            if (num30 == 1)
                            {
                                PushFollowSet(alij);
                                convertedAsCurrentObj4 = ParseOperand3();
                                arif.axpk--;
                                c.Add(convertedAsCurrentObj4.GetValue());
                            }
                            else if (num18 >= 1)
                            {
                                break;
                            }
                            else
                            {
                                throw new IndexedItem(107, Target);
                            }
                            num18++;
                        }
                        // Uses the same 98 rule as form 1: a 98 is taken only when the value after
                        // it is 22, 43, 61, 88, 98 or 110.
                        while (true)
                        {
                            int num36 = 2;
                            if (Target.GetIndex(1) == 98)
                            {
                                int num24 = Target.GetIndex(2);
                                switch (num24)
                                {
                                    case 22:
                                    case 43:
                                    case 61:
                                    case 88:
                                    case 98:
                                    case 110:
                                        num36 = 1;
                                        break;
                                }
                            }
                            if (num36 != 1)
                            {
                                break;
                            }
                            convertedAsCurrentObj3 = (IRegion)ParseRule(Target, 98, alik);
                            x2.Add(convertedAsCurrentObj3);
                        }
                        a.SetValue(obj);
                        new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), a.GetValue());
                        obj = Builder.GetNew();
                        // Form 2 has no obj10 level. The operands go straight into the aezz(99,
                        // ...) node.
                        obj8 = Builder.GetNew();
                        obj8 = Builder.apde(Builder.aezz(99, StringTable.GetString(1522989224)), obj8);
                        // This form requires at least one collected operand value and throws
                        // EmptyTextNode if there is none. The do-while relies on this check to
                        // make its first Next call valid.
                        if (!c.HasNext())
                        {
                            throw new EmptyTextNode();
                        }
                        do
                        {
                            Builder.Set(obj8, c.Next());
                        }
                        while (c.HasNext());
                        c.Reset();
                        Builder.Set(obj, obj8);
                        a.SetValue(obj);
                        a.SetValue(obj);
                        break;
                    }
            }
            // The end span is taken only after all input for the definition is used. Release
            // finishes the root built above, and Assign records the start and end spans on the
            // finished value.
            a.SetSecondTarget(Target.agwe(-1));
            a.SetValue(Builder.Release(obj));
            Builder.Assign(a.GetValue(), (IRegion)a.GetFirstTarget(), (IRegion)a.GetSecondTarget());
        }
        catch (ImageLoadException limitCheckException)
        {
            // An ImageLoadException from anywhere in the body is reported, and Target is passed to
            // RecoverFromError. The node's value is replaced by an error value from
            // Builder.Create, spanning from the saved start to the current agwe(-1). The node is
            // still returned, so the caller's arif.axpk-- and its Set on GetValue run as usual.
            ReportException(limitCheckException);
            RecoverFromError(Target, limitCheckException);
            a.SetValue(Builder.Create(Target, (IRegion)a.GetFirstTarget(), Target.agwe(-1), limitCheckException));
        }
        return a;
    }

    private GrammarParser.HeaderNode ParseHeaderItem()
    {
        // Parses a header: an optional 45 or 8, followed by a required 124. Callers enter here
        // only after checking for 124, or for 45 or 8 followed by 124. The value is an apde node
        // from aezz(78, ...), holding whichever of the 45 or 8 results was collected.
        GrammarParser.HeaderNode a = new GrammarParser.HeaderNode();
        a.SetFirstTarget(Target.agwe(1));
        object obj = null;
        object obj2;
        TokenSlot x;
        TokenSlot y;
        int num;
        IRegion convertedAsCurrentObj = null;
        IRegion convertedAsCurrentObj2 = null;
        IRegion convertedY = null;
        x = new TokenSlot(Builder, StringTable.GetString(1522988997));
        y = new TokenSlot(Builder, StringTable.GetString(1522986350));
        TokenSlot x2 = new TokenSlot(Builder, StringTable.GetString(1522986428));
        try
        {
            // num starts at 3, which matches no case. When the first value is neither 45 nor 8,
            // nothing is consumed and parsing goes straight to the 124.
            num = 3;
            int num2 = Target.GetIndex(1);
            if (num2 == 45)
            {
                num = 1;
            }
            else if (num2 == 8)
            {
                num = 2;
            }
            switch (num)
            {
                case 1:
                    convertedAsCurrentObj = (IRegion)ParseRule(Target, 45, alil);
                    x.Add(convertedAsCurrentObj);
                    break;

                case 2:
                    convertedAsCurrentObj2 = (IRegion)ParseRule(Target, 8, alim);
                    y.Add(convertedAsCurrentObj2);
                    break;
            }
            // The 124 is required in every path. When a header starts with 45 or 8, it must be
            // immediately followed by the 124.
            convertedY = (IRegion)ParseRule(Target, 124, alin);
            x2.Add(convertedY);
            a.SetValue(obj);
            new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), a.GetValue());
            obj = Builder.GetNew();
            obj2 = Builder.GetNew();
            obj2 = Builder.apde(Builder.aezz(78, StringTable.GetString(1522989473)), obj2);
            // At most one of x or y holds a result, because only one switch case ran. Both
            // collectors are Reset after they are checked.
            if (x.HasNext())
            {
                Builder.Set(obj2, x.ckpx());
            }
            x.Reset();
            if (y.HasNext())
            {
                Builder.Set(obj2, y.ckpx());
            }
            y.Reset();
            Builder.Set(obj, obj2);
            a.SetValue(obj);
            a.SetValue(obj);
            a.SetSecondTarget(Target.agwe(-1));
            a.SetValue(Builder.Release(obj));
            Builder.Assign(a.GetValue(), (IRegion)a.GetFirstTarget(), (IRegion)a.GetSecondTarget());
        }
        catch (ImageLoadException limitCheckException)
        {
            ReportException(limitCheckException);
            RecoverFromError(Target, limitCheckException);
            // Uses the same recovery as the other parse methods. The returned node carries an
            // error value spanning from the saved start to agwe(-1).
            a.SetValue(Builder.Create(Target, (IRegion)a.GetFirstTarget(), Target.agwe(-1), limitCheckException));
        }
        return a;
    }

    private GrammarParser.OperandNode ParseOperand3()
    {
        // Parses one operand, chosen by the first value. A 44 or a 20 is a single item wrapped by
        // aezz. A 60 is handed to ParseGroup, and a 21 to ParseAlternation. Any other value throws
        // LabeledSpan 111.
        GrammarParser.OperandNode a = new GrammarParser.OperandNode();
        a.SetFirstTarget(Target.agwe(1));
        object obj = null;
        int num;
        int num3;
        IRegion convertedY = null;
        IRegion convertedY2 = null;
        GrammarParser.GroupNode convertedY3 = null;
        GrammarParser.AlternationNode convertedY4 = null;
        object obj2 = null;
        object obj3 = null;
        try
        {
            num = Target.GetIndex(1);
            // The mapping from value to case number is not in numeric order: 44 gives case 1, 20
            // gives 2, 60 gives 3 and 21 gives 4. Check both switches together when editing.
            switch (num)
            {
                case 44:
                    num3 = 1;
                    break;

                case 20:
                    num3 = 2;
                    break;

                case 60:
                    num3 = 3;
                    break;

                case 21:
                    num3 = 4;
                    break;

                default:
                    throw new LabeledSpan(string.Empty, 111, 0, Target);
            }
            switch (num3)
            {
                case 1:
                    obj = Builder.GetNew();
                    convertedY = (IRegion)ParseRule(Target, 44, alio);
                    obj2 = Builder.aezz(convertedY);
                    Builder.Set(obj, obj2);
                    break;

                case 2:
                    obj = Builder.GetNew();
                    convertedY2 = (IRegion)ParseRule(Target, 20, alip);
                    obj3 = Builder.aezz(convertedY2);
                    Builder.Set(obj, obj3);
                    break;

                case 3:
                    obj = Builder.GetNew();
                    // Each callee starts with the value that selected it. ParseGroup begins by
                    // taking a 60, and ParseAlternation begins with ParseRange2, which takes a 21.
                    PushFollowSet(aliq);
                    convertedY3 = ParseGroup();
                    arif.axpk--;
                    Builder.Set(obj, convertedY3.GetValue());
                    break;

                case 4:
                    obj = Builder.GetNew();
                    PushFollowSet(alir);
                    convertedY4 = ParseAlternation();
                    arif.axpk--;
                    Builder.Set(obj, convertedY4.GetValue());
                    break;
            }
            // Every case creates obj with GetNew before anything else. This means Release always
            // receives a started value when no exception occurs.
            a.SetSecondTarget(Target.agwe(-1));
            a.SetValue(Builder.Release(obj));
            Builder.Assign(a.GetValue(), (IRegion)a.GetFirstTarget(), (IRegion)a.GetSecondTarget());
        }
        catch (ImageLoadException limitCheckException)
        {
            ReportException(limitCheckException);
            RecoverFromError(Target, limitCheckException);
            a.SetValue(Builder.Create(Target, (IRegion)a.GetFirstTarget(), Target.agwe(-1), limitCheckException));
        }
        return a;
    }

    private GrammarParser.DeclarationNode ParseDeclaration()
    {
        // Parses a declaration as a sequence. First comes an optional header with its 98s. Then
        // come a required 45, an optional item from a fixed set, and an optional 45 or identifier
        // reference, with runs of 98 between them. Every part is attached to one obj, in the order
        // parsed.
        GrammarParser.DeclarationNode a = new GrammarParser.DeclarationNode();
        a.SetFirstTarget(Target.agwe(1));
        object obj = null;
        int num;
        int num3;
        IRegion convertedY = null;
        IRegion convertedY2 = null;
        IRegion convertedAsCurrentObj = null;
        IRegion convertedAsCurrentObj2 = null;
        GrammarParser.HeaderNode convertedY3 = null;
        GrammarParser.IdentifierNode convertedY4 = null;
        object obj2 = null;
        object obj3 = null;
        object obj4 = null;
        try
        {
            obj = Builder.GetNew();
            // Unlike ParseDefinition, an 8 selects the header even when no 124 follows it. For
            // example, 8 45 enters ParseHeaderItem, which takes the 8 and then requires a 124. A
            // 45 still needs a 124 after it, so input starting with 45 20 skips the header and
            // reaches the required 45.
            num3 = 2;
            int num4 = Target.GetIndex(1);
            if (num4 == 45)
            {
                if (Target.GetIndex(2) == 124)
                {
                    num3 = 1;
                }
            }
            else if (num4 == 8 || num4 == 124)
            {
                num3 = 1;
            }
            if (num3 == 1)
            {
                PushFollowSet(alis);
                convertedY3 = ParseHeaderItem();
                arif.axpk--;
                Builder.Set(obj, convertedY3.GetValue());
                // The 98s after a header are wrapped with aezz and attached to obj. The later 98
                // loops in this method drop their results instead.
                while (true)
                {
                    int num5 = 2;
                    if (Target.GetIndex(1) == 98)
                    {
                        num5 = 1;
                    }
                    if (num5 != 1)
                    {
                        break;
                    }
                    convertedY = (IRegion)ParseRule(Target, 98, alit);
                    obj2 = Builder.aezz(convertedY);
                    Builder.Set(obj, obj2);
                }
            }
            // This 45 is required whether or not a header was parsed.
            convertedY2 = (IRegion)ParseRule(Target, 45, aliu);
            obj3 = Builder.aezz(convertedY2);
            Builder.Set(obj, obj3);
            while (true)
            {
                int num6 = 2;
                if (Target.GetIndex(1) == 98)
                {
                    num6 = 1;
                }
                if (num6 != 1)
                {
                    break;
                }
                // The result of this ParseRule call is discarded, so these 98s add nothing to the
                // tree.
                ParseRule(Target, 98, aliv);
            }
            int num7 = 2;
            num = Target.GetIndex(1);
            // The accepted set is 24, 28, 34, 35, 49 and 104; the range check covers both 34 and
            // 35. With any other value, the method skips straight to the end span, and everything
            // after the required 45 is absent.
            if (num == 24 || num == 28 || (num >= 34 && num <= 35 || (num == 49 || num == 104)))
            {
                num7 = 1;
            }
            if (num7 == 1)
            {
                // This item is not read through ParseRule. Its region is taken from
                // Target.agwe(1), the set is tested again, and then Target.Reset is called. After
                // that, the region is wrapped by aezz and attached, and arif.axpl is cleared. Keep
                // these steps in this order.
                convertedAsCurrentObj = Target.agwe(1);
                if (Target.GetIndex(1) == 24 || Target.GetIndex(1) == 28 || (Target.GetIndex(1) >= 34 && Target.GetIndex(1) <= 35 || (Target.GetIndex(1) == 49 || Target.GetIndex(1) == 104)))
                {
                    Target.Reset();
                    Builder.Set(obj, Builder.aezz(convertedAsCurrentObj));
                    arif.axpl = false;
                }
                else
                {
                    throw new ContextualElement(null, Target);
                }
                while (true)
                {
                    int num8 = 2;
                    if (Target.GetIndex(1) == 98)
                    {
                        num8 = 1;
                    }
                    if (num8 != 1)
                    {
                        break;
                    }
                    ParseRule(Target, 98, alix);
                }
                int num9 = 2;
                int num10 = Target.GetIndex(1);
                // After the optional item, either a 45 or a 105 may follow. A 105 is parsed by
                // ParseIdentifierRef instead of a plain ParseRule.
                if (num10 == 45 || num10 == 105)
                {
                    num9 = 1;
                }
                if (num9 == 1)
                {
                    // Repeats the check on the same first value. Only 45 or 105 can reach this
                    // point, and any other value would throw LabeledSpan 116.
                    int num11 = Target.GetIndex(1);
                    int num12;
                    if (num11 == 45)
                    {
                        num12 = 1;
                    }
                    else if (num11 == 105)
                    {
                        num12 = 2;
                    }
                    else
                    {
                        throw new LabeledSpan(string.Empty, 116, 0, Target);
                    }
                    switch (num12)
                    {
                        case 1:
                            convertedAsCurrentObj2 = (IRegion)ParseRule(Target, 45, aliy);
                            obj4 = Builder.aezz(convertedAsCurrentObj2);
                            Builder.Set(obj, obj4);
                            break;

                        case 2:
                            PushFollowSet(aliz);
                            convertedY4 = ParseIdentifierRef();
                            arif.axpk--;
                            Builder.Set(obj, convertedY4.GetValue());
                            break;
                    }
                    while (true)
                    {
                        int num13 = 2;
                        if (Target.GetIndex(1) == 98)
                        {
                            num13 = 1;
                        }
                        if (num13 != 1)
                        {
                            break;
                        }
                        ParseRule(Target, 98, alja);
                    }
                }
            }
            a.SetSecondTarget(Target.agwe(-1));
            a.SetValue(Builder.Release(obj));
            Builder.Assign(a.GetValue(), (IRegion)a.GetFirstTarget(), (IRegion)a.GetSecondTarget());
        }
        catch (ImageLoadException limitCheckException)
        {
            ReportException(limitCheckException);
            RecoverFromError(Target, limitCheckException);
            a.SetValue(Builder.Create(Target, (IRegion)a.GetFirstTarget(), Target.agwe(-1), limitCheckException));
        }
        return a;
    }

    private GrammarParser.GroupNode ParseGroup()
    {
        // Parses a group. A 60 opens it, any number of 98s follow, then exactly one declaration,
        // then a closing 94. The value is an apde node from aezz(11, ...) that holds only the
        // declaration's value.
        GrammarParser.GroupNode a = new GrammarParser.GroupNode();
        a.SetFirstTarget(Target.agwe(1));
        object obj = null;
        object obj2;
        IRegion convertedY = null;
        IRegion convertedY2 = null;
        IRegion convertedY3 = null;
        GrammarParser.DeclarationNode convertedY4 = null;
        ConvertingValueProvider x;
        int num;
        TokenSlot y = new TokenSlot(Builder, StringTable.GetString(1522986291));
        TokenSlot x2 = new TokenSlot(Builder, StringTable.GetString(1522988215));
        TokenSlot y2 = new TokenSlot(Builder, StringTable.GetString(1522986284));
        x = new ConvertingValueProvider(Builder, StringTable.GetString(1522986412));
        try
        {
            // The group must start with a 60. ParseOperand3 and ParseTerm2 dispatch here only when
            // a 60 comes first.
            convertedY = (IRegion)ParseRule(Target, 60, GroupOpenSymbol);
            y.Add(convertedY);
            while (true)
            {
                num = 2;
                if (Target.GetIndex(1) == 98)
                {
                    num = 1;
                }
                if (num != 1)
                {
                    break;
                }
                convertedY2 = (IRegion)ParseRule(Target, 98, GroupSeparator);
                x2.Add(convertedY2);
            }
            PushFollowSet(aljd);
            // Exactly one declaration is parsed. ParseDeclaration always returns a node with a
            // value, including after recovery, so x holds one item when it is read below.
            convertedY4 = ParseDeclaration();
            arif.axpk--;
            x.Add(convertedY4.GetValue());
            // The closing 94 must follow the declaration directly. The 98s that ParseDeclaration
            // skips at its end are already consumed by then.
            convertedY3 = (IRegion)ParseRule(Target, 94, alje);
            y2.Add(convertedY3);
            a.SetValue(obj);
            new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), a.GetValue());
            obj = Builder.GetNew();
            obj2 = Builder.GetNew();
            obj2 = Builder.apde(Builder.aezz(11, StringTable.GetString(1522990527)), obj2);
            // Calls Next without a HasNext check. This relies on the single declaration value
            // added above.
            Builder.Set(obj2, x.Next());
            Builder.Set(obj, obj2);
            a.SetValue(obj);
            a.SetValue(obj);
            a.SetSecondTarget(Target.agwe(-1));
            a.SetValue(Builder.Release(obj));
            Builder.Assign(a.GetValue(), (IRegion)a.GetFirstTarget(), (IRegion)a.GetSecondTarget());
        }
        catch (ImageLoadException limitCheckException)
        {
            ReportException(limitCheckException);
            RecoverFromError(Target, limitCheckException);
            a.SetValue(Builder.Create(Target, (IRegion)a.GetFirstTarget(), Target.agwe(-1), limitCheckException));
        }
        return a;
    }

    private GrammarParser.AlternationNode ParseAlternation()
    {
        // Parses an alternation. It starts with a range, then takes one of two forms chosen by the
        // next value. A 117 or 45 selects form 1: an optional 117 and a required 45. A 42 selects
        // form 2: the 42, a list of terms separated by 22 that may be empty, and a required
        // closing 96. Any other value throws LabeledSpan 128.
        GrammarParser.AlternationNode b = new GrammarParser.AlternationNode();
        b.SetFirstTarget(Target.agwe(1));
        object obj;
        obj = null;
        int num;
        int num3;
        int num4;
        IRegion convertedY = null;
        IRegion convertedY2 = null;
        IRegion convertedY3 = null;
        IRegion convertedY7 = null;
        GrammarParser.RangeNode convertedY4 = null;
        GrammarParser.TermNode convertedY5 = null;
        GrammarParser.TermNode convertedY6 = null;
        object obj2 = null;
        object obj3 = null;
        object obj4 = null;
        object obj5 = null;
        try
        {
            obj = Builder.GetNew();
            PushFollowSet(AlternationStartTerm);
            convertedY4 = ParseRange2();
            arif.axpk--;
            // The range value becomes the base node through apde. Every later token or term is
            // attached to that node with Set.
            obj = Builder.apde(convertedY4.GetValue(), obj);
            num3 = Target.GetIndex(1);
            if (num3 == 117 || num3 == 45)
            {
                num4 = 1;
            }
            else
            {
                if (num3 != 42)
                {
                    throw new LabeledSpan(string.Empty, 128, 0, Target);
                }
                num4 = 2;
            }
            switch (num4)
            {
                case 1:
                    {
                        int num5 = 2;
                        if (Target.GetIndex(1) == 117)
                        {
                            num5 = 1;
                        }
                        // The 117 is optional: a 45 alone also selects form 1. The 45 is then
                        // required in every form-1 path.
                        if (num5 == 1)
                        {
                            convertedY = (IRegion)ParseRule(Target, 117, aljg);
                            obj2 = Builder.aezz(convertedY);
                            Builder.Set(obj, obj2);
                        }
                        convertedY2 = (IRegion)ParseRule(Target, 45, AlternationDashItem);
                        obj3 = Builder.aezz(convertedY2);
                        Builder.Set(obj, obj3);
                        break;
                    }

                case 2:
                    {
                        // The 98s after the 42 are dropped rather than attached.
                        convertedY3 = (IRegion)ParseRule(Target, 42, AlternationStarItem);
                        obj4 = Builder.aezz(convertedY3);
                        Builder.Set(obj, obj4);
                        while (true)
                        {
                            int num6 = 2;
                            if (Target.GetIndex(1) == 98)
                            {
                                num6 = 1;
                            }
                            if (num6 != 1)
                            {
                                break;
                            }
                            ParseRule(Target, 98, AlternationSeparator);
                        }
                        int num7 = 2;
                        num = Target.GetIndex(1);
                        // The term-start set is 20, 21, 44, 45, 50, 60 and 79. These are the first
                        // values of ParseTerm2's eight cases: 21 for both range cases and 60 for
                        // the group. If no term-start value follows, the list is empty and only
                        // the closing 96 is required.
                        if (num >= 20 && num <= 21 || num >= 44 && num <= 45 || num == 50 || num == 60 || num == 79)
                        {
                            num7 = 1;
                        }
                        if (num7 == 1)
                        {
                            PushFollowSet(aljk);
                            convertedY5 = ParseTerm2();
                            arif.axpk--;
                            Builder.Set(obj, convertedY5.GetValue());
                            while (true)
                            {
                                // Each pass handles one more term. It skips 98s, takes a 22, skips
                                // 98s again, and then parses a term. For input 21 42 44 22 20 96,
                                // the range and the 42 are taken, then term 44; when
                                // AlternationDecision returns 1, the 22 and term 20 follow, and
                                // finally the 96.
                                int num9 = AlternationDecision.Match(Target);
                                if (num9 != 1)
                                {
                                    break;
                                }
                                while (true)
                                {
                                    int num8 = 2;
                                    if (Target.GetIndex(1) == 98)
                                    {
                                        num8 = 1;
                                    }
                                    if (num8 != 1)
                                    {
                                        break;
                                    }
                                    ParseRule(Target, 98, AlternationInnerSeparator);
                                }
                                convertedY7 = (IRegion)ParseRule(Target, 22, AlternationArrowItem);
                                obj5 = Builder.aezz(convertedY7);
                                Builder.Set(obj, obj5);
                                while (true)
                                {
                                    int num10 = 2;
                                    if (Target.GetIndex(1) == 98)
                                    {
                                        num10 = 1;
                                    }
                                    if (num10 != 1)
                                    {
                                        break;
                                    }
                                    ParseRule(Target, 98, AlternationArrowSeparator);
                                }
                                PushFollowSet(aljo);
                                convertedY6 = ParseTerm2();
                                arif.axpk--;
                                Builder.Set(obj, convertedY6.GetValue());
                            }
                            // The 98s that were not claimed by a 22 are consumed here, so the 96
                            // can follow directly.
                            while (true)
                            {
                                int num11 = 2;
                                if (Target.GetIndex(1) == 98)
                                {
                                    num11 = 1;
                                }
                                if (num11 != 1)
                                {
                                    break;
                                }
                                ParseRule(Target, 98, AlternationEndSeparator);
                            }
                        }
                        // The closing 96 is required in form 2 even when the term list is empty.
                        ParseRule(Target, 96, AlternationCloseSymbol);
                        break;
                    }
            }
            b.SetSecondTarget(Target.agwe(-1));
            b.SetValue(Builder.Release(obj));
            Builder.Assign(b.GetValue(), (IRegion)b.GetFirstTarget(), (IRegion)b.GetSecondTarget());
        }
        catch (ImageLoadException limitCheckException)
        {
            ReportException(limitCheckException);
            RecoverFromError(Target, limitCheckException);
            b.SetValue(Builder.Create(Target, (IRegion)b.GetFirstTarget(), Target.agwe(-1), limitCheckException));
        }
        return b;
    }

    private GrammarParser.TermNode ParseTerm2()
    {
        // Parses a term in one of eight cases, chosen by Source.Match instead of a single value.
        // Cases 1, 2, 6, 7 and 8 take a single 44, 20, 45, 50 or 79. Case 3 is a range followed by
        // 45. Case 4 is a range, a 42, a nested list of terms and a closing 96. Case 5 is a group.
        GrammarParser.TermNode a = new GrammarParser.TermNode();
        a.SetFirstTarget(Target.agwe(1));
        object obj = null;
        int num;
        IRegion convertedY = null;
        IRegion convertedY2 = null;
        IRegion convertedY3 = null;
        IRegion convertedY4 = null;
        IRegion convertedY5 = null;
        IRegion convertedY6 = null;
        IRegion convertedY7 = null;
        IRegion convertedY8 = null;
        GrammarParser.RangeNode convertedY9 = null;
        GrammarParser.RangeNode convertedY10 = null;
        GrammarParser.TermNode convertedY11 = null;
        GrammarParser.TermNode convertedY12 = null;
        GrammarParser.GroupNode convertedY13 = null;
        object obj2 = null;
        object obj3 = null;
        object obj4 = null;
        object obj5 = null;
        object obj6 = null;
        object obj7 = null;
        object obj8 = null;
        object obj9 = null;
        try
        {
            int num2 = Source.Match(Target);
            switch (num2)
            {
                case 1:
                    {
                        obj = Builder.GetNew();
                        convertedY = (IRegion)ParseRule(Target, 44, aljr);
                        obj2 = Builder.aezz(convertedY);
                        Builder.Set(obj, obj2);
                        break;
                    }

                case 2:
                    {
                        obj = Builder.GetNew();
                        convertedY2 = (IRegion)ParseRule(Target, 20, aljs);
                        obj3 = Builder.aezz(convertedY2);
                        Builder.Set(obj, obj3);
                        break;
                    }

                // Case 3 has the same shape as ParseAlternation's form 1 without the optional 117:
                // a range and then a 45.
                case 3:
                    {
                        obj = Builder.GetNew();
                        PushFollowSet(TermGroupStart);
                        convertedY9 = ParseRange2();
                        arif.axpk--;
                        Builder.Set(obj, convertedY9.GetValue());
                        convertedY3 = (IRegion)ParseRule(Target, 45, alju);
                        obj4 = Builder.aezz(convertedY3);
                        Builder.Set(obj, obj4);
                        break;
                    }

                // Case 4 follows the structure of ParseAlternation's form 2. The differences are
                // that LexicalRules decides whether the list continues, and that nested terms
                // recurse into this method. The recursion depth therefore follows the nesting in
                // the input.
                case 4:
                    {
                        obj = Builder.GetNew();
                        PushFollowSet(TermRepeatStart);
                        convertedY10 = ParseRange2();
                        arif.axpk--;
                        Builder.Set(obj, convertedY10.GetValue());
                        convertedY4 = (IRegion)ParseRule(Target, 42, TermRepeatStar);
                        obj5 = Builder.aezz(convertedY4);
                        Builder.Set(obj, obj5);
                        while (true)
                        {
                            int num3 = 2;
                            if (Target.GetIndex(1) == 98)
                            {
                                num3 = 1;
                            }
                            if (num3 != 1)
                            {
                                break;
                            }
                            ParseRule(Target, 98, aljx);
                        }
                        int num4 = 2;
                        num = Target.GetIndex(1);
                        // Uses the same term-start set as ParseAlternation. If no term-start value
                        // follows, the nested list is empty and only the 96 is required.
                        if (num >= 20 && num <= 21 || num >= 44 && num <= 45 || num == 50 || num == 60 || num == 79)
                        {
                            num4 = 1;
                        }
                        if (num4 == 1)
                        {
                            PushFollowSet(TermNestedBody);
                            convertedY11 = ParseTerm2();
                            arif.axpk--;
                            Builder.Set(obj, convertedY11.GetValue());
                            while (true)
                            {
                                // One more term is parsed only while LexicalRules returns 1.
                                // Otherwise the trailing 98 loop and the closing 96 end the case.
                                int num6 = LexicalRules.Match(Target);
                                if (num6 != 1)
                                {
                                    break;
                                }
                                while (true)
                                {
                                    int num5 = 2;
                                    if (Target.GetIndex(1) == 98)
                                    {
                                        num5 = 1;
                                    }
                                    if (num5 != 1)
                                    {
                                        break;
                                    }
                                    ParseRule(Target, 98, TermNestedSeparator);
                                }
                                convertedY5 = (IRegion)ParseRule(Target, 22, alka);
                                obj6 = Builder.aezz(convertedY5);
                                Builder.Set(obj, obj6);
                                while (true)
                                {
                                    int num7 = 2;
                                    if (Target.GetIndex(1) == 98)
                                    {
                                        num7 = 1;
                                    }
                                    if (num7 != 1)
                                    {
                                        break;
                                    }
                                    ParseRule(Target, 98, TermArrowSeparator);
                                }
                                PushFollowSet(TermArrowBody);
                                convertedY12 = ParseTerm2();
                                arif.axpk--;
                                Builder.Set(obj, convertedY12.GetValue());
                            }
                            while (true)
                            {
                                int num8 = 2;
                                if (Target.GetIndex(1) == 98)
                                {
                                    num8 = 1;
                                }
                                if (num8 != 1)
                                {
                                    break;
                                }
                                ParseRule(Target, 98, alkd);
                            }
                        }
                        // The closing 96 is required even when the nested list is empty.
                        ParseRule(Target, 96, alke);
                        break;
                    }

                case 5:
                    obj = Builder.GetNew();
                    PushFollowSet(alkf);
                    // The group is parsed through ParseGroup, with its own 60 and 94 and one
                    // declaration inside.
                    convertedY13 = ParseGroup();
                    arif.axpk--;
                    Builder.Set(obj, convertedY13.GetValue());
                    break;

                case 6:
                    obj = Builder.GetNew();
                    convertedY6 = (IRegion)ParseRule(Target, 45, alkg);
                    obj7 = Builder.aezz(convertedY6);
                    Builder.Set(obj, obj7);
                    break;

                case 7:
                    obj = Builder.GetNew();
                    convertedY7 = (IRegion)ParseRule(Target, 50, TermFiftyItem);
                    obj8 = Builder.aezz(convertedY7);
                    Builder.Set(obj, obj8);
                    break;

                case 8:
                    obj = Builder.GetNew();
                    convertedY8 = (IRegion)ParseRule(Target, 79, alki);
                    obj9 = Builder.aezz(convertedY8);
                    Builder.Set(obj, obj9);
                    break;
            }
            // A Source result outside 1 to 8 reaches this point with obj still null, because no
            // case set it.
            a.SetSecondTarget(Target.agwe(-1));
            a.SetValue(Builder.Release(obj));
            Builder.Assign(a.GetValue(), (IRegion)a.GetFirstTarget(), (IRegion)a.GetSecondTarget());
        }
        catch (ImageLoadException limitCheckException)
        {
            ReportException(limitCheckException);
            RecoverFromError(Target, limitCheckException);
            a.SetValue(Builder.Create(Target, (IRegion)a.GetFirstTarget(), Target.agwe(-1), limitCheckException));
        }
        return a;
    }

    private GrammarParser.RangeNode ParseRange2()
    {
        // Parses a range: one required 21, optionally followed by a second 21. For example, 21 21
        // takes both, while 21 45 takes only the first and leaves the 45 for the caller. The value
        // is built from aezz(90, ...).
        GrammarParser.RangeNode a = new GrammarParser.RangeNode();
        a.SetFirstTarget(Target.agwe(1));
        object obj = null;
        IRegion convertedY = null;
        IRegion convertedY2 = null;
        TokenSlot y = new TokenSlot(Builder, StringTable.GetString(1522987393));
        try
        {
            convertedY = (IRegion)ParseRule(Target, 21, RangeStartItem);
            y.Add(convertedY);
            int num = 2;
            // A single check on the first value decides whether to take the second 21. At most two
            // are taken, so a third 21 is left for the caller.
            if (Target.GetIndex(1) == 21)
            {
                num = 1;
            }
            if (num == 1)
            {
                convertedY2 = (IRegion)ParseRule(Target, 21, alkk);
                y.Add(convertedY2);
            }
            a.SetValue(obj);
            new ConvertingValueProvider(Builder, StringTable.GetString(1522988189), a.GetValue());
            obj = Builder.GetNew();
            Builder.Set(obj, Builder.aezz(90, StringTable.GetString(1522989057)));
            a.SetValue(obj);
            a.SetValue(obj);
            a.SetSecondTarget(Target.agwe(-1));
            a.SetValue(Builder.Release(obj));
            Builder.Assign(a.GetValue(), (IRegion)a.GetFirstTarget(), (IRegion)a.GetSecondTarget());
        }
        catch (ImageLoadException limitCheckException)
        {
            ReportException(limitCheckException);
            RecoverFromError(Target, limitCheckException);
            a.SetValue(Builder.Create(Target, (IRegion)a.GetFirstTarget(), Target.agwe(-1), limitCheckException));
        }
        return a;
    }

    private GrammarParser.IdentifierNode ParseIdentifierRef()
    {
        // Parses an identifier reference: a single 105, wrapped by aezz and attached to a new
        // value. ParseDeclaration calls it only after seeing a 105 as the first value.
        GrammarParser.IdentifierNode a = new GrammarParser.IdentifierNode();
        a.SetFirstTarget(Target.agwe(1));
        object obj = null;
        IRegion convertedY = null;
        object obj2 = null;
        try
        {
            obj = Builder.GetNew();
            convertedY = (IRegion)ParseRule(Target, 105, alkl);
            obj2 = Builder.aezz(convertedY);
            Builder.Set(obj, obj2);
            a.SetSecondTarget(Target.agwe(-1));
            a.SetValue(Builder.Release(obj));
            Builder.Assign(a.GetValue(), (IRegion)a.GetFirstTarget(), (IRegion)a.GetSecondTarget());
        }
        catch (ImageLoadException limitCheckException)
        {
            // On failure, the returned node carries the error value from Create, so the caller in
            // ParseDeclaration still attaches a value.
            ReportException(limitCheckException);
            RecoverFromError(Target, limitCheckException);
            a.SetValue(Builder.Create(Target, (IRegion)a.GetFirstTarget(), Target.agwe(-1), limitCheckException));
        }
        return a;
    }

}
