/*
 * Rebuilds an expression tree from a binary formula token stream; each visitor handler method
 * deals with one token kind. Operand handlers take reader.btxr() before and after a reader call
 * and push that span as an expression, while operator and function handlers pop their operands and
 * push the combined node. Attribute tokens handled by IsSorted store pendingFlags and
 * pendingCount, which the next push consumes and resets to zero. At the end PeekOperand expects
 * exactly one expression on the stack, and BuildOutput hands it to the FormulaParser to compile
 * back to bytes.
 */
using System;
using System.Collections;
using System.Text;

/// <summary>
/// Base class that reads formula tokens into an expression stack.
/// </summary>
internal class FunctionBase : Visitor, IFeatureFlags
{
    /// <summary>
    /// Receives state changes and error reports and compiles the final expression.
    /// </summary>
    protected readonly FormulaParser emitter;
    protected readonly BinaryReader2 reader;
    /// <summary>
    /// Token bytes that spans and function arguments are sliced from, at offsets taken from
    /// reader.btxr().
    /// </summary>
    protected byte[] code;
    /// <summary>
    /// Holds Expression2 or StackEntry objects; the top is the most recent operand or result.
    /// </summary>
    protected Stack stack;
    /// <summary>
    /// Set by attribute tokens in IsSorted; when non-zero it is applied through ElementAt to the
    /// next pushed expression and then cleared.
    /// </summary>
    internal int pendingFlags;
    /// <summary>
    /// Built up to 32 bits by IsSorted one byte at a time, consumed by IsPrivateFlag or
    /// ApplyPendingFlags, then cleared.
    /// </summary>
    internal int pendingCount;
    private byte[] payload;

    /// <summary>
    /// Starts with an empty stack and no pending state.
    /// </summary>
    internal FunctionBase(BinaryReader2 reader, FormulaParser complier)
    {
        this.reader = reader;
        emitter = complier;
        stack = new Stack();
    }

    public virtual void ResetState()
    {
    }

    /// <summary>
    /// Returns null here; derived classes can override it.
    /// </summary>
    public virtual byte[] BuildBytes(bool withPtgNoop)
    {
        return null;
    }

    /// <summary>
    /// Returns formula data.
    /// </summary>
    public byte[] BuildOutput(bool withPtgNoop)
    {
        // Compiles whatever PeekOperand yields, so a malformed stack compiles ErrorValue.aell
        // instead.
        return emitter.CompileToBytes(PeekOperand(), null, withPtgNoop);
    }

    /// <summary>
    /// A well-formed stream leaves exactly one expression. With zero or several, a message is
    /// reported through emitter.bkyk and ErrorValue.aell is returned. The stack is only peeked,
    /// never popped.
    /// </summary>
    public Expression2 PeekOperand()
    {
        Expression2 valueObject;

        if (stack.Count > 1)
        {
            emitter.bkyk(StringPool.Lookup(-187804344));
            valueObject = ErrorValue.aell;
        }
        else if (stack.Count < 1)
        {
            emitter.bkyk(StringPool.Lookup(-187804387));
            valueObject = ErrorValue.aell;
        }
        else
        {
            valueObject = (Expression2)stack.Peek();
        }
        return valueObject;
    }

    /// <summary>
    /// Stores the worksheet on emitter.bkyd and reports true in every case.
    /// </summary>
    public override bool SetOptions(Worksheet3 ui)
    {
        emitter.bkyd = ui;
        return true;
    }

    /// <summary>
    /// Maps each Context2 value to the matching emitter call; any other value returns false without
    /// touching the emitter.
    /// </summary>
    public override bool DispatchOpCode(Context2 anNode)
    {
        switch (anNode)
        {
            case Context2.Reset: emitter.ResetFormulaState(); break;
            case Context2.Prefix: emitter.BeginPrefix(); break;
            case Context2.Operand: emitter.BeginOperand(); break;
            case Context2.Range: emitter.BeginRange(); break;
            case Context2.Function: emitter.BeginFunction(); break;
            case Context2.Argument: emitter.BeginArgument(); break;
            case Context2.End: emitter.EndFormulaState(); break;
            case Context2.String: emitter.BeginString(); break;
            case Context2.Error: emitter.BeginError(); break;
            case Context2.Number: emitter.BeginNumber(); break;
            case Context2.Boolean: emitter.BeginBoolean(); break;
            case Context2.Array: emitter.BeginArray(); break;
            case Context2.Flush: emitter.bkyi(); break;
            default: return false;
        }
        return true;
    }

