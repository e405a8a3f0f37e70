/*
 * Base for a token-driven parser that reports errors, recovers from them and memoizes rules,
 * keeping all of this in one ParserState that callers may pass in. ParseRule matches one expected
 * token; on a mismatch it throws or resolves the mismatch through ResolveMismatch, which either
 * treats the next token as extra or uses IsInFollowSet to carry on. Errors are counted and
 * reported through ReportException, LogError, BuildErrorMessage and EmitMessage. PushFollowSet
 * builds the stack in state.Slots that BuildFollowSet walks during recovery, and LookupMemo,
 * TryUseMemo and StoreMemo share the per-rule tables in state.Dictionaries.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

internal abstract class ParserBase
{
    /// <summary>
    /// Index 1 is tested with zek and added with qpa in IsInFollowSet and BuildFollowSet.
    /// </summary>
    private const int EndOfRuleToken = 1;
    /// <summary>
    /// StoreMemo writes this value when state.IsNested is set. LookupMemo returns -1 for a missing
    /// entry, so the two cases can be told apart.
    /// </summary>
    private const int MemoRuleFailed = -2;
    protected internal ParserState state;
    public abstract IIndexProvider GetTokenSource();
    public abstract string Name { get; }
    public ParserBase()
    {
        this.state = new ParserState();
    }

    /// <summary>
    /// A null table gets a fresh ParserState, so state is non-null once construction ends.
    /// </summary>
    public ParserBase(ParserState table)
    {
        if (table == null)
        {
            table = new ParserState();
        }
        this.state = table;
    }

    /// <summary>
    /// GetCallStackNames leaves out frames of a method with this name.
    /// </summary>
    public static readonly string SkippedMethodName = StringTable.GetString(1522931498);
    public virtual void OnLevelEntered(int rule)
    {
    }

    public virtual void OnLevelChanged(int rule, bool quick)
    {
    }

    /// <summary>
    /// Returns state.axpp. ParseRule treats any positive value as a reason to set IsNested instead
    /// of throwing.
    /// </summary>
    public int GetRecoveryDepth()
    {
        return this.state.axpp;
    }

    /// <summary>
    /// Empties the follow-set stack (FirstSlotIndex -1 means empty), clears the index
    /// RecoverFromError last recorded, the flags and the counters, and drops every memo table while
    /// keeping the Dictionaries array itself.
    /// </summary>
    public virtual void ResetState()
    {
        if (state == null)
        {
            return;
        }
        state.FirstSlotIndex = -1;
        state.axpl = false;
        state.SecondSlotIndex = -1;
        state.IsNested = false;
        state.axpo = 0;
        state.axpp = 0;
        for (int i = 0; state.Dictionaries != null && i < state.Dictionaries.Length; i++)
        {
            state.Dictionaries[i] = null;
        }
    }
    /// <summary>
    /// Expects the token ruleIndex at lookahead 1. ReadValue is called before the check, so its
    /// result is what a match returns.
    /// </summary>
    public virtual object ParseRule(IIndexProvider input, int ruleIndex, GrammarSymbol predicate)
    {
        object localctx = ReadValue(input);
        // On a match, input.Reset() is called and both axpl and IsNested are cleared, which lets
        // ReportException count the next error again.
        if (input.GetIndex(1) == ruleIndex)
        {
            input.Reset();
            state.axpl = false;
            state.IsNested = false;
            return localctx;
        }
        // While axpp is positive, a mismatch only sets IsNested and returns the value read, with
        // no exception and no report.
        if (state.axpp > 0)
        {
            state.IsNested = true;
            return localctx;
        }
        // The base ThrowMismatch throws in every branch, so the ResolveMismatch call below runs
        // only when an override returns normally.
        ThrowMismatch(input, ruleIndex, predicate);
        localctx = ResolveMismatch(input, ruleIndex, predicate);
        return localctx;
    }

    /// <summary>
    /// Does the same bookkeeping as a successful match in ParseRule, without checking the token.
    /// </summary>
    public virtual void Advance(IIndexProvider input)
    {
        state.axpl = false;
        state.IsNested = false;
        input.Reset();
    }

    /// <summary>
    /// Looks two tokens ahead. ResolveMismatch and ThrowMismatch read a true result as one extra
    /// token in front of the expected one.
    /// </summary>
    public static bool IsNextToken(IIndexProvider input, int ruleIndex)
    {
        return input.GetIndex(2) == ruleIndex;
    }

    /// <summary>
    /// A null predicate gives false. When predicate.zek(EndOfRuleToken) is true, predicate is first
    /// combined through zeg with the continuation set from the stack, and qpa(EndOfRuleToken) is
    /// applied if the stack is not empty. The result is true when zek holds for the next token or
    /// for EndOfRuleToken.
    /// </summary>
    public bool IsInFollowSet(IIndexProvider input, GrammarSymbol predicate)
    {
        if (predicate == null)
        {
            return false;
        }
        if (predicate.zek(EndOfRuleToken))
        {
            GrammarSymbol recognizedTokens = GetContinuationSet();
            predicate = predicate.zeg(recognizedTokens);
            if (state.FirstSlotIndex >= 0)
            {
                predicate.qpa(EndOfRuleToken);
            }
        }
        if (predicate.zek(input.GetIndex(1)) || predicate.zek(EndOfRuleToken))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Only the first error after a match is counted and logged. axpl stays set until ParseRule or
    /// Advance clears it, so later calls return early; for example, three mismatches in a row raise
    /// axpo by one.
    /// </summary>
    public virtual void ReportException(ImageLoadException ex)
    {
        if (this.state.axpl)
        {
            return;
        }
        this.state.axpo++;
        state.axpl = true;
        LogError(GetTokenNames(), ex);
    }

    public virtual void LogError(string[] tokenNames, ImageLoadException ex)
    {
        // Joins the location and the message with a StringTable separator and passes the line to
        // EmitMessage, which does nothing unless overridden.
        string position = DescribeLocation(ex);
        string msg = BuildErrorMessage(ex, tokenNames);
        EmitMessage(position + StringTable.GetString(1522931482) + msg);
    }

    /// <summary>
    /// Starts from e.Message and replaces it according to the first matching exception type below;
    /// unknown types keep e.Message. Any token index other than LayoutConstants.Unset indexes
    /// tokenNames, so tokenNames must then be non-null and long enough, and the base GetTokenNames
    /// returns null.
    /// </summary>
    public virtual string BuildErrorMessage(ImageLoadException e, string[] tokenNames)
    {
        string msg = e.Message;
        if (e is NumberedNode)
        {
            NumberedNode noViableAlt = (NumberedNode)e;
            string symbolName;
            if (noViableAlt.GetIndex() == LayoutConstants.Unset)
            {
                symbolName = StringTable.GetString(1522931458);
            }
            else
            {
                symbolName = tokenNames[noViableAlt.GetIndex()];
            }
            msg = StringTable.GetString(1522931700) + QuoteToken(noViableAlt.GetContainer()) + StringTable.GetString(1522931692) + symbolName;
        }
        else if (e is TaggedElement)
        {
            TaggedElement inputMismatch = (TaggedElement)e;
            string symbolName;
            if (inputMismatch.GetIndex() == LayoutConstants.Unset)
            {
                symbolName = StringTable.GetString(1522931458);
            }
            else
            {
                symbolName = tokenNames[inputMismatch.GetIndex()];
            }
            msg = StringTable.GetString(1522931678) + symbolName + StringTable.GetString(1522931663) + QuoteToken(e.GetLocation());
        }
        else if (e is NumberedEntry)
        {
            NumberedEntry fpe = (NumberedEntry)e;
            string symbolName;
            if (fpe.GetIndex() == LayoutConstants.Unset)
            {
                symbolName = StringTable.GetString(1522931458);
            }
            else
            {
                symbolName = tokenNames[fpe.GetIndex()];
            }
            msg = StringTable.GetString(1522931632) + QuoteToken(e.GetLocation()) + StringTable.GetString(1522931692) + symbolName;
        }
        else if (e is RankedItem)
        {
            RankedItem mte = (RankedItem)e;
            string symbolName;
            if (mte.Rank == LayoutConstants.Unset)
            {
                symbolName = StringTable.GetString(1522931458);
            }
            else
            {
                symbolName = tokenNames[mte.Rank];
            }
            msg = StringTable.GetString(1522931624) + (mte.GetKey() != null ? mte.GetKey().ToString() : string.Empty) + StringTable.GetString(1522931692) + symbolName;
        }
        else if (e is LabeledSpan)
        {
            LabeledSpan wx = (LabeledSpan)e;
            msg = StringTable.GetString(1522931599) + QuoteToken(e.GetLocation());
        }
        else if (e is IndexedItem)
        {
            IndexedItem ifa = (IndexedItem)e;
            msg = StringTable.GetString(1522931285) + QuoteToken(e.GetLocation());
        }
        else if (e is ContextualElement)
        {
            // ContextualElement and RasterSignatureDescriptor produce the same message, built from
            // the location and their owner field.
            ContextualElement fp = (ContextualElement)e;
            msg = StringTable.GetString(1522931632) + QuoteToken(e.GetLocation()) + StringTable.GetString(1522931241) + fp.owner;
        }
        else if (e is RasterSignatureDescriptor)
        {
            RasterSignatureDescriptor fp = (RasterSignatureDescriptor)e;
            msg = StringTable.GetString(1522931632) + QuoteToken(e.GetLocation()) + StringTable.GetString(1522931241) + fp.owner;
        }
        else if (e is NamedPair)
        {
            // This message is built from the pair's Name and Value alone; the location is not
            // used.
            NamedPair ice = (NamedPair)e;
            msg = StringTable.GetString(1522931207) + ice.Name + StringTable.GetString(1522931211) + ice.Value + StringTable.GetString(1522931436);
        }
        return msg;
    }
    public int GetErrorCount()
    {
        return this.state.axpo;
    }

    /// <summary>
    /// Builds the text from the exception's line and column, each after its own StringTable prefix.
    /// </summary>
    public virtual string DescribeLocation(ImageLoadException e)
    {
        return StringTable.GetString(1522931415) + e.GetLine() + StringTable.GetString(1522931419) + e.GetColumn();
    }

    /// <summary>
    /// Uses the token's name. A nameless token gets a fixed text when its tag is Unset, otherwise
    /// its tag between two table strings. Three replacements then run in order, and the result is
    /// wrapped on both sides in the same delimiter that Quoter.Quote uses.
    /// </summary>
    public virtual string QuoteToken(IRegion token)
    {
        string s = token.GetName();
        if (s == null)
        {
            if (token.GetTag() == LayoutConstants.Unset)
            {
                s = StringTable.GetString(1522931395);
            }
            else
            {
                s = StringTable.GetString(1522931383) + token.GetTag() + StringTable.GetString(1522931391);
            }
        }
        s = s.Replace(StringTable.GetString(1522931367), StringTable.GetString(1522931375));
        s = s.Replace(StringTable.GetString(1522931345), StringTable.GetString(1522931353));
        s = s.Replace(StringTable.GetString(1522931331), StringTable.GetString(1522931339));
        return StringTable.GetString(1522931961) + s + StringTable.GetString(1522931961);
    }
    /// <summary>
    /// Output sink for LogError; the base discards the message.
    /// </summary>
    public virtual void EmitMessage(string msg)
    {
    }
    /// <summary>
    /// If recovery starts at the same input.GetPrevious() value that the previous call recorded,
    /// input.Reset() is called once first, and the value is then recorded for the next call. Tokens
    /// are then skipped until one in the follow set built from every stacked level, with the two
    /// recovery hooks called before and after.
    /// </summary>
    public virtual void RecoverFromError(IIndexProvider input, ImageLoadException re)
    {
        if (state.SecondSlotIndex == input.GetPrevious())
        {
            input.Reset();
        }
        state.SecondSlotIndex = input.GetPrevious();
        GrammarSymbol followSet = this.GetFollowSet();
        OnBeforeRecovery();
        SkipUntilToken(input, followSet);
        OnAfterRecovery();
    }

    public virtual void OnBeforeRecovery()
    {
    }

    public virtual void OnAfterRecovery()
    {
    }
    /// <summary>
    /// There are three outcomes. An extra token in front (lookahead 2 matches) is reported and
    /// stepped over, and the value read afterwards is returned. A next token in the follow set is
    /// reported, and RecoverValue supplies the result. Otherwise NumberedEntry is thrown.
    /// </summary>
    protected virtual object ResolveMismatch(IIndexProvider input, int ruleIndex, GrammarSymbol predicate)
    {
        ImageLoadException e = null;
        if (IsNextToken(input, ruleIndex))
        {
            e = new NumberedNode(ruleIndex, input);
            OnBeforeRecovery();
            input.Reset();
            OnAfterRecovery();
            ReportException(e);
            object localCtx = ReadValue(input);
            input.Reset();
            return localCtx;
        }
        if (IsInFollowSet(input, predicate))
        {
            // RecoverValue receives e while it is still null; the TaggedElement is built
            // afterwards around its result.
            object localCtx = RecoverValue(input, e, ruleIndex, predicate);
            e = new TaggedElement(ruleIndex, input, localCtx);
            ReportException(e);
            return localCtx;
        }
        e = new NumberedEntry(ruleIndex, input);
        throw e;
    }
    /// <summary>
    /// When the follow set allows it, reports the exception and recovers through RecoverValue with
    /// rule index 0; otherwise rethrows the same exception.
    /// </summary>
    public virtual object RethrowOrRecover(IIndexProvider input, ImageLoadException e, GrammarSymbol predicate)
    {
        if (IsInFollowSet(input, predicate))
        {
            ReportException(e);
            return RecoverValue(input, e, 0, predicate);
        }
        throw e;
    }
    /// <summary>
    /// Repeats input.Reset() while lookahead 1 is neither LayoutConstants.Unset nor i. The set
    /// overload below stops instead at any token for which set.zek is true.
    /// </summary>
    public virtual void SkipUntilToken(IIndexProvider input, int i)
    {
        int ttype = input.GetIndex(1);
        while (ttype != LayoutConstants.Unset && ttype != i)
        {
            input.Reset();
            ttype = input.GetIndex(1);
        }
    }

    public virtual void SkipUntilToken(IIndexProvider input, GrammarSymbol set)
    {
        int ttype = input.GetIndex(1);
        while (ttype != LayoutConstants.Unset && !set.zek(ttype))
        {
            input.Reset();
            ttype = input.GetIndex(1);
        }
    }

    /// <summary>
    /// The new Exception is never thrown, so its StackTrace is null and the static overload
    /// captures the current thread's stack.
    /// </summary>
    public virtual IList GetCallStackNames()
    {
        string className = this.GetType().FullName;
        return GetCallStackNames(new Exception(), className);
    }

    /// <summary>
    /// Walks frames from outermost to innermost, so the names run from caller to callee. A frame is
    /// kept only if its type's full name equals className and does not start with the StringTable
    /// prefix, and its method is not SkippedMethodName.
    /// </summary>
    public static IList GetCallStackNames(Exception e, string className)
    {
        IList stack = new ArrayList();
        StackTrace frames = e.StackTrace == null ? new StackTrace() : new StackTrace(e);
        for (int i = frames.FrameCount - 1; i >= 0; i--)
        {
            StackFrame frame = frames.GetFrame(i);
            if (frame.GetMethod().DeclaringType.FullName.StartsWith(StringTable.GetString(1522930045)))
            {
                continue;
            }
            if (frame.GetMethod().Name.Equals(ParserBase.SkippedMethodName))
            {
                continue;
            }
            if (!frame.GetMethod().DeclaringType.FullName.Equals(className))
            {
                continue;
            }
            stack.Add(frame.GetMethod().Name);
        }
        return stack;
    }

    public virtual string GetRuleName()
    {
        return null;
    }

    /// <summary>
    /// A null input gives null. Every element must be an IRegion, or the cast throws
    /// InvalidCastException.
    /// </summary>
    public virtual IList ToTokenTextList(IList stack)
    {
        if (stack == null)
            return null;
        IList result = new ArrayList(stack.Count);
        for (int i = 0; i < stack.Count; i++)
        {
            result.Add(((IRegion)stack[i]).GetName());
        }
        return result;
    }

    /// <summary>
    /// Creates the table for ruleIndex on first use, so state.Dictionaries must already exist and
    /// have a slot for ruleIndex. A Hashtable lookup of a missing key gives null, which is returned
    /// here as -1; a hit is unboxed to int.
    /// </summary>
    public virtual int LookupMemo(int ruleIndex, int ruleStartIndex)
    {
        if (state.Dictionaries[ruleIndex] == null)
        {
            state.Dictionaries[ruleIndex] = new Hashtable();
        }
        object memo = state.Dictionaries[ruleIndex][ruleStartIndex];
        if (memo == null)
        {
            return -1;
        }
        return (int)memo;
    }

    /// <summary>
    /// A stored stop index of 7 sets the offset to 8, and a stored MemoRuleFailed sets IsNested
    /// instead. Both return true; only a missing entry returns false.
    /// </summary>
    public virtual bool TryUseMemo(IIndexProvider input, int ruleIndex)
    {
        int memoI = LookupMemo(ruleIndex, input.GetPrevious());
        if (memoI == -1)
        {
            return false;
        }
        if (memoI == MemoRuleFailed)
        {
            state.IsNested = true;
        }
        else
        {
            input.SetOffset(memoI + 1);
        }
        return true;
    }

    /// <summary>
    /// Stores GetPrevious() - 1 as the stop index, or MemoRuleFailed when IsNested is set. For
    /// example, GetPrevious() of 10 stores 9, which TryUseMemo later turns back into offset 10.
    /// Nothing is written unless LookupMemo has already created the table for ruleIndex.
    /// </summary>
    public virtual void StoreMemo(IIndexProvider input, int ruleIndex, int ruleStartIndex)
    {
        int stopIndex = state.IsNested ? MemoRuleFailed : input.GetPrevious() - 1;
        if (state.Dictionaries[ruleIndex] != null)
        {
            state.Dictionaries[ruleIndex][ruleStartIndex] = stopIndex;
        }
    }

    /// <summary>
    /// Sums the entries over all tables, skipping rules that were never looked up.
    /// </summary>
    public int CountMemoEntries()
    {
        int n = 0;
        for (int i = 0; state.Dictionaries != null && i < state.Dictionaries.Length; i++)
        {
            IDictionary memoTable = state.Dictionaries[i];
            if (memoTable != null)
            {
                n += memoTable.Count;
            }
        }
        return n;
    }
    public virtual void OnAttributeSet(string name, int value, object eventState)
    {
    }

    public virtual void OnAttributeChanged(string name, int value, object eventState)
    {
    }

    public virtual string[] GetTokenNames()
    {
        return null;
    }

    /// <summary>
    /// Always throws. The exception type shows which case held, checked in the same order as
    /// ResolveMismatch.
    /// </summary>
    protected internal virtual void ThrowMismatch(IIndexProvider input, int ruleIndex, GrammarSymbol predicate)
    {
        if (IsNextToken(input, ruleIndex))
        {
            throw new NumberedNode(ruleIndex, input);
        }
        if (IsInFollowSet(input, predicate))
        {
            throw new TaggedElement(ruleIndex, input, null);
        }
        throw new NumberedEntry(ruleIndex, input);
    }
    protected internal virtual GrammarSymbol GetFollowSet()
    {
        return BuildFollowSet(false);
    }
    protected internal virtual GrammarSymbol GetContinuationSet()
    {
        return BuildFollowSet(true);
    }
    /// <summary>
    /// Walks the stack from FirstSlotIndex down to level 0, passing each level to zei on a new set;
    /// an empty stack (index -1) returns that new set untouched. With combineWithExisting, the walk
    /// stops after the first level for which zek(EndOfRuleToken) is false, and qpa(EndOfRuleToken)
    /// is applied at each level above 0 that passes the test.
    /// </summary>
    protected internal virtual GrammarSymbol BuildFollowSet(bool combineWithExisting)
    {
        int localFollowLevel = this.state.FirstSlotIndex;
        GrammarSymbol followSet = new GrammarSymbol();
        {
            for (int fl = localFollowLevel; fl >= 0; fl--)
            {
                GrammarSymbol localFollowSet = this.state.Slots[fl];
                followSet.zei(localFollowSet);
                if (combineWithExisting)
                {
                    if (!localFollowSet.zek(EndOfRuleToken))
                    {
                        break;
                    }
                    if (fl > 0)
                    {
                        followSet.qpa(EndOfRuleToken);
                    }
                }
            }
        }
        return followSet;
    }
    protected virtual object ReadValue(IIndexProvider input)
    {
        return null;
    }
    protected virtual object RecoverValue(IIndexProvider input, ImageLoadException e, int ruleIndex, GrammarSymbol predicate)
    {
        return null;
    }
    /// <summary>
    /// Doubles state.Slots when the top slot is the last one, then increments FirstSlotIndex and
    /// stores the set there. For example, length 4 with index 3 grows to 8, and the set lands at
    /// index 4.
    /// </summary>
    protected void PushFollowSet(GrammarSymbol localFollowSet)
    {
        if ((this.state.FirstSlotIndex + 1) >= this.state.Slots.Length)
        {
            GrammarSymbol[] f = new GrammarSymbol[this.state.Slots.Length * 2];
            Array.Copy(this.state.Slots, 0, f, 0, this.state.Slots.Length);
            this.state.Slots = f;
        }
        this.state.Slots[++this.state.FirstSlotIndex] = localFollowSet;
    }
}