    public override byte[] PayloadBytes
    {
        get
        {
            return this.payload;
        }
    }

    public override bool HasPayload
    {
        get
        {
            return true;
        }
    }

    public override EvalContext2 Emitter
    {
        get
        {
            return emitter;
        }
    }

    /// <summary>
    /// A non-zero pendingFlags replaces the expression with a.ElementAt(pendingFlags) and is then
    /// reset, so it affects only this one operand.
    /// </summary>
    internal virtual void PushOperand(Expression2 a)
    {
        if (pendingFlags != 0)
        {
            stack.Push(a.ElementAt(pendingFlags));
            pendingFlags = 0;
        }
        else
        {
            stack.Push(a);
        }
    }

    /// <summary>
    /// Same as PushOperand, but the result is wrapped in a StackEntry tagged with id.
    /// </summary>
    internal virtual void PushTagged(byte id, Expression2 a)
    {
        if (pendingFlags != 0)
        {
            stack.Push(new StackEntry(id, a.ElementAt(pendingFlags)));
            pendingFlags = 0;
        }
        else
        {
            stack.Push(new StackEntry(id, a));
        }
    }

    /// <summary>
    /// The reader call moves btxr(), and the difference is the span length handed to
    /// ValueFactory3.bpdr. Unlike most operand handlers, this one and IsVisible return true and
    /// ignore pendingFlags.
    /// </summary>
    public virtual bool IsEnabled()
    {
        int i = reader.btxr();
        reader.IsEnabled();
        stack.Push(ValueFactory3.bpdr(code, i, reader.btxr() - i));
        return true;
    }

    public virtual bool IsVisible()
    {
        int i = reader.btxr();
        reader.IsVisible();
        stack.Push(ValueFactory3.bpdr(code, i, reader.btxr() - i));
        return true;
    }

    /// <summary>
    /// Pops the right operand first because it is on top: with A pushed before B, the node gets
    /// left A and right B. With fewer than two entries it returns true and changes nothing, not
    /// even the reader. On success it calls reader.btxu(1) and returns false.
    /// </summary>
    internal virtual bool ApplyBinary(FilterNode op)
    {
        if (stack.Count < 2)
            return true;
        op.SetRight((Expression2)stack.Pop());
        op.SetLeft((Expression2)stack.Pop());
        if (pendingFlags != 0)
        {
            stack.Push(op.ElementAt(pendingFlags));
            pendingFlags = 0;
        }
        else
        {
            stack.Push(op);
        }
        reader.btxu(1);
        return false;
    }

    /// <summary>
    /// This and the following handlers up to IsArchived differ only in the FilterNode factory
    /// passed to ApplyBinary.
    /// </summary>
    public virtual bool IsLocked()
    {
        return ApplyBinary(FilterNode.CreateOrNode());
    }

    public virtual bool IsSelected()
    {
        return ApplyBinary(FilterNode.CreateOptionalNode());
    }

    public virtual bool IsHidden()
    {
        return ApplyBinary(FilterNode.CreateEqualityNode());
    }

    public virtual bool IsFixed()
    {
        return ApplyBinary(FilterNode.CreateNotNode());
    }

    public virtual bool IsReadOnly()
    {
        return ApplyBinary(FilterNode.CreateConcatNode());
    }

    public virtual bool IsExpanded()
    {
        return ApplyBinary(FilterNode.CreateAndNode());
    }

    public virtual bool IsCollapsed()
    {
        return ApplyBinary(FilterNode.CreateContainsNode());
    }

    public virtual bool IsPinned()
    {
        return ApplyBinary(FilterNode.CreateStartsNode());
    }

    public virtual bool IsActive()
    {
        return ApplyBinary(FilterNode.CreateGreaterNode());
    }

    public virtual bool IsDefault()
    {
        return ApplyBinary(FilterNode.CreateRangeNode());
    }

    public virtual bool IsRequired()
    {
        return ApplyBinary(FilterNode.CreateDescendantNode());
    }

    public virtual bool IsOptional()
    {
        return ApplyBinary(FilterNode.CreateEndsNode());
    }

    public virtual bool IsVerified()
    {
        return ApplyBinary(FilterNode.CreateChildNode());
    }

    public virtual bool IsPublished()
    {
        return ApplyBinary(FilterNode.CreateRepeatNode());
    }

    public virtual bool IsArchived()
    {
        return ApplyBinary(FilterNode.CreateChoiceNode());
    }

    /// <summary>
    /// Unary form of ApplyBinary: it needs one stack entry, otherwise it returns true and changes
    /// nothing.
    /// </summary>
    internal virtual bool ApplyUnary(TextDecorator op)
    {
        if (stack.Count < 1)
            return true;
        op.SetInner((Expression2)stack.Pop());
        if (pendingFlags != 0)
        {
            stack.Push(op.ElementAt(pendingFlags));
            pendingFlags = 0;
        }
        else
        {
            stack.Push(op);
        }
        reader.btxu(1);
        return false;
    }

    public virtual bool IsDeleted()
    {
        return ApplyUnary(TextDecorator.CreateMarkerVariant());
    }

    public virtual bool IsDraft()
    {
        return ApplyUnary(TextDecorator.CreateCloseVariant());
    }

    public virtual bool IsShared()
    {
        return ApplyUnary(TextDecorator.CreateOpenVariant());
    }

    /// <summary>
    /// Works like ApplyUnary with a CastOp, but first hands any pendingCount to op.bbal and clears
    /// it, then applies pendingFlags as usual.
    /// </summary>
    public virtual bool IsPrivateFlag()
    {
        if (stack.Count < 1)
            return true;
        CastOp op = new CastOp();
        op.SetInner((Expression2)stack.Pop());
        if (pendingCount != 0)
        {
            op.bbal(pendingCount);
            pendingCount = 0;
        }
        if (pendingFlags != 0)
        {
            stack.Push(op.ElementAt(pendingFlags));
            pendingFlags = 0;
        }
        else
        {
            stack.Push(op);
        }
        reader.btxu(1);
        return false;
    }

    /// <summary>
    /// Pushes the shared EmptyArgument.bvat instance, or its ElementAt form when pendingFlags is
    /// set; no stack entries are needed.
    /// </summary>
    public virtual bool IsMarked()
    {
        if (pendingFlags != 0)
        {
            stack.Push(EmptyArgument.bvat.ElementAt(pendingFlags));
            pendingFlags = 0;
        }
        else
        {
            stack.Push(EmptyArgument.bvat);
        }
        reader.btxu(1);
        return false;
    }

    /// <summary>
    /// tokclass is the btxr() value from before the reader consumed the token; the span runs from
    /// there to the current btxr().
    /// </summary>
    internal virtual void PushSpan(int tokclass)
    {
        Expression2 t = ValueFactory3.bpdr(code, tokclass, reader.btxr() - tokclass);
        if (pendingFlags != 0)
        {
            t = t.ElementAt(pendingFlags);
            pendingFlags = 0;
        }
        stack.Push(t);
    }

    /// <summary>
    /// Adds a second range, from first to the current btxs(), which is passed to bpdr alongside the
    /// main span.
    /// </summary>
    internal virtual void PushSpanWithLength(int tokenClassIndex, int first)
    {
        Expression2 t = ValueFactory3.bpdr(code, tokenClassIndex, reader.btxr() - tokenClassIndex, first, reader.btxs() - first);
        if (pendingFlags != 0)
        {
            t = t.ElementAt(pendingFlags);
            pendingFlags = 0;
        }
        stack.Push(t);
    }

    public virtual bool IsCached()
    {
        int i = reader.btxr();
        reader.IsCached();
        PushSpan(i);
        return false;
    }

    /// <summary>
    /// When the byte after the token is 0x19, btxs() is compared before and after reader.btxu(). If
    /// it grew, the extra range is included through PushSpanWithLength; otherwise a plain span is
    /// pushed. Any other byte goes through reader.btxv() first.
    /// </summary>
    public virtual bool IsIndexed()
    {
        int i = reader.btxr();
        if (code[i + 1] == 0x19)
        {
            int first = reader.btxs();
            reader.btxu();
            if (reader.btxs() > first)
                PushSpanWithLength(i, first);
            else
                PushSpan(i);
        }
        else
        {
            reader.btxv();
            PushSpan(i);
        }
        return false;
    }

    /// <summary>
    /// Reads a byte with btya() after reader.btxu(1). 0x10 wraps the top of the stack in the
    /// function from FunctionInfo4.bupf(4). 0x40 and 0x41 read a sub-type byte and a value byte
    /// into the pending state. 0x04 calls btxu(-1) then btxx(), and anything else calls btxu(3).
    /// Every path returns false.
    /// </summary>
    public virtual bool IsSorted()
    {
        reader.btxu(1);
        byte at = reader.btya();

        if (at == 0x10)
        {
            stack.Push(FunctionToken.CreateFunction(FunctionInfo4.bupf(4), new Expression2[] { (Expression2)stack.Pop() }, emitter));

            reader.btxu(3);
        }
        else if (at == 0x40 || at == 0x41)
        {
            // 0x41 here, and 0x01 in the final branch, also set emitter.IsInString.
            if (at == 0x41)
                emitter.IsInString = true;

            reader.btxu(1);
            at = reader.btya();
            //Skip type
            reader.btxu(1);

            // Sub-types 0x00 and 0x06 fill the low byte of pendingFlags, and 0x01 fills its second
            // byte. Sub-types 0x02 to 0x05 fill pendingCount bytes 0 to 3. For example, 0x02 with
            // value 0x34 followed by 0x03 with 0x12 leaves pendingCount at 0x1234. Values are ORed
            // in, so they accumulate until a push clears them, and other sub-types change nothing.
            switch (at)
            {
                case 0x00:
                case 0x06:
                    pendingFlags |= reader.btya(); break;
                case 0x01:
                    pendingFlags |= (reader.btya() << 0x08); break;
                case 0x02:
                    pendingCount |= reader.btya(); break;
                case 0x03:
                    pendingCount |= (reader.btya() << 0x08); break;
                case 0x04:
                    pendingCount |= (reader.btya() << 0x10); break;
                case 0x05:
                    pendingCount |= (reader.btya() << 0x18); break;
            }
            reader.btxu(1);
        }
        else if (at == 0x04)
        {
            reader.btxu(-1);
            reader.btxx();
        }
        else
        {
            if (at == 0x01)
                emitter.IsInString = true;

            reader.btxu(3);
        }
        return false;
    }

    public virtual bool IsFiltered()
    {
        int i = reader.btxr();
        reader.IsFiltered();
        PushSpan(i);
        return false;
    }

    public virtual bool IsGrouped()
    {
        int i = reader.btxr();
        reader.IsGrouped();
        PushSpan(i);
        return false;
    }

    public virtual bool IsExported()
    {
        int i = reader.btxr();
        reader.IsExported();
        PushSpan(i);
        return false;
    }

    public virtual bool IsImported()
    {
        int i = reader.btxr();
        reader.IsImported();
        PushSpan(i);
        return false;
    }

    public virtual bool IsLinked()
    {
        int i = reader.btxr();
        reader.IsLinked();
        PushSpan(i);
        return false;
    }

    /// <summary>
    /// pendingCount is applied with SetFlags before pendingFlags selects an element. Both are
    /// cleared, so the next function starts with no pending state.
    /// </summary>
    internal virtual Expression2 ApplyPendingFlags(FunctionToken xlFunc)
    {
        if (pendingCount != 0)
        {
            xlFunc.SetFlags(pendingCount);
            pendingCount = 0;
        }
        if (pendingFlags != 0)
        {
            int type = pendingFlags;
            pendingFlags = 0;
            return xlFunc.ElementAt(type);
        }
        return xlFunc;
    }

    /// <summary>
    /// Prefix written into the diagnostic messages below; derived classes can override it.
    /// </summary>
    internal virtual string DescribeSelf()
    {
        return StringPool.Lookup(-187804208);
    }

    /// <summary>
    /// Hook called on each failure path of IsEmbedded and IsCompressed just before they return
    /// true; it is empty here.
    /// </summary>
    internal virtual void OnInvalid()
    {
    }

    /// <summary>
    /// Tags the call with the byte from reader.btya() inside a StackEntry.
    /// </summary>
    internal virtual void PushCall(FunctionInfo4 f, Expression2[] op)
    {
        stack.Push(new StackEntry(reader.btya(), ApplyPendingFlags(FunctionToken.CreateFunction(f, op, emitter))));
    }

    internal virtual void PushCallAlt(FunctionInfo4 f, Expression2[] op)
    {
        stack.Push(new StackEntry(reader.btya(), ApplyPendingFlags(FunctionToken.CreateFunction(f, op, emitter))));
    }

    /// <summary>
    /// Pops numinstack entries from the last slot down so argument order is kept: with A, B, C on
    /// the stack (C on top) and 2 arguments, operands is [B, C]. No count check is made here;
    /// IsCompressed checks before calling.
    /// </summary>
    internal virtual void PopAndCall(FunctionInfo4 f, int numinstack)
    {
        Expression2[] operands = new Expression2[numinstack];
        if (numinstack > 0)
        {
            for (int i = --numinstack; i > -1; i--)
            {
                operands[i] = (Expression2)stack.Pop();
            }
        }
        PushCallAlt(f, operands);
    }

    /// <summary>
    /// Pops arguments the same way, then builds the node from code at offset idx with
    /// FunctionToken.CreateArray, passing 4.
    /// </summary>
    internal virtual void PushSpanCall(int numinstack, int idx)
    {
        Expression2[] operands = new Expression2[numinstack];
        if (numinstack > 0)
        {
            for (int i = --numinstack; i > -1; i--)
            {
                operands[i] = (Expression2)stack.Pop();
            }
        }
        stack.Push(ApplyPendingFlags(FunctionToken.CreateArray(code, idx, 4, operands)));
    }

    internal virtual void PushIndexedCall(int numinstack, int idx)
    {
        Expression2[] operands = new Expression2[numinstack];
        if (numinstack > 0)
        {
            for (int i = --numinstack; i > -1; i--)
            {
                operands[i] = (Expression2)stack.Pop();
            }
        }
        stack.Push(ApplyPendingFlags(FunctionToken.CreateArray(code, idx, 4, operands)));
    }

    /// <summary>
    /// Reads a 16-bit function id from the two bytes after the token with BitConverter and pops as
    /// many operands as func.bupc().pbj() gives. An unknown id, or too few stack entries, logs when
    /// ErrorLogger.bxtg() is true, calls OnInvalid and returns true without touching the stack. On
    /// success it pushes the call and calls reader.btxu(3).
    /// </summary>
    public virtual bool IsEmbedded()
    {
        ushort idx = BitConverter.ToUInt16(code, reader.btxr() + 1);
        FunctionInfo4 func = FunctionInfo4.bupf(idx);
        if (func == null)
        {
            if (ErrorLogger.bxtg())
            {
                StringBuilder sb = new StringBuilder();
                sb.Append('[');
                sb.Append(DescribeSelf());
                sb.Append(StringPool.Lookup(-187804255));
                sb.Append(idx);
                sb.Append(']');

                emitter.bkyk(sb);
                ErrorLogger.bxtg(sb.ToString());
            }
            OnInvalid();
            return true;
        }

        int numint = func.bupc().pbj();
        if (stack.Count < numint)
        {
            if (ErrorLogger.bxtg())
            {
                StringBuilder sb = new StringBuilder();
                sb.Append('[');
                sb.Append(DescribeSelf());
                sb.Append(StringPool.Lookup(-187804288));
                sb.Append(func.bupa());
                sb.Append(StringPool.Lookup(-187803000));
                sb.Append(numint);
                sb.Append(StringPool.Lookup(-187802259));
                sb.Append(stack.Count);
                emitter.bkyk(sb);
                ErrorLogger.bxtg(sb.ToString());
            }
            OnInvalid();
            return true;
        }

        Expression2[] operands = new Expression2[numint];
        if (numint > 0)
        {
            for (int i = --numint; i > -1; i--)
            {
                operands[i] = (Expression2)stack.Pop();
            }
        }
        PushCall(func, operands);
        reader.btxu(3);
        return false;
    }

    /// <summary>
    /// Byte idx+1 holds the argument count, and bytes idx+2 and idx+3 hold the function id. The
    /// stack count check comes before every branch below.
    /// </summary>
    public virtual bool IsCompressed()
    {
        int idx = reader.btxr();
        byte nargs = code[idx + 1];
        ushort fid = BitConverter.ToUInt16(code, idx + 2);
        if (stack.Count < nargs)
        {
            if (ErrorLogger.bxtg())
            {
                StringBuilder sb = new StringBuilder();
                sb.Append('[');
                sb.Append(DescribeSelf());
                sb.Append(StringPool.Lookup(-187804573));
                sb.Append(fid);
                sb.Append(StringPool.Lookup(-187802313));
                sb.Append(nargs);
                sb.Append(StringPool.Lookup(-187802259));
                sb.Append(stack.Count);
                emitter.bkyk(sb);
                ErrorLogger.bxtg(sb.ToString());
            }
            OnInvalid();
            return true;
        }

        // 0xFF goes to PushSpanCall and an id with bit 15 set goes to PushIndexedCall. Other ids
        // are looked up by their low 15 bits: 0x8005 is indexed, while 0x0005 looks up function 5.
        if (fid == 0xFF)
        {
            PushSpanCall(nargs, idx);
        }
        else if ((fid & 0x8000) != 0)
        {
            PushIndexedCall(nargs, idx);
        }
        else
        {
            FunctionInfo4 func = FunctionInfo4.bupf(fid & 0x7FFF);
            if (func == null)
            {
                if (ErrorLogger.bxtg())
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append('[');
                    sb.Append(DescribeSelf());
                    sb.Append(StringPool.Lookup(-187804255));
                    sb.Append(fid);
                    sb.Append(']');
                    emitter.bkyk(sb);
                    ErrorLogger.bxtg(sb.ToString());
                }
                OnInvalid();
                return true;
            }
            PopAndCall(func, nargs);
        }
        // Reached only when the call was built.
        reader.btxu(4);
        return false;
    }

    public virtual bool IsEncrypted()
    {
        int i = reader.btxr();
        reader.IsEncrypted();
        PushSpan(i);
        return false;
    }

    public virtual bool IsSigned()
    {
        int i = reader.btxr();
        reader.IsSigned();
        PushSpan(i);
        return false;
    }

    public virtual bool IsTrusted()
    {
        int i = reader.btxr();
        reader.IsTrusted();
        PushSpan(i);
        return false;
    }

    /// <summary>
    /// This handler and the next three call the reader and push nothing, as do IsScaled and
    /// IsRotated.
    /// </summary>
    public virtual bool IsAligned()
    {
        reader.IsAligned();
        return false;
    }

    public virtual bool IsWrapped()
    {
        reader.IsWrapped();
        return false;
    }

    public virtual bool IsBordered()
    {
        reader.IsBordered();
        return false;
    }

    public virtual bool IsTabbed()
    {
        reader.IsTabbed();
        return false;
    }

    /// <summary>
    /// Same steps as PushSpan, written inline.
    /// </summary>
    public virtual bool IsSpelled()
    {
        int i = reader.btxr();
        reader.IsSpelled();
        Expression2 t = ValueFactory3.bpdr(code, i, reader.btxr() - i);
        if (pendingFlags != 0)
        {
            t = t.ElementAt(pendingFlags);
            pendingFlags = 0;
        }
        stack.Push(t);
        return false;
    }

    public virtual bool IsNumbered()
    {
        int i = reader.btxr();
        reader.IsNumbered();
        PushSpan(i);
        return false;
    }

    public virtual bool IsGlobal()
    {
        int i = reader.btxr();
        reader.IsGlobal();
        PushSpan(i);
        return false;
    }

    public virtual bool IsLocal()
    {
        int i = reader.btxr();
        reader.IsLocal();
        PushSpan(i);
        return false;
    }

    public virtual bool IsScaled()
    {
        reader.IsScaled();
        return false;
    }

    public virtual bool IsRotated()
    {
        reader.IsRotated();
        return false;
    }

    public virtual bool IsTransparent()
    {
        int i = reader.btxr();
        reader.IsTransparent();
        PushSpan(i);
        return false;
    }

    public virtual bool IsOutlined()
    {
        int i = reader.btxr();
        reader.IsOutlined();
        PushSpan(i);
        return false;
    }

    public virtual bool IsShadowed()
    {
        int i = reader.btxr();
        reader.IsShadowed();
        PushSpan(i);
        return false;
    }

    public virtual bool IsMirrored()
    {
        int i = reader.btxr();
        reader.IsMirrored();
        PushSpan(i);
        return false;
    }

    public virtual bool IsInverted()
    {
        int i = reader.btxr();
        reader.IsInverted();
        PushSpan(i);
        return false;
    }

    /// <summary>
    /// Returns true here; derived classes can override it.
    /// </summary>
    public virtual bool IsDirty() { return true; }
}
